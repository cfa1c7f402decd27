/*
 * Setting value only moves the target. FixedUpdate eases the shown value toward that target, and
 * Update turns the gauge by up to 180 degrees about y. Once the gauge is full, Update loads a win
 * scene chosen by the object's name.
 */
using UnityEngine;

public class Gauge : MonoBehaviour
{
    private float shownValue;
	private int targetValue;

    private float maxValue = 100;

	public int value
	{
		get
		{
			return targetValue;
		}
		set
		{
			targetValue = value;
		}
	}

	public void Update()
	{
        // The shown value maps linearly to the angle; for example, 50 of 100 gives 90 degrees.
        float angle = 180 * shownValue / maxValue;
        transform.eulerAngles = new Vector3(0, angle, 0);

        // Easing only nears a target of exactly maxValue, so within 0.001 of it counts as full.
        if (shownValue >= maxValue - 0.001f)
        {
            if (this.name == "magenta_gauge")
            {
                Application.LoadLevel("magenta_win");
            }
            else if (this.name == "green_gauge")
            {
                Application.LoadLevel("green_win");
            }
        }
	}

	public void FixedUpdate()
	{
        // Each step closes 1% of the gap; with a target of 100 from 0, the values run 1, 1.99, and
        // so on.
        shownValue = shownValue * 0.99f + (targetValue * 0.01f);
        shownValue = Mathf.Min(maxValue, Mathf.Max(shownValue, 0));
	}
}
