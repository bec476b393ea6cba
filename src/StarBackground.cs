/*
 * Places one background star. Initialize puts it at a random point in a fixed rectangle at depth
 * 19, applies the scale passed earlier through passValor and parents it under the object named
 * Background. With a porcentTile percent chance it also enables the Animator at a random speed.
 */
using UnityEngine;

public class StarBackground : GenerableObject

{

    private float cordenateX;
    private float cordenateY;
    private float numberScale;
    private float porcentTile;

    /// <summary>
    /// Must be called before Initialize, which reads both values.
    /// </summary>
    public void passValor(float scaleStar, float starTile)
    {
        numberScale = scaleStar;
        porcentTile = starTile;
    }


    public override void Initialize()
    {
        GameObject background = GameObject.Find("Background");
        cordenateX = Random.Range(-27f, 24f);
        cordenateY = Random.Range(-6f, 22f);
        gameObject.transform.position = new Vector3(cordenateX, cordenateY, 19f);

        gameObject.transform.localScale = new Vector3(numberScale, numberScale, numberScale);
        gameObject.transform.parent = background.transform;


        gameObject.GetComponent<Animator>().enabled = false;
        float randomNumber = Random.Range(0f, 100f);
        // For example, with porcentTile 30 about 30 stars in 100 animate, and with porcentTile 0
        // none do.
        if (porcentTile > randomNumber)
        {
            gameObject.GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<Animator>().speed = Random.Range(0.2f, 0.8f);
        }
    }

}
