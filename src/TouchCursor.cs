/*
 * Turns touches into aiming, shooting and dashing, and only on Android; on other platforms the
 * component destroys itself. Each LateUpdate walks all current touches: a touch that begins on an
 * enemy starts shooting and its finger id is kept, while other new touches dash toward their world
 * point. While that finger moves or rests, the cursor follows it and ShootBestTarget picks a
 * target, and lifting it stops shooting. EnemyTouch stores the hit point, hit flag and enemy in
 * fields that ShootBestTarget then reads, so it must run before them.
 */
using UnityEngine;

public class TouchCursor : Cursor
{
    public LayerMask raycastMask;

    private int shootTouchId;

    private Vector3 worldTouchPosition;
    private Vector3 virtualPosition;
    private bool rayCastHit;

    private Enemy enemyHitted;


    #region MonoBehaviour Callbacks
    public override void Awake()
    {
        if (Application.platform != RuntimePlatform.Android)
            Destroy(this);

        else {
            base.Awake();
        }
    }

    private void LateUpdate()
    {
        if (Input.touchCount > 0 && !alreadyProcessedClick && !paused)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // Only one finger shoots at a time; a new touch while shooting dashes,
                        // even if it lands on an enemy.
                        if (!isShooting && EnemyTouch(touch.position))
                        {
                            AimCursorToPosition(CalculateWorldPosition(touch.position));
                            shootTouchId = touch.fingerId;
                            isShooting = true;
                            Shooting(enemyHitted);
                        }
                        else
                        {
                            Dash(CalculateWorldPosition(touch.position));
                        }
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        if (isShooting && touch.fingerId == shootTouchId)
                        {
                            virtualPosition = CalculateWorldPosition(touch.position);
                            AimCursorToPosition(virtualPosition);
                            ShootBestTarget(touch.position, false);
                        }
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        if (touch.fingerId == shootTouchId)
                        {
                            StopShooting();
                            isShooting = false;
                        }
                        break;
                }
            }
        }
        // Cleared every frame, so a set flag skips the touches of at most one frame.
        alreadyProcessedClick = false;
    }
    #endregion


    private void ShootBestTarget(Vector3 screenPosition, bool newClick)
    {
        if (EnemyTouch(screenPosition))
        {
            Shooting(enemyHitted);
        }
        else
        {
            // Off an enemy, an enemy on sight wins unless newClick, then the sphere cast's hit
            // point, then the touch's world point.
            Enemy enemyOnSight = GetEnemyOnSight();
            if (!newClick && enemyOnSight != null)
            {
                Shooting(enemyOnSight);
            }
            else if (rayCastHit)
            {
                Shooting(worldTouchPosition);
            }
            else
            {
                Shooting(virtualPosition);
            }
        }
    }

    private Vector3 CalculateWorldPosition(Vector3 touchPosition)
    {
        Vector3 mousePosition = touchPosition;
        // Depth equals the camera's distance from z = 0; a camera at z = -10 gives depth 10, so
        // the point lands 10 units ahead of it.
        mousePosition.z = -Camera.main.transform.position.z;
        return Camera.main.ScreenToWorldPoint(mousePosition);
    }

    private bool EnemyTouch(Vector3 touchPosition)
    {
        Ray ray = Camera.main.ScreenPointToRay(touchPosition);
        RaycastHit hit;

        // We'll raycast to determine if the player touched on an enemy
        if (Physics.SphereCast(ray.origin, 0.2f, ray.direction, out hit, 10.0f, raycastMask))
        {
            // A hit on a non-enemy still records its point, which ShootBestTarget can aim at.
            rayCastHit = true;
            worldTouchPosition = hit.point;
            if (hit.transform.tag.Equals("Enemy"))
            {
                enemyHitted = hit.transform.gameObject.GetComponent<Enemy>();
                return true;
            }
            return false;
        }

        rayCastHit = false;
        return false;

    }

    public override bool CheckSingleClick()
    {
        // A set flag is used up here: one call returns false and clears it, and later calls report
        // whether any touch is down.
        if (alreadyProcessedClick) {
            alreadyProcessedClick = false;
            return false;
        } else
            return Input.touchCount > 0;
    }

}
