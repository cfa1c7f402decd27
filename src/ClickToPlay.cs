/*
 * Loads the level_1 scene on any left mouse press, wherever it lands.
 */
using UnityEngine;

public class ClickToPlay : MonoBehaviour
{
	public void Update()
	{
		if(Input.GetMouseButtonDown(0))
			Application.LoadLevel("level_1");
	}
}
