/*
 * Reads mouse input once per frame, after other updates, and turns it into the base Cursor's
 * aiming, shooting and dash calls; on Android the component removes itself. A left press or hold
 * aims at the pointer's point on the world plane and shoots the best target found by a sphere cast
 * from the camera. Releasing the button stops shooting, and a right press dashes.
 */
using UnityEngine;

public class MouseCursor : Cursor
{
	public LayerMask raycastMask;

    private Vector3 worldClickedPosition;
	private Vector3 virtualPosition;
    private bool rayCastHit;

    private Enemy enemyHitted;

    public override void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
            Destroy(this);
        else
            base.Awake();
    }

    private void LateUpdate()
	{
		// While alreadyProcessedClick is set, this frame's input is skipped; the flag is cleared
		// at the end either way, so a skip lasts one frame.
		if (!alreadyProcessedClick && !paused)
		{
			virtualPosition = CalculateWorldPosition (Input.mousePosition);

			if (Input.GetMouseButtonDown(0))
			{
				AimCursorToPosition(virtualPosition);
                ShootBestTarget(Input.mousePosition, true);
			}
			else if (Input.GetMouseButton(0))
			{   
				AimCursorToPosition (virtualPosition);
                ShootBestTarget(Input.mousePosition, false);
            }
			else if (Input.GetMouseButtonUp(0))
			{
				StopShooting ();
			}
			if (Input.GetMouseButtonDown(1))
			{
				Dash (virtualPosition);
			}
		}

		alreadyProcessedClick = false;
	}

    private void ShootBestTarget(Vector3 screenPosition, bool newClick)
    {
        // EnemyTouch must run first because it also records whether the cast hit anything, and
        // where, which the fallbacks read. Auto-targeting the enemy on sight applies only while
        // the button is held, not on the frame it is pressed.
        if (EnemyTouch(screenPosition))
        {
            Shooting(enemyHitted);
        }
        else
        {
            Enemy bestTarget = GetEnemyOnSight();

            if (!newClick && bestTarget != null)
            {
                Shooting(bestTarget);
            }
            else if (rayCastHit)
                Shooting(worldClickedPosition);
            else
                Shooting(virtualPosition);
        }
    }

	private Vector3 CalculateWorldPosition(Vector3 clickPosition)
	{
		Vector3 pos = clickPosition;

		// For a camera at z = -10 the depth becomes 10, which places the returned point on the z =
		// 0 plane when the camera faces +z.
		pos.z = -Camera.main.transform.position.z;

		return Camera.main.ScreenToWorldPoint(pos); 
	}
    private bool EnemyTouch(Vector3 clickPosition)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(clickPosition);

        if (Physics.SphereCast(ray.origin, 0.2f, ray.direction, out hit, 10f, raycastMask))
        {
            rayCastHit = true;
            worldClickedPosition = hit.point;

            if (hit.transform.tag == "Enemy")
            {
                enemyHitted = hit.transform.gameObject.GetComponent<Enemy>();
                return true;
            }
            else
                return false;
        }
        else
        {
            rayCastHit = false;
            return false;
        }
    }

    public override bool CheckSingleClick ()
	{
		// A pending processed click is consumed here and reported as no click.
		if (alreadyProcessedClick)
		{
			alreadyProcessedClick = false;
			return false;
		}

		return Input.GetMouseButtonDown (0);
	}
}
