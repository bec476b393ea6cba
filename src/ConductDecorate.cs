/*
 * Places a pooled decoration on the planet. Awake caches the scene's "Decorations" container, the
 * planet and the planet's InstantiateDecorate counter, and points this body's faux gravity at the
 * planet. Initialize drops the object from a fixed point with a random depth, yaw and scale so
 * that gravity carries it down. Touching the planet freezes it, and entering a "ResetDecoration"
 * trigger lowers the spawner's count and deletes the object.
 */
using UnityEngine;

public class ConductDecorate : GenerableObject
{
    Quaternion decorateRota;

    [SerializeField] GameObject planet;

    InstantiateDecorate decorator;
    GameObject decorations;

    void Awake()
    {
        decorations = GameObject.Find("Decorations");

        planet = GameObject.FindGameObjectWithTag("Planet");
        decorator = planet.GetComponentInChildren<InstantiateDecorate>();
        GetComponent<FauxGravityBody>().attractor = GameObject.FindGameObjectWithTag("Planet").GetComponent<FauxGravityAttractor>();
    }

    public override void Initialize()
    {
        float positionZ = Random.Range(-1.3f, 3f);
        float rotaY = Random.Range(0f, 360f);
        float scaleFactor = Random.Range(0.85f, 1.15f);
        float scale = gameObject.transform.localScale.x * scaleFactor;

        // Keeps the current x and z tilt and randomizes only the yaw.
        decorateRota.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, rotaY, gameObject.transform.eulerAngles.z);
        gameObject.transform.parent = null;

        GetComponent<FauxGravityBody>().enabled = true;
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.transform.position = new Vector3(9, -2, positionZ);
        gameObject.transform.rotation = decorateRota;
        // Scales all axes uniformly from the current x scale; with an x scale of 2 and a factor of
        // 1.1, every axis becomes 2.2.
        gameObject.transform.localScale = new Vector3(scale, scale, scale);
        gameObject.transform.parent = decorations.transform;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Planet")
        {
            // Once it has landed, gravity and physics are switched off so the decoration stays
            // where it came to rest.
            GetComponent<FauxGravityBody>().enabled = false;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    void OnTriggerEnter(Collider coliderTriguer)
    {
        if (coliderTriguer.gameObject.tag == "ResetDecoration")
        {
            // Keeps the spawner's count in step, so its Update can create a replacement.
            decorator.numberDecorate--;
            Delete();
        }
    }
}
