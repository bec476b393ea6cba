/*
 * Singleton that shows or hides the explosion object and turns the Animator on or off with it; the
 * first instance starts hidden.
 */
using UnityEngine;

public class RainStar : MonoBehaviour {

	private static RainStar instance = null;
	
	public static RainStar Instance
	{
		get
		{
			return instance;
		}

	}
    public GameObject explosion;

	private void Awake()
	{
		// Any later copy destroys its own GameObject, so Instance stays the first one.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
            DeactivateExplosion();
        }    
	}

	public void ActivateExplosion()
    {
        explosion.SetActive(true);
        GetComponent<Animator>().enabled = true; 
    }

    public void DeactivateExplosion()
    {
        explosion.SetActive(false);
        GetComponent<Animator>().enabled = false; 
    }
}
