using UnityEngine;

/// <summary>
/// A body held by its attractor (the moon or the planet) in place of the world's gravity while the
/// attractor reaches it.
/// </summary>
public class FauxGravityBody : MonoBehaviour
{
    public FauxGravityAttractor attractor;

    /// <summary>
    /// Pulled by the attractor at any distance.
    /// </summary>
    public bool infinityAtraction;

    private Rigidbody body;
    private bool worldGravity;

    private void Awake()
    {
        body = GetComponent<Rigidbody>();
        worldGravity = body.useGravity;
    }

    private void FixedUpdate()
    {
        // Out of its attractor's reach the body falls with the world's gravity, if it has it.
        bool attracted = attractor != null && attractor.Attract(this);
        body.useGravity = worldGravity && !attracted;
    }
}
