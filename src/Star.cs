/*
 * Drives a collectable star through a state machine. It drifts InSpace until the player touches
 * it, then flies Collected toward the moon under faux gravity, and then orbits InMoon under a
 * random constant force. Once shot, it steers toward an enemy or along a direction until it hits
 * an enemy or a planet, then explodes and removes itself through Delete. Awake caches the light,
 * collider radius and trail time that Initialize restores each time the object is reused, and a
 * timeLife timer starts the dying animation unless the star is collected first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum StarState
{
    InSpace,
    Collected,
    InMoon,
    Shooted,
    Exploding,
    Destroyed
}

public class Star : GenerableObject
{
    private Animator animator;
    private StarState state;
    private Moon moon;
    private Enemy enemyShootTarget;
    private Vector3 directionTarget;
    [SerializeField]
    private GameObject starSpriteResizer;
    private Light starLight;
    private float lightInitRange;
    private float lightInitIntensity;
    private Transform mainCamera;
    [SerializeField]
    private AudioClip pickSound;
    [SerializeField]
    private AudioClip throwSound;
    private Transform deadZone;

    private float shootColliderRadius = 0.03f;

    public float attackDamage = 1f;
    [SerializeField]
    private float timeLife = 10f;
    [SerializeField]
    private float areaRange = 2f;
    [SerializeField]
    private float velocity = 2f;
    [SerializeField]
    private float maxOrbitForce = 5f;
    [SerializeField]
    private float minOrbitForce = 1.2f;
    [SerializeField]
    private float shootSpeed = 5f;
    [SerializeField]
    private int maxNote = 7;

    private float initAreaRange;
    private float initTrailTime;

    /// <summary>
    /// Shared by all stars; each star that is shot subtracts one here.
    /// </summary>
    public static int objectsInScene = 0;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        moon = GameObject.FindGameObjectWithTag("Moon").GetComponent<Moon>();
        GetComponent<FauxGravityBody>().attractor = moon.GetComponent<FauxGravityAttractor>();
        starLight = GetComponent<Light>();
        mainCamera = Camera.main.transform;
        lightInitRange = starLight.range;
        lightInitIntensity = starLight.intensity;
        initAreaRange = GetComponent<SphereCollider>().radius;
        initTrailTime = GetComponent<TrailRenderer>().time;
        deadZone = GameObject.FindGameObjectWithTag("Dead Zone").transform;
        // Run once here so a newly created star already has the InSpace setup.
        Initialize();
    }

    public override void Initialize()
    {
        // Clears any BeginDead or Die still pending from a previous use before the new timer below
        // is scheduled.
        CancelInvoke();
        SetState(StarState.InSpace);
        ResetVelocity();
        enemyShootTarget = null;
        // Restores the radius that Shooted shrank and Explode multiplied, so reuse never compounds
        // those changes.
        GetComponent<SphereCollider>().radius = initAreaRange;
        GetComponent<FauxGravityBody>().enabled = false;
        starLight.intensity = lightInitIntensity;
        starLight.range = lightInitRange;
        starLight.enabled = false;
        starSpriteResizer.SetActive(true);
        gameObject.GetComponent<Collider>().enabled = false;
        gameObject.layer = LayerMask.NameToLayer("Star");
        starSpriteResizer.transform.rotation = Quaternion.identity;
        // A timeLife of zero or less leaves the star in space with no expiry timer.
        if (timeLife > 0)
        {
            Invoke("BeginDead", timeLife);
        }
    }

    private void LookAtCamera()
    {
        // Points the sprite's forward axis along the line from the camera through the star, so the
        // sprite keeps turning to face the viewer.
        starSpriteResizer.transform.forward = transform.position - mainCamera.position;
    }

    private void ActivateCollider()
    {
        gameObject.GetComponent<Collider>().enabled = true;
    }

    private void DeactivateCollider()
    {
        gameObject.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Side effects run first and the new state is stored last; Exploding and Destroyed only store
    /// the state.
    /// </summary>
    public void SetState(StarState _newState)
    {
        switch (_newState)
        {
            case StarState.Collected:
                // A collected star no longer expires through timeLife.
                CancelInvoke("BeginDead");
                animator.SetTrigger("Collected");
                GetComponent<TrailRenderer>().time = initTrailTime;
                SoundManager.Instance.PlaySingle(pickSound);
                // The impulse scales with distance: a star twice as far from the moon gets twice
                // the kick.
                GetComponent<Rigidbody>().AddForce((moon.transform.position - transform.position) * velocity, ForceMode.Impulse);
                GetComponent<FauxGravityBody>().enabled = true;
                moon.CollectStar(this);
                break;
            case StarState.InMoon:
                ResetVelocity();
                int dir = 1;
                if (RandomBoolean()) dir = -1;
                int dirZ = 1;
                if (RandomBoolean()) dirZ = -1;
                gameObject.layer = LayerMask.NameToLayer("No Collision");
                // Each axis gets its own random magnitude in [minOrbitForce, maxOrbitForce] and
                // its own sign, giving four possible orbit directions in the star's local space.
                GetComponent<ConstantForce>().relativeForce = new Vector3(dir * Random.Range(minOrbitForce, maxOrbitForce), 0f, dirZ * Random.Range(minOrbitForce, maxOrbitForce));
                break;
            case StarState.Shooted:
                SoundManager.Instance.PlaySingle(throwSound, 50f, true);
                // A small collider while travelling; Explode later multiplies the radius by
                // areaRange.
                GetComponent<SphereCollider>().radius = shootColliderRadius;
                GetComponent<FauxGravityBody>().enabled = false;
                ResetVelocity();
                gameObject.layer = LayerMask.NameToLayer("Star Shooted");
                objectsInScene--;
                transform.parent = deadZone;
                // Removes the star after three seconds if nothing is hit; Explode's CancelInvoke
                // cancels this.
                Invoke("Die", 3);
                break;
        }
        state = _newState;
    }

    bool RandomBoolean()
    {
        // With integer arguments the upper bound is excluded, so the result is 0 or 1 with equal
        // odds.
        if (Random.Range(0, 2) > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public StarState GetState()
    {
        return state;
    }

    private void ResetVelocity()
    {
        GetComponent<Rigidbody>().velocity = Vector2.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<ConstantForce>().relativeForce = Vector3.zero;
    }

    // Update is called once per frame
    private void Update()
    {
        // Only orbiting stars and shot stars turn to the camera each frame.
        switch (state)
        {
            case StarState.InMoon:
                LookAtCamera();
                break;
            case StarState.Shooted:
                LookAtCamera();
                break;
        }
    }

    private void FixedUpdate()
    {
        if (state == StarState.Shooted)
        {
            Vector3 direction;
            // While the target is available, the direction is recomputed and cached. Once the
            // target is lost, the star keeps flying along the last cached direction.
            if (enemyShootTarget != null && enemyShootTarget.IsAvailable())
            {
                direction = enemyShootTarget.GetCenterPosition() - transform.position;
                directionTarget = direction;
            }
            else
            {
                enemyShootTarget = null;
                direction = directionTarget;
            }
            // VelocityChange adds shootSpeed to the velocity on every physics step, so speed keeps
            // building. For example, with shootSpeed 5, ten steps add 50 units per second.
            GetComponent<Rigidbody>().AddForce(direction.normalized * shootSpeed, ForceMode.VelocityChange);
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        // An Exploding star still damages each non-trigger enemy entering its enlarged collider,
        // but only a Shooted star starts the explosion.
        if (state == StarState.Shooted || state == StarState.Exploding)
        {
            if (collision.gameObject.CompareTag("Enemy") && !collision.isTrigger)
            {
                if (state == StarState.Shooted)
                {
                    SetState(StarState.Exploding);
                    StartCoroutine(Explode());
                }

                collision.gameObject.GetComponent<Enemy>().ReceiveDamage(attackDamage);
            }
            else if (collision.gameObject.CompareTag("Planet") && state == StarState.Shooted)
            {
                SetState(StarState.Exploding);
                StartCoroutine(Explode());
            }
        } else if (collision.CompareTag("Player") && state == StarState.InSpace)
        {
            // Only a star still in space can be collected, and collecting it gives the player one
            // more dash.
            SetState(StarState.Collected);
            collision.gameObject.GetComponent<Player>().IncrementDashCount();
        } else if (collision.CompareTag("Moon") && state == StarState.Collected)
        {
            SetState(StarState.InMoon);
        }
    }

    public void AttackEnemyTarget(Enemy target)
    {
        enemyShootTarget = target;
        directionTarget = target.GetCenterPosition();
        SetState(StarState.Shooted);
    }

    public void AttackOnDirection(Vector3 direction)
    {
        enemyShootTarget = null;
        directionTarget = direction;
        SetState(StarState.Shooted);
    }

    public void AttackTargetPosition(Vector3 direction)
    {
        enemyShootTarget = null;
        // Converts a world point into a direction from the star's current position, whereas
        // AttackOnDirection uses its argument as given.
        directionTarget = direction - transform.position;
        SetState(StarState.Shooted);
    }

    IEnumerator Explode()
    {
        // Cancels the three-second Die and any BeginDead, so Die runs only once, from the end of
        // this coroutine.
        CancelInvoke();
        ResetVelocity();
        GetComponent<SphereCollider>().radius *= areaRange; 
        starLight.enabled = true;
        starSpriteResizer.SetActive(false);
        // The range grows by 15 per second while the intensity falls by 80 per second until the
        // range reaches 1.5. Starting from a range of 0.3 this takes 0.08 s; a range already at
        // 1.5 ends the loop at once.
        while (starLight.range < 1.5f)
        {
            starLight.intensity -= 80 * Time.deltaTime;
            starLight.range += 15 * Time.deltaTime;

            yield return null;
        }
        Die();
    }

    private void BeginDead()
    {
        animator.SetTrigger("Die");
    }

    public void Die()
    {
        SetState(StarState.Destroyed);
        // A trail time of zero drops the trail; Collected restores initTrailTime.
        GetComponent<TrailRenderer>().time = 0;
        Delete();
    }

    public override void Delete()
    {
        // Stops the expiry timer before the base removal runs.
        CancelInvoke("BeginDead");
        base.Delete();
    }
}
