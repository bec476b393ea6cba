/*
 * Fills the background at Start with numberStar stars. Each star is a random entry of generables
 * taken from GameObjectsPool, gets a random scale in [minScale, maxScale] and the animation chance
 * porcentTile, and is then placed by its own Initialize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InstantiateStarBackground : MonoBehaviour
{
    [SerializeField]
    int numberStar;
    [SerializeField]
    private float minScale;
    [SerializeField]
    private float maxScale;
    [SerializeField]
    private float porcentTile;

    public List<GenerableObject> generables;


    void Start()
    {
        Create();
    }

    void Create()
    {
        for (int i = 0; i < numberStar; i++)
        {
            // generables must hold at least one entry for this index to be valid.
            GenerableObject generableObject = GameObjectsPool.Instance.GetObjectInstance(generables[Random.Range(0, generables.Count)]);

            float scale = Random.Range(minScale, maxScale);
            generableObject.GetComponent<StarBackground>().passValor(scale, porcentTile);
            generableObject.Initialize();
        }
    }



}
