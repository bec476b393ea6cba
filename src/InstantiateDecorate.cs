/*
 * Spawns pooled decorations until numberDecorate reaches maxNumberDecorate. Start counts objects
 * tagged "Decoration", and Update adds elapsed time while allowCreate is set. Each time the timer
 * passes the limit, a coin flip either spawns one decoration and sets the wait to 10 s, or rewinds
 * the timer. ConductDecorate lowers the count when a decoration is reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstantiateDecorate : MonoBehaviour
{
    public int numberDecorate;
    [SerializeField] int maxNumberDecorate;

    public bool allowCreate;

    public float timeInstantiate;
    float timeInstantiatemax;
    public List<GenerableObject> generables;

    void Start()
    {
        allowCreate = true;
        timeInstantiatemax = 1;
        numberDecorate = GameObject.FindGameObjectsWithTag("Decoration").Length;

    }

    void Update()
    {
        if (numberDecorate < maxNumberDecorate && allowCreate == true)
        {
            timeInstantiate += Time.deltaTime;
            if (timeInstantiate > timeInstantiatemax)
                CheckInstantiate();
        }  
    }

    void CheckInstantiate()
    {
        timeInstantiate = 0;
        // The integer Random.Range excludes its maximum, so this gives 1 or 2.
        int option = Random.Range(1, 3);
        if(option == 1)
        {
            CreateDecorate();
            timeInstantiatemax = 10;
        }
        else
        {
            // Rewinds to two thirds of the limit; with a limit of 10 the timer restarts at about
            // 6.67, so the next check comes after roughly 3.33 s.
            timeInstantiate = (timeInstantiatemax / 1.5f);
        }
    }

    void CreateDecorate()
    {
        GenerableObject obj = GameObjectsPool.Instance.GetObjectInstance(generables[Random.Range(0, generables.Count)]);
        obj.Initialize();
        numberDecorate++;
    }
}
