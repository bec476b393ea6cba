/*
 * Drives each enemy from pooled spawn to death. Initialize resets per-life state, adds the enemy
 * to a static live list and starts a coroutine that looks every 0.3 s for another enemy to climb.
 * Update turns the enemy toward the moon or toward the enemy it climbs, and FixedUpdate pushes it
 * with velocity-change forces, adding upward speed when it is near the moon on top of another
 * enemy. Touching the moon trigger makes it attack on a cooldown. Climbing is allowed only on an
 * enemy whose chain of supporters reaches the ground within maxClimbingHeight steps. Die updates
 * the static kill counters, the score and the music, then schedules DownDead and Delete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum EnemyState
{
	Moving,
	Idle,
	Climbing,
	Stopped,
	Dead
}

public class Enemy : GenerableObject
{
	// -------------------------------------
	// ------------ Public --------------
	public bool isBoss;

    public static int objectsInScene = 0;
    public static int minionsKilledThisGame = 0;
    public static int bossesKilledThisGame = 0;

    /// <summary>
    /// All-time totals kept across sessions through LoadData and SaveData, unlike the per-game
    /// counters above.
    /// </summary>
    public static int minionsKilledAllTime;
    public static int bossesKilledAllTime;

    public float maxLife = 1f;
    public float damageOnAttack = 1f;
    public float attacksPerSecond = 1f;
    public float movementSpeed = 2f;
    public float climbingSpeed = 10f;
    public bool canClimb = true;
    /// <summary>
    /// Limits the recursion depth of HasGroundConnection, and with it how tall a stack of enemies
    /// can climb.
    /// </summary>
    public int maxClimbingHeight = 4;

    // -------------------------------------
    // ------------ Private --------------

    private Animator animator;

    private EnemyState state;

    private Transform moon;

    /// <summary>
    /// The enemy this one is climbing; when set, it changes both facing and the climbing thrust in
    /// FixedUpdate.
    /// </summary>
    private Enemy climbingOnEnemy;
    private bool groundContact;

    private float currentLife;

    private float timeOnLastAttack;

    private bool collidingMoon;

    /// <summary>
    /// Compared against the squared horizontal distance, so a value of 3 means within about 1.73
    /// units of the moon.
    /// </summary>
    private float distanceToBeginClimbing = 3;
    private float maxBonusSpeed = 20;

    private float centerY;

    List<GameObject> collidingEnemies = new List<GameObject>();

    /// <summary>
    /// Holds live enemies only: Initialize adds to it, and Die or a destroyed enemy removes from it.
    /// </summary>
    private static List<Enemy> liveEnemies = new List<Enemy>();

    private Transform deadZone;

    private Coroutine climbingCheck;

    public EnemyState State { get { return state; } }

	// -------------------------------------
	// ------------ Methods --------------

	public void Awake()
	{
		animator = GetComponentInChildren<Animator>();
		moon = GameObject.FindGameObjectWithTag("Moon").transform;

		GetComponent<FauxGravityBody>().attractor = GameObject.FindGameObjectWithTag("Planet").GetComponent<FauxGravityAttractor>();
		// Half the capsule height in local units; GetCenterPosition scales it by world scale.
		centerY = GetComponent<CapsuleCollider>().height / 2;
		deadZone = GameObject.FindGameObjectWithTag("Dead Zone").transform;
	}

	private void OnDestroy()
	{
		liveEnemies.Remove(this);
	}

	public override void Initialize()
	{
		// Cancels the delayed calls left from a previous life so a reused pooled object is not
		// disabled or deleted.
		CancelInvoke("DownDead");
		CancelInvoke("Delete");

		currentLife = maxLife;

		climbingOnEnemy = null;
		groundContact = false;
		collidingMoon = false;
		collidingEnemies.Clear();
		timeOnLastAttack = 0;

		SetState(EnemyState.Moving);

		GetComponent<Collider>().enabled = true;
		gameObject.layer = LayerMask.NameToLayer("Enemy");
		// The second collider is the one Die disables, so the order of collider components
		// matters.
		GetComponents<Collider>()[1].enabled = true;

		liveEnemies.Add(this);

        if (isBoss) { SoundManager.Instance.ChangeMusicTrack(null, 1); }

        climbingCheck = StartCoroutine(CheckClimbingAllowed());
	}

	/// <summary>
	/// A missing key resets the counter to 0 rather than keeping an old in-memory value.
	/// </summary>
	public static void LoadData()
	{
		if (PlayerPrefs.HasKey("minionsKilledAllTime"))
		{
			minionsKilledAllTime = PlayerPrefs.GetInt("minionsKilledAllTime");
		}
		else { minionsKilledAllTime = 0; }

		if (PlayerPrefs.HasKey("bossesKilledAllTime"))
		{
			bossesKilledAllTime = PlayerPrefs.GetInt("bossesKilledAllTime");
		}
		else { bossesKilledAllTime = 0; }
	}

	public static void SaveData()
	{
		PlayerPrefs.SetInt("minionsKilledAllTime", minionsKilledAllTime);
		PlayerPrefs.SetInt("bossesKilledAllTime", bossesKilledAllTime);
	}

	void Update()
	{
		if (state != EnemyState.Stopped && state != EnemyState.Dead)
		{
			if (collidingMoon)
			{
				TryToAttack();
			}

			Vector3 target;
			if (climbingOnEnemy)
			{
				target = climbingOnEnemy.transform.position - transform.position;
			}
			else
			{
				target = moon.position - transform.position;
			}
			// Flattening the target keeps the turn horizontal.
			target.y = 0;
			Quaternion rotation = Quaternion.LookRotation(target.normalized, transform.up);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 5 * Time.deltaTime);
		}
	}

	void FixedUpdate()
	{
		if (state != EnemyState.Stopped && state != EnemyState.Dead)
		{
			Vector3 direction = moon.position - transform.position;
			float speed = 1;
			float sqrDistanceToMoon = new Vector2(direction.x, direction.z).sqrMagnitude;
			if (climbingOnEnemy && canClimb && sqrDistanceToMoon <= distanceToBeginClimbing)
			{
				// Boost falls from 20 at the moon to 10 at the threshold; a squared distance of
				// 1.5 gives t = 0.5 and a multiplier of 15.
				speed = Mathf.Lerp(maxBonusSpeed, maxBonusSpeed / 2, sqrDistanceToMoon / distanceToBeginClimbing);
			}
			Vector3 targetVelocity = direction.normalized * movementSpeed;
			if (climbingOnEnemy && canClimb && sqrDistanceToMoon <= distanceToBeginClimbing)
			{
				targetVelocity *= speed;
				targetVelocity.y = climbingSpeed;
			}
			else { targetVelocity.y = 0; }
			// Bosses stop pushing once they touch the moon; minions keep pushing. On bools, |
			// gives the same result as ||.
			if (!isBoss | !collidingMoon)
			{
				GetComponent<Rigidbody>().AddForce(targetVelocity, ForceMode.VelocityChange);
			}

			// A squared horizontal speed below 0.05, roughly 0.22 units per second, counts as
			// idle.
			float velocity = new Vector2(GetComponent<Rigidbody>().velocity.x, GetComponent<Rigidbody>().velocity.z).sqrMagnitude;
			if (velocity < 0.05f)
			{
				SetState(EnemyState.Idle);
			}
			else
			{
				SetState(EnemyState.Moving);
			}
			// Checked last so that Climbing overrides Idle or Moving.
			if (targetVelocity.y > 0.1f)
			{
				SetState(EnemyState.Climbing);
			}
		}
	}

	/// <summary>
	/// The animator receives the enum's integer value, so reordering EnemyState changes what the
	/// animator sees.
	/// </summary>
	public void SetState(EnemyState _newState)
	{
		if (state != _newState)
		{
			state = _newState;
			animator.SetInteger("State", (int)_newState);
		}
	}

	private IEnumerator CheckClimbingAllowed()
	{
		while (true)
		{
			// A new supporter is searched for only when there is none or the current one has lost
			// its ground connection.
			if (climbingOnEnemy == null || !climbingOnEnemy.HasGroundConnection(this))
			{
				climbingOnEnemy = null;
				if (collidingEnemies.Count > 0)
				{
					foreach (GameObject collidingEnemy in collidingEnemies)
					{
						Enemy enemy = collidingEnemy.gameObject.GetComponent<Enemy>();
						if (enemy.HasGroundConnection(this))
						{
							climbingOnEnemy = enemy;
							break;
						}
					}
				}
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	private void StopClimbingCheck()
	{
		if (climbingCheck != null)
		{
			StopCoroutine(climbingCheck);
			climbingCheck = null;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag("Planet"))
		{
			groundContact = true;
		}
		// Only active objects record contacts; each contact is a candidate supporter for the
		// climbing check.
		if (canClimb && collision.gameObject.CompareTag("Enemy") && gameObject.activeSelf)
		{
			collidingEnemies.Add(collision.gameObject);
			Enemy enemy = collision.gameObject.GetComponent<Enemy>();
			if (climbingOnEnemy == null && enemy.HasGroundConnection(this))
			{
				climbingOnEnemy = enemy;
			}
		}
	}

	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.CompareTag("Planet"))
		{
			groundContact = false;
		}
		if (canClimb && collision.gameObject.CompareTag("Enemy"))
		{
			if (climbingOnEnemy != null && climbingOnEnemy.gameObject == collision.gameObject)
			{
				climbingOnEnemy = null;
			}
			collidingEnemies.Remove(collision.gameObject);
		}
	}

	void OnTriggerEnter(Collider collision)
	{
		if (collision.CompareTag("Moon"))
		{
			// Bosses halt at once on reaching the moon.
			if (isBoss) { ResetVelocity(); }
			collidingMoon = true;
		}
	}

	void OnTriggerExit(Collider collision)
	{
		if (collision.CompareTag("Moon"))
		{
			collidingMoon = false;
		}
	}

	/// <summary>
	/// Example: A asks B, B climbs C and C touches the planet; B passes both checks and C returns
	/// true through groundContact. The check against initEnemy stops two enemies from climbing each
	/// other.
	/// </summary>
	public bool HasGroundConnection(Enemy initEnemy, int iterations = 0)
	{
		if (iterations > maxClimbingHeight || initEnemy == climbingOnEnemy) { return false; }
		return IsAvailable() && (groundContact || climbingOnEnemy != null && climbingOnEnemy.HasGroundConnection(initEnemy, iterations + 1));
	}

	private void TryToAttack()
	{
		if (state != EnemyState.Stopped && state != EnemyState.Dead)
		{
			// The cooldown is 1/attacksPerSecond; at 0.5 attacks per second that is 2 s.
			if (Time.time - timeOnLastAttack >= (1 / attacksPerSecond))
			{
				timeOnLastAttack = Time.time;
				animator.SetTrigger("Attack");
				// Damage lands 1.2 s after the animation trigger; Die cancels any hit still
				// pending.
				Invoke("Attack", 1.2f);
			}
		}
	}

	private void Attack()
	{
		moon.GetComponent<Moon>().ReceiveDamage(damageOnAttack);
	}

	public void ReceiveDamage(float damage)
	{
		// Dead enemies ignore further damage, so Die runs once per life.
		if (state != EnemyState.Dead)
		{
			currentLife -= damage;
			if (currentLife <= 0)
			{
				Die();
			}
		}
	}

	private void Die()
	{
		Cursor.Instance.NotifyDead(this);

		StopClimbingCheck();
		animator.SetTrigger("Dead");
		SetState(EnemyState.Dead);
		// Moves the body to the "Planet Collision" layer, turns off its second collider and
		// parents it under the dead zone.
		gameObject.layer = LayerMask.NameToLayer("Planet Collision");
		GetComponents<Collider>()[1].enabled = false;
		climbingOnEnemy = null;
		groundContact = false;
		transform.parent = deadZone;

		liveEnemies.Remove(this);
		objectsInScene--;

		if (isBoss)
		{
			bossesKilledThisGame++;
			bossesKilledAllTime++;
		
		}
		else
		{
			minionsKilledThisGame++;
			minionsKilledAllTime++;
		}

		CancelInvoke("Attack");
		// The main collider goes off after 5 s and the object is deleted after 8 s; Initialize
		// cancels both calls for reuse.
		Invoke("DownDead", 5);
		Invoke("Delete", 8);

        if (isBoss) { SoundManager.Instance.BackToMainMusic(5); }

        ScoreManager.Instance.UpdateScore(isBoss ? ScoreType.BossesKilled : ScoreType.MinionsKilled, 1); 
    }

	private void DownDead()
	{
		GetComponent<Collider>().enabled = false;
	}

	public bool IsAvailable()
	{
		return state != EnemyState.Dead && gameObject.activeSelf;
	}

	public void Stop()
	{
		StopClimbingCheck();
		SetState(EnemyState.Stopped);
		animator.SetTrigger("Stop");
	}

	/// <summary>
	/// Offsets along world y; with a height of 2 and a lossy y scale of 1.5, the centre is 1.5
	/// above the position.
	/// </summary>
	public Vector3 GetCenterPosition()
	{
		Vector3 position = transform.position;
		position.y += centerY * transform.lossyScale.y;
		return position;
	}

	private void ResetVelocity()
	{
		GetComponent<Rigidbody>().velocity = Vector2.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}

	public static void DamageAllEnemies(float _damage)
	{
		// Iterates over a copy because ReceiveDamage can call Die, which removes entries from
		// liveEnemies.
		List<Enemy> enemiesList = new List<Enemy>(liveEnemies);
		foreach (Enemy enemy in enemiesList)
		{
			enemy.ReceiveDamage(_damage);
		}
	}
}
