/*
 * Replaces the intact moon with physics fragments that fly apart. It also plays a sound, can shake
 * the camera, and flashes a halo light while the scene lights are turned off. Awake records each
 * fragment's starting local position and the halo's light values. Reset uses those to put
 * everything back, so ExplosionEffect can be played again after each Reset.
 */
using UnityEngine;
using System.Collections;

public class CrashedMoon : MonoBehaviour {

    public bool activateScreenShake = true;

    public GameObject moonModel;
    public GameObject haloLight;
    public GameObject haloSprite;
    public Light[] environmentLights;

    public Rigidbody[] moonParts;
    Vector3[] initPositions;

    float haloInitRange;
    float haloInitIntensity;
    [SerializeField] AudioClip explosionSound;

    private void Awake()
    {
        int index = 0;
        initPositions = new Vector3[moonParts.Length];
        foreach (Rigidbody rb in moonParts)
        {
            initPositions[index++] = rb.transform.localPosition;
        }
        haloInitRange = haloLight.GetComponent<Light>().range;
        haloInitIntensity = haloLight.GetComponent<Light>().intensity;
        // Reset reads initPositions and the cached halo values, so it has to run after they are
        // filled; it also hides the fragments so the moon starts whole.
        Reset();
    }

    /// <summary>
    /// Explosion effect for dissapearance
    /// </summary>
    public void ExplosionEffect()
    {
        moonModel.SetActive(false);
        SoundManager.Instance.PlaySingle(explosionSound, 50f);

        if (activateScreenShake)
        {
            //Screen shake
            var shake = Camera.main.GetComponent<ShakeShake>();
            if (shake != null && shake.shaking)
            {
                shake.StopShaking();
            }
            if (shake != null)
            {
                shake.Shake(0.01f, 0.08f, 0.005f, 3);
            }
        }

        foreach (Rigidbody rb in moonParts)
        {
            rb.gameObject.SetActive(true);
            // Each fragment gets an impulse of 1.5 to 2 pushing out from the model's centre within
            // radius 1, with an upward modifier of up to 0.25, plus a torque of plus or minus 1 on
            // each axis.
            rb.AddExplosionForce(Random.Range(1.5f, 2f), moonModel.transform.position, 1, Random.Range(0f, 0.25f), ForceMode.Impulse);
            rb.AddTorque(new Vector3(RandomSign(), RandomSign(), RandomSign()), ForceMode.Impulse);
        }
        StartCoroutine(ExplosionLightEffect());
        
    }


    IEnumerator ExplosionLightEffect()
    {
        foreach (Light light in environmentLights)
        {
            light.enabled = false;
        }
        haloLight.SetActive(true);
        haloSprite.SetActive(false);

        // Enlarge light and intensity for a few time
        while (haloLight.GetComponent<Light>().range < 30)
        {
            // Range grows by 25 and intensity by 50 per second until range reaches 30, then both
            // shrink; starting from a range of 5, growth takes one second and fading at 10 per
            // second takes three more.
            haloLight.GetComponent<Light>().intensity += 50 * Time.deltaTime;
            haloLight.GetComponent<Light>().range += 25 * Time.deltaTime;
            yield return null;
        }

        // Disable light
        while (haloLight.GetComponent<Light>().range > 0)
        {
            haloLight.GetComponent<Light>().intensity -= 25 * Time.deltaTime;
            haloLight.GetComponent<Light>().range -= 10 * Time.deltaTime;
            yield return null;
        }
        haloLight.SetActive(false);
    }

    /// <summary>
    /// Resets dissapearance
    /// </summary>
    public void Reset()
    {
        int index = 0;
        foreach (Rigidbody rb in moonParts)
        {
            rb.velocity = Vector3.zero;
            // initPositions is indexed in the same order as moonParts, which is the order Awake
            // filled it in.
            rb.transform.localPosition = initPositions[index++];

            rb.gameObject.SetActive(false);
        }
        haloLight.GetComponent<Light>().intensity = haloInitIntensity;
        haloLight.GetComponent<Light>().range = haloInitRange;
        haloLight.SetActive(false);

        haloSprite.SetActive(true);

        // Enable model

        moonModel.SetActive(true);
        foreach (Light light in environmentLights)
        {
            light.enabled = true;
        }
    }

    int RandomSign()
    {
        return Random.value >= 0.5f ? 1 : -1;
    }


}
