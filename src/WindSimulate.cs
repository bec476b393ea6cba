using UnityEngine;

/// <summary>
/// The tree's branch: bursts its particles from time to time while the intro shows.
/// </summary>
public class WindSimulate : MonoBehaviour
{
    /// <summary>
    /// Schedules the next burst that many seconds ahead, in place of any burst already scheduled.
    /// </summary>
    public void NextExplosionM(float seconds)
    {
        CancelEplosion();
        Invoke("Explosion", seconds);
    }

    /// <summary>
    /// Cancels the scheduled burst.
    /// </summary>
    public void CancelEplosion()
    {
        CancelInvoke("Explosion");
    }

    private void Explosion()
    {
        GetComponent<ParticleSystem>().Play();
        NextExplosionM(Random.Range(3f, 6f));
    }
}
