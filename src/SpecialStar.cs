using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Star that can be deleted when it is collected
/// </summary>
public class SpecialStar : GenerableObject
{
    /// <summary>
    /// Time that a star lifes before gets dissapear
    /// </summary>
    [SerializeField] float timeLife = 10f;

    Animator animator;
    /// <summary>
    /// Sound to play when star is taken
    /// </summary>
    [SerializeField] private AudioClip pickSound;
    /// <summary>
    /// Sound to play when rain star append
    /// </summary>
    [SerializeField] private AudioClip throwSound;

    Vector3 directionTarget;

    /// <summary>
    /// Public static count shared by all special stars; this class never changes it.
    /// </summary>
    public static int objectsInScene = 0;

      [SerializeField]
    GameObject starSpriteResizer;

    float lightInitRange;
    float lightInitIntensity;

    float shootColliderRadius = 0.03f;
    public float attackDamage = 5f;

    float initTrailTime;

    Transform mainCamera;

    Transform deadZone;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        mainCamera = Camera.main.transform;
        deadZone = GameObject.FindGameObjectWithTag("Dead Zone").transform;
        initTrailTime = GetComponent<TrailRenderer>().time;
        Initialize();
    }

    /// <summary>
    /// Initializes star object
    /// </summary>
    public override void Initialize()
    {
        // Clears any pending disappearance from an earlier use, since these objects are reused.
        CancelInvoke();
        ResetVelocity();

        starSpriteResizer.SetActive(true);

        // Star object collider
        gameObject.GetComponent<Collider>().enabled = false;

        // Star object layer
        gameObject.layer = LayerMask.NameToLayer("Star");

        // Sets star trail time
        GetComponent<TrailRenderer>().time = initTrailTime;

        // A zero or negative life time keeps the star in the scene until it is collected.
        if (timeLife > 0)
        {
            // Invokes star dissapearance
            Invoke("BeginDead", timeLife);
        }
    }

    void LookAtCamera()
    {
        // Halo sprite should look at camera
        starSpriteResizer.transform.forward = transform.position - mainCamera.position;
    }

    /// <summary>
    /// Set star object collider trigger to true
    /// </summary>
    void ActivateCollider()
    {
        gameObject.GetComponent<Collider>().enabled = true;
    }

    void DeactivateCollider()
    {

    }

    /// <summary>
    /// Resets game object velocity and forcess
    /// </summary>
    void ResetVelocity()
    {
        GetComponent<Rigidbody>().velocity = Vector2.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Collider behaviour
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter(Collider collision)
    {
        // Player catch the star
        if (collision.CompareTag("Player"))
        {
            // Both pending timers are cancelled so a collected star is not pushed away or removed
            // again.
            CancelInvoke("Die");
            CancelInvoke("BeginDead");

            // Play a series of ten notes
            StartCoroutine(RainSound());

            // Pick sound
            SoundManager.Instance.PlaySingle(pickSound, 50f);

            // Star desappears
            Delete();

            // Player collision
            collision.gameObject.GetComponent<Player>().IncrementDashCount();

            // RainStar attack
            RainyStar.Activate(attackDamage);
        }

    }

    IEnumerator RainSound(int _nSounds = 10, float _duration = 1f)
    {
        
        // Schedules all ten notes at random times within one second, so they play out of order.
        for (float soundsLeft = _nSounds; soundsLeft > 0 ; soundsLeft --){

            var randomTime = Random.Range(0f, _duration);

            Invoke("PlaySound", randomTime);
        }
        yield return null;
    }

    void PlaySound()
    {
        SoundManager.Instance.PlaySingle(throwSound, 50f, true);
    }

    /// <summary>
    /// Star should dissapear
    /// </summary>
        void BeginDead()
     {
         // The star is pushed left and then removed two seconds later.
         GetComponent<Rigidbody> ().AddForce (Vector3.left * 20, ForceMode.Impulse);
         Invoke ("Die", 2f);
     }

    public void Die()
    {
        GetComponent<TrailRenderer>().time = 0;

        
        Delete();
    }

    public override void Delete ()
    {
        // Cancels the timer so a reused star does not vanish early.
        CancelInvoke("BeginDead");
        base.Delete();
    }
}
