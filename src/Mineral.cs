/*
 * When destroyed, removes itself from the controller's list if a controller exists.
 */
using UnityEngine;

public class Mineral : MonoBehaviour
{
	public float explodePower;

	public void Start()
	{
	}

	public void OnDestroy()
	{
		if(MineralController.instance)
			MineralController.instance.DestroyMineral(this);
	}
}
