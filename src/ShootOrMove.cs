/*
 * Sorts the first touch into a tap or a drag by how far it moved in screen pixels between touch
 * start and touch end, and prints which kind it was.
 */
using UnityEngine;

public class ShootOrMove : MonoBehaviour {

	Vector2 startDrag;
	Vector2 endDrag;

	float vectorX;
	float vectorY;

	[SerializeField]
	Vector2 vectorMove;


	bool mover;

	// Update is called once per frame
	void Update () {

		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];

			if (touch.phase == TouchPhase.Began)
			{
				startDrag = touch.position;
			}


			if (touch.phase == TouchPhase.Ended)
			{
				endDrag = touch.position;

				vectorX = endDrag.x - startDrag.x;
				vectorY = endDrag.y - startDrag.y;

				// A touch counts as a tap only if it moved less than 20 pixels on both axes;
				// moving 15 right and 30 up counts as a move.
				if (vectorX < 20 && vectorX > -20)
				{
					if (vectorY < 20 && vectorY > -20)
					{
                       // Shoot
                        print("dispar");
                    }
					else
					{
						//Move
						print("mover");
					}
				}
				else 
				{
					//Move
					print("mover");
				}
			}
		}


	}
}
