using UnityEngine;

/// <summary>
/// Base of every object the game takes from the pool: Initialize sets a pooled object up for use,
/// Delete hands it back to the pool, inactive.
/// </summary>
public class GenerableObject : MonoBehaviour
{
    /// <summary>
    /// Sets the object up for use; each kind of object has its own.
    /// </summary>
    public virtual void Initialize()
    {
    }

    /// <summary>
    /// Hands the object back to the pool, inactive, so that GetObjectInstance can give it out again.
    /// </summary>
    public virtual void Delete()
    {
        gameObject.SetActive(false);
        transform.SetParent(GameObjectsPool.Instance.transform);
    }
}
