using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the instances made of each generable prefab, and gives out the ones handed back through
/// Delete before it makes new ones.
/// </summary>
public class GameObjectsPool : MonoBehaviour
{
    static GameObjectsPool instance = null;
    public static GameObjectsPool Instance { get { return instance; } }

    private Dictionary<GenerableObject, List<GenerableObject>> instances = new Dictionary<GenerableObject, List<GenerableObject>>();

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Returns an active instance of the prefab: one handed back earlier if there is one, else a new
    /// one. The caller places it and calls Initialize.
    /// </summary>
    public GenerableObject GetObjectInstance(GenerableObject prefab)
    {
        List<GenerableObject> made;
        if (!instances.TryGetValue(prefab, out made))
        {
            made = new List<GenerableObject>();
            instances.Add(prefab, made);
        }
        foreach (GenerableObject generable in made)
        {
            if (!generable.gameObject.activeSelf)
            {
                generable.transform.SetParent(null);
                generable.gameObject.SetActive(true);
                return generable;
            }
        }
        GenerableObject created = Instantiate(prefab);
        created.gameObject.SetActive(true);
        made.Add(created);
        return created;
    }
}
