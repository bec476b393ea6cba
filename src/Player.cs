/*
 * Drives the player character as a small state machine that is changed by contacts with colliders
 * tagged Moon or Planet. Dashes are spent from a counter: the cloak's red channel and the
 * rigidbody drag show how many are left, and landing gives back at least one. Update turns the
 * body toward a direction chosen by the state, and FixedUpdate pushes it forward while walking.
 * The player walks on the planet until close enough to the moon to jump, then walks on the moon to
 * the seat and sits. Reset leaves the player blocked until Unblock is called.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;

/// <summary>
/// SetState sends these values to the animator's State integer, so changing a number changes which
/// animation plays.
/// </summary>
public enum PlayerState
{
    Dead            = 0,
    Falling         = 1,
    Jumping         = 2, 
    WalkingOnMoon   = 3,
    WalkingOnPlanet = 4,
    SittingOnMoon   = 5
}


public class Player : MonoBehaviour {


    PlayerState state;

    /// <summary>
    /// Moon ref
    /// </summary>
    Moon moon;
    /// <summary>
    /// Sit down position
    /// </summary>
    Transform sitDownPosition;

    /// <summary>
    /// This player 
    /// </summary>
    Animator animator;

    /// <summary>
    /// Max numbers of dashes
    /// </summary>
    public int maxDashes = 3;

    /// <summary>
    /// Current numbers of dashes
    /// </summary>
    int currentDashes;

    /// <summary>
    /// Speed
    /// </summary>
    public float walkSpeed = 2;

    /// <summary>
    ///  Dash Force
    /// </summary>
    public float dashForce= 5f;
    /// <summary>
    /// Player blocked
    /// </summary>
    public bool blocked;

    /// <summary>
    /// Cloak
    /// </summary>
    public GameObject cloak;

    /// <summary>
    /// Audio for dashes
    /// </summary>
    [SerializeField] private AudioClip[] dash;

	/// <summary>
	/// Unlocking first step achievement
	/// </summary>
	bool firstStepAchievement;

    /// <summary>
    /// Minimal drag for fources at this player
    /// </summary>
    float minDrag = 2.5f;

    /// <summary>
    /// Time that passes since your last landing
    /// </summary>
    float timeOnLastLanding;

    /// <summary>
    /// Spend time flyng after last landing
    /// </summary>
    [HideInInspector]
    public float timeFlying;

    
    /// <summary>
    /// Cloack external acceleration magnitude
    /// </summary>
    Vector3 cloakExternalAcceleration;

    /// <summary>
    /// Cloack random acceleration magnitude
    /// </summary>
    Vector3 cloakRandomAcceleration;

    /// <summary>
    /// Cloack trail time
    /// </summary>
    float cloakTrailTime;

    // Use this for initialization
    void Awake () {

        // initDrag, cloakCloth and cloakTrail are declared at the end of the class. They are
        // filled here before anything reads them.
        initDrag = GetComponent<Rigidbody>().drag;

        cloakCloth = cloak.GetComponent<Cloth>();
        cloakExternalAcceleration = cloakCloth.externalAcceleration;
        cloakRandomAcceleration = cloak.GetComponent<Cloth>().randomAcceleration;

        // Configures the cloac trail
        cloakTrail = cloak.GetComponentInChildren<TrailRenderer>();
        cloakTrailTime = cloakTrail.time;
        // The trail time is cached and then zeroed, so no trail shows until Unblock restores it.
        cloakTrail.time = 0;
        
        
        animator = GetComponentInChildren<Animator>();
        moon = GameObject.FindGameObjectWithTag("Moon").GetComponent<Moon>();
        sitDownPosition = moon.kidPosition;
        GetComponent<FauxGravityBody>().attractor = moon.GetComponent<FauxGravityAttractor>();

        // The state field starts at its default value, Dead (0), so this call counts as a change
        // and runs the SittingOnMoon setup.
        SetState(PlayerState.SittingOnMoon);
    }

    private void Update()
    {
        LookRotation();
    }

    private void FixedUpdate()
    {
        switch (state)
        {
            case PlayerState.WalkingOnMoon:
                WalkToSitPosition();
                break;

            case PlayerState.WalkingOnPlanet:
                WalkToMoon();
                break;
        }
    }

    /// <summary>
    /// Updates player state
    /// </summary>
    /// <param name="_newState">New state</param>
    public void SetState(PlayerState _newState)
    {
        // Asking for the current state again does nothing, so the dash refill and the flight-time
        // recording happen only on a real change.
        if (_newState != state) {

            switch (_newState)
            {
                case PlayerState.Dead:
                    gameObject.SetActive(false);
                    break;

                case PlayerState.Falling:
                    // The time is stored when the player leaves the ground, even though the
                    // field's name says landing; ResetTimeFlying measures the time in the air from
                    // it.
                    timeOnLastLanding = Time.time;
                    break;

                case PlayerState.SittingOnMoon:
                    SetActiveCloakWind(true);
                    ResetTimeFlying();

                    if (currentDashes == 0)
                    {
                        IncrementDashCount();
                    }
                    break;

                case PlayerState.WalkingOnMoon:
                case PlayerState.WalkingOnPlanet:
                    // Resets the incremental sound note to 0
                    SoundManager.Instance.resetIncrementalNote();

                    ResetTimeFlying();

                    if (currentDashes == 0)
                    {
                        IncrementDashCount();
                    }
                    break;
            }
            state = _newState;
            animator.SetInteger("State", (int) _newState);
        }
    }


    void ResetTimeFlying()
    {
        // Only the longest flight is kept. Reset sets timeOnLastLanding to infinity, so this
        // difference becomes negative infinity and nothing is recorded until the player has really
        // fallen once.
        var thisTimeFlying = Time.time - timeOnLastLanding;
        if(thisTimeFlying > timeFlying)
        {
            timeFlying = thisTimeFlying;
        }
        
    }

    void LookRotation()
    {
        Vector3 lookAt;

        switch (state)
        {

            case PlayerState.WalkingOnMoon:
                lookAt = (sitDownPosition.position - transform.position).normalized;
                break;

            case PlayerState.WalkingOnPlanet:

                lookAt = (moon.transform.position - transform.position).normalized;
                // On the planet the body only faces straight left or right, toward the side the
                // moon is on.
                if (lookAt.x < 0)
                {
                    lookAt = Vector3.left;
                }
                else
                {
                    lookAt = Vector3.right;
                }
                break;
            case PlayerState.SittingOnMoon:

                lookAt = Vector3.right;
                break;

            default:
                if (GetComponent<Rigidbody>().velocity.x < 0)
                {
                    lookAt = Vector3.left;
                }
                else
                {
                    lookAt = Vector3.right;
                }
                break;
        }

        Quaternion newDir = Quaternion.LookRotation(lookAt, Vector3.up);
        // The body turns part of the way each frame; at 60 fps, 5 × deltaTime is about 8% of the
        // remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, newDir, 5 * Time.deltaTime);

    }

    /// <summary>
    /// dash to given position. Look for moon
    /// </summary>
    /// <param name="_position">Target</param>
    public void DashToPosition(Vector3 _position)
    {
        if (!blocked)
        {
            // Player dashes
            if (currentDashes > 0)
            {
                // Random dash sound
                SoundManager.Instance.RandomizeSfx(50f, 0, dash);

                // The direction is normalized before z is cleared, so a target at a different
                // depth gives a push weaker than dashForce.
                Vector3 force = (_position - transform.position).normalized * dashForce ;
                force.z = 0;

                // Velocity is cleared so the impulse replaces the current motion instead of adding
                // to it.
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);

                animator.SetTrigger("Dash");

                DecrementDashCount();

                SetActiveCloakWind(false);

				if (!firstStepAchievement)
				{
					SocialManager.Instance.UnlockAchievement(Achievements.Take_Off, 100);
					firstStepAchievement = true;
				}
            }

            // If player can dash to moon increments a unit
            switch (state)
            {
                // On the ground the spent dash comes straight back. For example, 3 dashes go to 2
                // and back to 3, and OnCollisionExit then takes one when the player leaves the
                // surface. With 0 dashes, a grounded press gives 1 without dashing.
                case PlayerState.SittingOnMoon:
                case PlayerState.WalkingOnPlanet:
                case PlayerState.WalkingOnMoon:
                    IncrementDashCount();
                    break;
            }
        }
    }


    /// <summary>
    /// Increments current numbers of dashes
    /// </summary>
    public void IncrementDashCount()
    {
        // The count never goes above maxDashes, so extra refills at the limit are lost.
        currentDashes = Mathf.Clamp(currentDashes += 1, 0, maxDashes);

        if (currentDashes > 0)
        {
            GetComponent<Rigidbody>().drag = initDrag;
        }


        // Change cloak color
        UpdateCloak();
    }

    /// <summary>
    /// Decrements current numbers of dashes
    /// </summary>
    public void DecrementDashCount()
    {

        // Below zero the count stays at 0, and the low drag at zero lets the player drift further
        // with no dashes left.
        currentDashes = Mathf.Clamp(currentDashes -= 1, 0, maxDashes);

        if (currentDashes <= 0)
        {
            GetComponent<Rigidbody>().drag = minDrag;
        }

        // Change cloak color
        UpdateCloak();
    }

    /// <summary>
    /// Changes cloak color when player has less dashes
    /// </summary>
    void UpdateCloak()
    {
        //Cloak color change
        var newRed = (float) currentDashes / maxDashes;
        // Only the red channel follows the dash count: with 2 of 3 dashes red is 0.667. The float
        // cast stops this from becoming integer division (2 / 3 = 0). The trail is given the same
        // colour.
        var color = cloak.GetComponent<Renderer>().material.color;
        color.r = newRed;
        cloak.GetComponent<Renderer>().material.color = color;
        cloakTrail.startColor = cloakTrail.endColor = color;

    }

    private void OnCollisionEnter(Collision collision)
    {
        // Landing is handled on the first contact frame as well as on later ones.
        OnCollisionStay(collision);
    }

    private void OnCollisionExit(Collision collision)
    {
        if (!blocked)
        {
            // Leaving the moon or the planet makes the player fall and costs one dash. While
            // blocked, for example during Reset, nothing is charged.
            if (collision.collider.CompareTag("Moon") || collision.collider.CompareTag("Planet"))
            {
                SetState(PlayerState.Falling);
                DecrementDashCount();
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        // Only a falling player can land, so staying in contact while walking or sitting does not
        // set the state again.
        if (state == PlayerState.Falling)
        {
            if (collision.collider.CompareTag("Moon"))
            {
                SetState(PlayerState.WalkingOnMoon);
                if (currentDashes == 0)
                {
                    IncrementDashCount();
                }
            }
            else if (collision.collider.CompareTag("Planet"))
            {
                SetState(PlayerState.WalkingOnPlanet);
                if (currentDashes == 0)
                {
                    IncrementDashCount();
                }
            }
        }
    }

    /// <summary>
    /// Walk to sit down position
    /// </summary>
    public void WalkToSitPosition()
    {
        GetComponent<Rigidbody>().AddForce(transform.forward * walkSpeed * Time.deltaTime, ForceMode.Acceleration);

        if (state != PlayerState.SittingOnMoon)
        {
            // The player sits once within about 0.07 units of the seat (squared distance 0.005).
            if((sitDownPosition.position - transform.position).sqrMagnitude < 0.005f) { 

                animator.SetTrigger("Sit Down"); 
                
                SetState(PlayerState.SittingOnMoon); }
        }
        
    }

    /// <summary>
    /// Walk to moon
    /// </summary>
    public void WalkToMoon()
    {
        GetComponent<Rigidbody>().AddForce(transform.forward * walkSpeed * 2.5f * Time.deltaTime, ForceMode.Acceleration);

        Vector3 targetDir = (moon.transform.position - transform.position);
        targetDir.y = 0;

        // The y difference is dropped, so the jump fires when the player is within about 1.41
        // units of the moon in x and z (squared 2). Jump switches to Falling, and that stops this
        // walking.
        if(targetDir.sqrMagnitude < 2)
        {
            Jump( 4 * Vector3.up);
        }
    }



    /// <summary>
    /// Reset clone
    /// </summary>
    public void Reset()
    {
        // Makes the flight time measured on the next landing negative, so this reset is not
        // recorded as a flight.
        timeOnLastLanding = Mathf.Infinity;
        blocked = true;
        cloakTrail.time = 0;
        gameObject.SetActive(true);
        GetComponent<Rigidbody>().drag = initDrag;

        // The position, animator trigger and state are set before Rebind. The dash count and cloak
        // colour are restored afterwards.
        transform.position = sitDownPosition.position;
        animator.SetTrigger("Sit Down");
        SetState(PlayerState.SittingOnMoon);
        animator.Rebind();
        
        currentDashes = maxDashes;
        UpdateCloak();
        timeFlying = 0;
    }

    public void SitUp()
    {
        animator.SetTrigger("Sit Up");
    }

    public void Jump(Vector3 force)
    {
        animator.SetTrigger("Dash");
        SetState(PlayerState.Falling);
        GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
    }


    public void Unblock()
    {
        // Brings back the trail length cached in Awake and allows dashing and contact handling
        // again.
        cloakTrail.time = cloakTrailTime;
        blocked = false;
    }

    /// <summary>
    /// Set state to dead and stop the player
    /// </summary>
    public void Die()
    {
        // The trail is cleared first; the Dead state then deactivates the GameObject.
        cloakTrail.time = 0;
        SetState(PlayerState.Dead);
    }

    /// <summary>
    /// Activate or deactivate the external forces applied in cloack
    /// </summary>
    /// <param name="active">Activates cloack wind</param>
    public void SetActiveCloakWind(bool active) {
        if (active)
        {
            cloakCloth.externalAcceleration = cloakExternalAcceleration;
            cloakCloth.randomAcceleration = cloakRandomAcceleration;
        }
        else
        {
            // With the wind off, the cloth only gets a small upward random push; turning it on
            // restores the values cached in Awake.
            cloakCloth.externalAcceleration = new Vector3(0, 0, 0);
            cloakCloth.randomAcceleration = new Vector3(0, 2, 0);
        }
    }


    public void Stop()
    {
        // Only sets blocked, which stops dashes and the handling of leaving a surface; the
        // rigidbody keeps moving.
        blocked = true;
    }


    float initDrag;
    Cloth cloakCloth;
    TrailRenderer cloakTrail;
}
