using UnityEngine;

/// <summary>
/// Generates one kind of object (minions, bosses, stars, the special star) from the pool at its
/// spawn points while the game plays. The more it has generated, the shorter the wait for the next
/// one, down to the minimum interval.
/// </summary>
public class GenerationConfig : MonoBehaviour
{
    [SerializeField] private GenerableObject prefab;
    [SerializeField] private Transform[] spawnPoints;
    [SerializeField] private float firstInterval = 10f;
    [SerializeField] private float minInterval = 2f;

    /// <summary>
    /// Each object generated makes the next wait this much shorter.
    /// </summary>
    private float intervalFactor = 0.95f;

    private bool playing;
    private float timeToNext;
    private int objectsGenerated;
    private int initObjectsGenerated;

    private void Update()
    {
        if (playing)
        {
            timeToNext -= Time.deltaTime;
            if (timeToNext <= 0)
            {
                Generate();
                timeToNext = CurrentInterval();
            }
        }
    }

    private void Generate()
    {
        GenerableObject generable = GameObjectsPool.Instance.GetObjectInstance(prefab);
        Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
        generable.transform.position = spawnPoint.position;
        generable.transform.rotation = spawnPoint.rotation;
        generable.Initialize();
        objectsGenerated++;
    }

    private float CurrentInterval()
    {
        return Mathf.Max(minInterval, firstInterval * Mathf.Pow(intervalFactor, objectsGenerated));
    }

    public void Play()
    {
        playing = true;
        timeToNext = CurrentInterval();
    }

    public void Stop()
    {
        playing = false;
    }

    /// <summary>
    /// Stops generating and sets the count back to the initial one.
    /// </summary>
    public void Reset()
    {
        Stop();
        objectsGenerated = initObjectsGenerated;
    }

    /// <summary>
    /// The count that the next Reset starts from.
    /// </summary>
    public void SetInitObjectsGenerated(int count)
    {
        initObjectsGenerated = count;
    }
}
