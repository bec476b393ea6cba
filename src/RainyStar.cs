using UnityEngine;
using System.Collections.Generic;

public class RainyStar : MonoBehaviour {


    /// <summary>
    /// Static list holding every star that has woken up; Activate and Reset act on all of them.
    /// A destroyed star takes itself out of it.
    /// </summary>
    static List<RainyStar> stars = new List<RainyStar>();

    Vector3 initPosition;
    /// <summary>
    /// Shared by all stars and set on each Activate; every damage pass deals half of it.
    /// </summary>
    static float attackDamage = 0f;


    [SerializeField]
    bool mainStar;

	public void Awake()
	{
        
        initPosition = transform.position;

        stars.Add(this);
	}

    private void OnDestroy()
    {
        stars.Remove(this);
    }

    /// <summary>
    /// Event is triggered when star hits the planet
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter(Collider collision)
    {

            if (collision.gameObject.CompareTag("Planet"))
            {
                ResetVelocity();
                if (mainStar)
                {
                    // A main star deals damage twice: right away and again one second later, half
                    // of attackDamage each time.
                    DamageAllEnemies();
                    RainStar.Instance.ActivateExplosion();
                    Invoke("DamageAllEnemies", 1f);
                }
                
                // Every star hides and goes back to its start position when it lands, ready for
                // the next shower.
                ResetStar();
            }
    }

    /// <summary>
    /// Deals damage to all enemies
    /// </summary>
    void DamageAllEnemies()
    {
        Enemy.DamageAllEnemies(attackDamage/2);
    }


    /// <summary>
    /// Activate rain effect for all stars
    /// </summary>
    public static void Activate(float _damage)
    {
        attackDamage = _damage;

        foreach (RainyStar star in stars)
        {
            star.ActivateStar();
        }

    }

    void ActivateStar()
    {
        gameObject.SetActive(true);
        if (mainStar)
        {
            GetComponent<Rigidbody>().AddForce(Vector3.down * 5, ForceMode.Impulse) ;
        }
        else
        {
            // Side stars get a random vertical impulse from -1 to 8, so some fall slowly and a few
            // go up briefly, which spreads the shower out.
            GetComponent<Rigidbody>().AddForce(Vector3.down * Random.Range(-1f, 8), ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Reset star position and stuff
    /// </summary>
    public static void Reset()
    {
        foreach (RainyStar star in stars)
        {
            star.ResetStar();
        }
       
    }

    void ResetStar()
    {
        gameObject.SetActive(false);
        ResetVelocity();
        transform.position = initPosition;
    }

    void ResetVelocity()
    {
        
        GetComponent<Rigidbody>().velocity = Vector2.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }
}
