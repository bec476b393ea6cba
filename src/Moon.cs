using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public enum MoonState
{
    Alive,
    Dead,
    Blocked
}

public class Moon : MonoBehaviour
{

    /// <summary>
    /// Assassin Creeds mode
    /// </summary>
    public bool enableShooting = true;

    /// <summary>
    /// Moon is imortal
    /// </summary>
    public bool immortal;

    /// <summary>
    /// Position where kid sits down
    /// </summary>
    public Transform kidPosition;

    /// <summary>
    /// Halo spirite in background 
    /// </summary>
    public Transform haloSprite;

    /// <summary>
    /// Stuff around moon XD
    /// </summary>
    public Transform runes;

    /// <summary>
    /// Crashed moon behaviour and appearence
    /// </summary>
    public CrashedMoon crashedMoon;

    /// <summary>
    /// Moon model
    /// </summary>
    public GameObject moonModel;

    /// <summary>
    /// Sound when moon is hited
    /// </summary>
    public AudioClip[] moonHitedSounds;

    /// <summary>
    /// List of textures for differents life states
    /// </summary>
    public Texture[] moonTextures;

    /// <summary>
    /// Normals for textures
    /// </summary>
    public Texture[] moonNormals;

    /// <summary>
    /// Maximum life
    /// </summary>
    public float maxLife = 100f;
    /// <summary>
    /// Drops from maxLife as damage comes in; at zero or below the moon is set Dead.
    /// </summary>
    float currentLife;

    /// <summary>
    /// Noumber of shoots per second that moon can do
    /// </summary>
    public float initShootsPerSecond = 2;
    /// <summary>
    /// Seconds between shots; it starts at 1 / initShootsPerSecond and gets shorter with each shot.
    /// </summary>
    float timeToShootStar = 1;
    float timeOnLastShoot = 0f;

    /// <summary>
    /// Particle systems played when moon is stricken
    /// </summary>
    [SerializeField] private ParticleSystem particleDamageBoos;
    [SerializeField] private ParticleSystem particleDamageMion;

    /// <summary>
    /// Last minute moon get stricken
    /// </summary>
    [HideInInspector]
    public float timeOnLastDamage;

    /// <summary>
    /// Stars collected by the moon
    /// </summary>
    [HideInInspector]
    public List<Star> collectedStars = new List<Star>();

    /// <summary>
    /// Moon states event 
    /// </summary>
    [System.Serializable]
    public class OnStateChanged : UnityEvent<MoonState> { }
    [HideInInspector]
    public OnStateChanged onStateChanged;

    /// <summary>
    /// Moon state
    /// </summary>
    public MoonState state
    {
        get;
        private set;
    }

    Transform mainCamera;
    Coroutine lookAtCameraRoutine;

    private void Awake()
    {
        GameManager.Instance.onStateChanged.AddListener(GameStateChanged);
        mainCamera = Camera.main.transform;
    }

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        enableShooting = false;
        // Faces the halo once here; the LookAtCamera coroutine keeps it facing the camera after
        // the game starts.
        haloSprite.forward = transform.position - mainCamera.position;
        // Reset the achievement timer
        timeOnLastDamage = Time.time;
        SetState(MoonState.Alive);
        currentLife = maxLife;
        immortal = false;


        // With the default 2 shots per second this gives 0.5 seconds between shots.
        timeToShootStar = 1 / initShootsPerSecond;

        // Restores the crashed moon parts, halo light and model, undoing any earlier explosion.
        crashedMoon.Reset();

        GetComponent<SphereCollider>().enabled = true;
        GetComponent<Animator>().enabled = true;

        collectedStars.Clear();

        UpdateStatus();
    }

    /// <summary>
    /// Updates moon state
    /// </summary>
    /// <param name="_newState">New state</param>
    public void SetState(MoonState _newState)
    {
        switch(_newState){
            case MoonState.Dead:
                // Turning off the collider and animator stops further hits and motion while the
                // crashed parts fly apart.
                GetComponent<SphereCollider>().enabled = false;
                GetComponent<Animator>().enabled = false;
                crashedMoon.ExplosionEffect();
                break;
        }
        state = _newState;
        // The state is set before listeners are called, so they read the new value.
        onStateChanged.Invoke(state);
    }

    public void GameStateChanged(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.StartingGame:
                lookAtCameraRoutine = StartCoroutine(LookAtCamera());
                break;
            case GameState.InGame:
				//Moon has been upgraded after the tutorial stage and it can shoot now
				enableShooting = true;
				// Moon stop look at camera when is in game
                StopCoroutine(lookAtCameraRoutine);
                // Puts the fire rate and the last shot time back to their starting values at the
                // start of every game.
                StopShooting();
                break;
            case GameState.GameOver:
                enableShooting = false;
                break;
        }
    }

	IEnumerator LookAtCamera()
	{
		while (true)
		{
            // Halo sprite should look at camera
            haloSprite.forward = transform.position - mainCamera.position;
			yield return null;
		}
	}

    /// <summary>
    /// Method call when moon receives damage
    /// </summary>
    /// <param name="damage">Damage received</param>
    public void ReceiveDamage(float damage)
    {
        // Hits are ignored while immortal or once dead, so death and its explosion only happen
        // once.
        if (!immortal && state != MoonState.Dead)
        {
            SoundManager.Instance.PlaySingle(moonHitedSounds[Random.Range(0, moonHitedSounds.Length)], 50f);
            currentLife -= damage;
            timeOnLastDamage = Time.time;

            // If moon is not already dead
            if (currentLife > 0)
            {
                // Start particle system
                if (damage >= 4)
                {
                    if(particleDamageBoos.isStopped)
                        particleDamageBoos.Play();
                    //Screen shake
                    mainCamera.GetComponent<ShakeShake>().Shake(0.02f, 0.008f, 0.005f, 0.2f, 0f);
                }
                else if (particleDamageMion.isStopped)
                {
                    particleDamageMion.Play();
                }
            }

            // If moon is dead
            if (currentLife <= 0)
            {
                SetState(MoonState.Dead);
            }
            UpdateStatus();
        }
    }

    /// <summary>
    /// Update moon texture after receive damage
    /// </summary>
    void UpdateStatus()
    {

        // Life covered by each texture. With maxLife 100 and 4 textures that is 25, so 60 life
        // gives CeilToInt(2.4) = 3, and the index is 4 - 3 = 1.
        var lifePerTexture = maxLife / moonTextures.Length;
        var numberOfTextures = Mathf.CeilToInt(currentLife / lifePerTexture);

        // Gives the texture index, growing as life drops. Full life gives 0 and no normal map is
        // used.
        numberOfTextures = moonTextures.Length - numberOfTextures;

        if (numberOfTextures == 0)
        {
            moonModel.GetComponent<Renderer>().material.mainTexture = moonTextures[0];
            moonModel.GetComponent<Renderer>().material.SetTexture("_BumpMap", null);
        }
        else if (numberOfTextures < moonTextures.Length)
        {
            moonModel.GetComponent<Renderer>().material.mainTexture = moonTextures[numberOfTextures];
            // Normals are offset by one from textures, so moonNormals[i - 1] goes with
            // moonTextures[i]; moonNormals needs at least moonTextures.Length - 1 entries.
            moonModel.GetComponent<Renderer>().material.SetTexture("_BumpMap", moonNormals[numberOfTextures - 1]);
        }
    }

    /// <summary>
    /// Shoot star to a certain target if it has been passed enough time and there are
    /// shoothers available
    /// </summary>
    /// <param name="targetPosition"></param>
    public void TryShootStars(Vector3 targetPosition)
    {
        if(enableShooting)
        {
			// A shot needs both the cooldown to have passed and at least one collected star.
			if(Time.time - timeOnLastShoot >= timeToShootStar && collectedStars.Count > 0)
	        {
				ShootStar(targetPosition);
	        }
        }
    }

    /// <summary>
    /// Shoot star to a certain enemy
    /// </summary>
    /// <param name="enemy">Target enemy</param>
    public void TryShootStars(Enemy enemy)
    {
		if (enableShooting)
		{
			// If a enough amount of time has since last shoot and there are starts available
			if (Time.time - timeOnLastShoot >= timeToShootStar && collectedStars.Count > 0)
			{
				ShootStar(enemy);
			}
		}
        
    }

    void ShootStar(Vector3 targetPosition)
    {
        // Shoot
        collectedStars[0].AttackTargetPosition(targetPosition);

        // Remove star from stars collected
        collectedStars.Remove(collectedStars[0]);
        timeOnLastShoot = Time.time;
        // Each shot cuts the delay by 15% until it is no more than half the starting delay. From
        // 0.5 seconds: 0.425, 0.361, 0.307, 0.261, 0.222, then it stays there.
        timeToShootStar *= timeToShootStar > 1 / (2 * initShootsPerSecond) ? 0.85f : 1f;
    }

    void ShootStar(Enemy enemy)
    {
        // Shoot
        collectedStars[0].AttackEnemyTarget(enemy);

        // Remove star from stars collected
        collectedStars.Remove(collectedStars[0]);
        timeOnLastShoot = Time.time;
        timeToShootStar *= timeToShootStar > 1 / (2 * initShootsPerSecond) ? 0.85f : 1f;
	}
        
    /// <summary>
    /// Stop shooting stars
    /// </summary>
    public void StopShooting()
    {
        timeToShootStar = 1 / initShootsPerSecond;
		// A zero last shot time lets the first shot after this fire at once.
		timeOnLastShoot = 0;
      
    }

    /// <summary>
    /// Adds a star to the collected stars
    /// </summary>
    /// <param name="star">Collected star</param>
    public void CollectStar(Star star)
    {
        // Add star to stars collected
        collectedStars.Add(star);
    }

    /// <summary>
    /// Amount of starts collected
    /// </summary>
    /// <returns></returns>
    public int StarsCollected()
    {
        return collectedStars.Count;
    }

    /// <summary>
    /// Set immortal
    /// </summary>
    public void SetImmortal()
    {
        
        // Each call flips immortality; a red halo shows immortal and white shows normal.
        immortal = !immortal;
        if (immortal)
        {
            haloSprite.GetComponent<SpriteRenderer>().color = Color.red;
        }
        else
        {
            haloSprite.GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    public void ResetAchievementCounters()
    {
        // Moves the time of the last damage to now, like Reset does, without changing anything
        // else.
        timeOnLastDamage = Time.time;
    }
}
