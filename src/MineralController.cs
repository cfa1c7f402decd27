/*
 * Scene-wide mineral spawner, found by a scene search on first access. It keeps the list of live
 * minerals that ships scan each step to pull in and collect. Minerals leave the list when
 * collected or destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineralController : MonoBehaviour
{
	[SerializeField] private GameObject mineralPrefab;

	private static MineralController cachedInstance;
	public static MineralController instance {
		get {
			if(cachedInstance == null)
			{
				// A found instance is cached; if none exists, this returns null, which
				// Mineral.OnDestroy checks for.
				cachedInstance = GameObject.FindObjectOfType(typeof(MineralController)) as MineralController;
			}

			return cachedInstance;
		}
	}

	public List<Mineral> minerals;

	public void Start()
	{
		// The list only exists after Start, so CreateMineral and the ships' scans depend on Start
		// having run.
		minerals = new List<Mineral>();
	}

	public void CreateMineral(Vector3 position, Vector3 direction)
	{
		GameObject go = GameObject.Instantiate(
			mineralPrefab,
			position,
			Quaternion.identity
		)as GameObject;

		Mineral m = go.GetComponent<Mineral>();
		// A random point in the unit sphere plus 1.2 times the direction, with y then dropped,
		// keeps the spread on the XZ plane.
		Vector3 finalDir = Random.insideUnitSphere + direction.normalized * 1.2f;
        finalDir = new Vector3(finalDir.x, 0, finalDir.z);
		// VelocityChange ignores mass, so explodePower sets the launch speed directly.
		m.rigidbody.AddForce(
			finalDir * m.explodePower,
			ForceMode.VelocityChange
		);
		minerals.Add(m);
	}

	public void OnDestroy()
	{
		minerals.Clear();
	}

	public void DestroyMineral(Mineral m)
	{
		minerals.Remove(m);
	}
}
