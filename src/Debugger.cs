/*
 * Debug panel that spawns, deletes and counts pooled stars and tier-one minions. Objects come from
 * GameObjectsPool and are parented under a holder per type. Each frame the counters show each
 * holder's child count. UI buttons pass "MinionT1" or "Star" to pick the type.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debugger : MonoBehaviour {

	public Transform starHolder;
	public Transform minionT1Holder;

	public GenerableObject star;
	public GenerableObject minionT1;
	public Text minionT1Count;
	public Text starCount;

	GameObjectsPool pool;

	// Use this for initialization
	void Start () 
	{
		pool = GameObjectsPool.Instance;
	}
	
	// Update is called once per frame
	void Update () 
	{
		minionT1Count.text = minionT1Holder.childCount.ToString();
		starCount.text = starHolder.childCount.ToString();
	}

	public void CreateGenerable(string type)
	{
		switch(type)
		{
		case "MinionT1":
			Generate(minionT1,minionT1Holder);
			break;
		case "Star":
			Generate(star,starHolder);
			break;
		}
	}

	void Generate(GenerableObject objectToGenerate,Transform parent)
	{
		// The pooled instance is moved under the holder and to this object's position before
		// Initialize runs.
		GenerableObject generated = pool.GetObjectInstance(objectToGenerate);
		generated.transform.SetParent(parent);
		generated.transform.position = transform.position;
		generated.Initialize();
	}
	public void DeleteGenerable(string type)
	{
		switch(type)
		{
		case "MinionT1":
			// Deletes the holder's first child, so the holder must have at least one.
			minionT1Holder.GetChild(0).GetComponent<GenerableObject>().Delete();
			break;
		case "Star":
			starHolder.GetChild(0).GetComponent<GenerableObject>().Delete();
			break;
		}
	}

	public void ResetGenerables(string type)
	{
		GenerableObject[] objectsToDelete = null;
		switch(type)
		{
		case "MinionT1":
			// Collects every active GenerableObject under the holder, including one on the holder
			// itself.
			objectsToDelete = minionT1Holder.GetComponentsInChildren<GenerableObject>();
			break;
		case "Star":
			objectsToDelete = starHolder.GetComponentsInChildren<GenerableObject>();
			break;
		}
		foreach(GenerableObject g in objectsToDelete)
		{
			g.Delete();
		}
	}
}
