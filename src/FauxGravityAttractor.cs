using UnityEngine;

/// <summary>
/// A round world (the moon or the planet): pulls the faux gravity bodies bound to it toward its
/// centre and turns them to stand on it, within its range.
/// </summary>
public class FauxGravityAttractor : MonoBehaviour
{
    [SerializeField] private float gravity = 10f;
    [SerializeField] private float range = 5f;

    /// <summary>
    /// Pulls the body toward the centre and turns its up away from it. A body out of range is not
    /// pulled, unless its infinityAtraction is set; returns whether it was pulled.
    /// </summary>
    public bool Attract(FauxGravityBody body)
    {
        Vector3 gravityUp = body.transform.position - transform.position;
        if (!body.infinityAtraction && gravityUp.magnitude > range)
        {
            return false;
        }
        gravityUp = gravityUp.normalized;
        body.GetComponent<Rigidbody>().AddForce(-gravityUp * gravity, ForceMode.Acceleration);
        Quaternion standing = Quaternion.FromToRotation(body.transform.up, gravityUp) * body.transform.rotation;
        body.transform.rotation = Quaternion.Slerp(body.transform.rotation, standing, 50 * Time.deltaTime);
        return true;
    }
}
