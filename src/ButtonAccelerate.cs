/*
 * Each physics step, hides the button while no ship is assigned. Otherwise it shows the button and
 * accelerates the ship while any touch or held left mouse button raycasts onto its collider, and
 * decelerates the ship otherwise.
 */
using UnityEngine;

public class ButtonAccelerate : MonoBehaviour
{
	public ShipController ship;

	public void FixedUpdate()
	{
		// The ship field is set by Base.Fire and cleared by Base.ShipDestroyed.
		if(ship == null)
		{
			renderer.enabled = false;
			return;
		}
		else
		{
			renderer.enabled = true;
		}

		bool accelerate = false;
		foreach(Touch t in Input.touches)
		{
			// Touches of any phase count here, so holding a finger keeps accelerating.
			Ray touchRay = Camera.main.ScreenPointToRay(t.position);
			RaycastHit touchCast = new RaycastHit();
			if(Physics.Raycast(touchRay, out touchCast, 1100) && touchCast.collider == collider)
			{
				accelerate = true;
			}
		}

		if(Input.GetMouseButton(0))
		{
			Ray touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit touchCast = new RaycastHit();
			if(Physics.Raycast(touchRay, out touchCast, 1100) && touchCast.collider == collider)
			{
				accelerate = true;
			}
		}

        if (accelerate)
        {
            ship.Accelerate();
        }
		else
		{
		   ship.Decelerate();
		}
	}
}
