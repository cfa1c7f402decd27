/*
 * Joins the shared gravity object list on Start and leaves it on OnDestroy, so every field pulls
 * it meanwhile.
 */
using UnityEngine;

public class GravityObject : MonoBehaviour
{
    public void Start()
    {
        GravityFieldManager.instance.AddGravityObject(this);	
    }

    public void OnDestroy() {
        GravityFieldManager.instance.RemoveGravityObject(this);
    }
}
