/*
 * Fields register with GravityFieldManager on Start and unregister on OnDestroy. Every field
 * applies its pull to the same shared object list each step, so pulls from several fields add up
 * on each object. A ship entering a field calls Explode, which spawns minerals through
 * MineralController.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pulls every registered GravityObject toward this object on the XZ plane each physics step. When
/// a ship hits it, it scatters minerals.
/// </summary>
public class GravityField : MonoBehaviour
{
    public static float G = 0.001f;
    public static float distanceFactor = 0.0001f;

	[SerializeField] private int numMineralsAtCollision;
	
    public void Start()
    {
        GravityFieldManager.instance.AddGravityField(this);	
    }

    public void FixedUpdate()
    {
        List<GravityObject> objects = GravityFieldManager.instance.GetGravityObjects();

        foreach (GravityObject obj in objects)
        {
            Vector3 direction = new Vector3(transform.position.x - obj.transform.position.x, 0, transform.position.z - obj.transform.position.z);
            Vector3 unitDirection = direction.normalized;
            // distanceFactor shrinks the distance before squaring; for example, masses 1 and 1 at
            // distance 10 give 0.001 / (0.001)^2 = 1000.
            float distance = direction.magnitude * distanceFactor;

            Vector3 F = unitDirection * (
                G * (rigidbody.mass * obj.rigidbody.mass)
                / (distance * distance)
            );
            
            // The force is not scaled by the step length, so it acts in full on every physics
            // step.
            obj.rigidbody.AddForce(F);
        }
    }

    public void OnDestroy() {
        GravityFieldManager.instance.RemoveGravityField(this);
    }

	public void Explode(Vector3 position, Vector3 direction, int numMinerals)
	{
		// The ship's carried minerals plus this field's fixed number are spawned.
		int total = numMinerals + numMineralsAtCollision;
		Vector3 dir = position - transform.position;
		// The heading away from the field center, weighted by 1.2, is added to the ship's heading.
		// Each mineral gets this same base direction, and CreateMineral adds the random spread.
		Vector3 finalDir =
			dir.normalized * 1.2f +
			direction.normalized;
		for(int i = 0; i < total; i++)
		{
			MineralController.instance.CreateMineral(
				position,
				finalDir
			);
		}
	}
}
