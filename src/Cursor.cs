/*
 * Abstract base for the aiming cursor, kept as a single instance that destroys later duplicates.
 * It tracks enemies inside its trigger volume and offers the first one as the target. Shots and
 * dashes are forwarded to the Moon and Player found by tag. Subclasses implement CheckSingleClick
 * and read isShooting, alreadyProcessedClick and paused, which Reset clears when it puts the
 * cursor back at the moon.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Cursor : MonoBehaviour {
	static Cursor instance = null;
	public static Cursor Instance{get{return instance;}}
	protected bool isShooting;
	Moon moon;
	Player player;
	List<Enemy> enemiesOnSight;
	protected bool alreadyProcessedClick;
	protected bool paused;
	
	public virtual void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		else{
			instance = this;
		}
		moon = GameObject.FindGameObjectWithTag("Moon").GetComponent<Moon>();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		enemiesOnSight = new List<Enemy>();
		Reset();
	}

	public void Reset()
	{
		enemiesOnSight.Clear();
		transform.position = moon.transform.position;
		// Points the cursor along the line from the main camera through the moon.
		transform.forward = moon.transform.position - Camera.main.transform.position;
		isShooting = false;
		alreadyProcessedClick = false;
		paused = false;
	}

	public void AlreadyProcessedClick()
	{
		alreadyProcessedClick = true;
	}

	protected void AimCursorToPosition(Vector3 target)
	{
		// Keeps the current forward axis and turns the cursor's up axis toward the target.
		transform.rotation = Quaternion.LookRotation(transform.forward,target-transform.position);
	}

	void OnTriggerEnter(Collider other)
	{
		// Only trigger colliders of enemies whose IsAvailable is true are tracked.
		if (other.CompareTag("Enemy") && other.isTrigger 
		    &&(other.gameObject.GetComponent<Enemy>().IsAvailable())) 
		{
			enemiesOnSight.Add(other.gameObject.GetComponent<Enemy>());
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Enemy")  && other.isTrigger) 
		{
			// Exit skips the availability check, so an enemy that became unavailable while inside
			// is still dropped.
			enemiesOnSight.Remove(other.gameObject.GetComponent<Enemy>());
		}
	}

	/// <summary>
	/// Returns the earliest still-tracked enemy in entry order, or null when the list is empty.
	/// </summary>
	protected Enemy GetEnemyOnSight()  {
		if(enemiesOnSight.Count > 0)
		{
			return enemiesOnSight[0];
		}
		return null;
	}

	/// <summary>
	/// Lets a dying enemy remove itself from the list without a trigger exit.
	/// </summary>
	public void NotifyDead(Enemy deadEnemy)
	{
		enemiesOnSight.Remove(deadEnemy);
	}


	protected void Dash(Vector3 targetPosition)
	{
		player.DashToPosition(targetPosition);
	}
	
	protected void Shooting(Vector3 targetPosition)
	{
		moon.TryShootStars(targetPosition);
	}

	protected void Shooting(Enemy enemy)
	{
		moon.TryShootStars(enemy);
	}

	protected void StopShooting()
	{
		moon.StopShooting();
	}

	public void Pause(bool _pause)
	{
		paused = _pause;
	}

	public abstract bool CheckSingleClick();

}
