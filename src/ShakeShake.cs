using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera around its place for a while, then puts it back.
/// </summary>
public class ShakeShake : MonoBehaviour
{
    /// <summary>
    /// True while a shake runs.
    /// </summary>
    public bool shaking;

    private Vector3 restPosition;
    private Coroutine shake;

    /// <summary>
    /// Moves the camera by a random offset between minStrength and maxStrength every stepTime
    /// seconds, for duration seconds, after delay seconds; a shake already running ends first.
    /// </summary>
    public void Shake(float minStrength, float maxStrength, float stepTime, float duration, float delay = 0f)
    {
        StopShaking();
        shake = StartCoroutine(Shaking(minStrength, maxStrength, stepTime, duration, delay));
    }

    private IEnumerator Shaking(float minStrength, float maxStrength, float stepTime, float duration, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        restPosition = transform.localPosition;
        shaking = true;
        float endTime = Time.time + duration;
        while (Time.time < endTime)
        {
            Vector3 direction = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0).normalized;
            transform.localPosition = restPosition + direction * Random.Range(minStrength, maxStrength);
            yield return new WaitForSeconds(stepTime);
        }
        StopShaking();
    }

    /// <summary>
    /// Ends a shake at once and puts the camera back.
    /// </summary>
    public void StopShaking()
    {
        if (shake != null)
        {
            StopCoroutine(shake);
            shake = null;
        }
        if (shaking)
        {
            transform.localPosition = restPosition;
            shaking = false;
        }
    }
}
