/*
 * Each frame, moves this object's x to a vertical edge of the orthographic camera view, inset by
 * distFromEdge, leaving y and z unchanged.
 */
using UnityEngine;

public class AlignToEdge : MonoBehaviour
{
	public enum Edge
	{
		Left = 1,
		Right = -1
	}

    [SerializeField] private float distFromEdge;
    [SerializeField] private Edge edge = Edge.Left;
    
    public void Update()
    {
        // Left (+1) gives camera x plus half the view width minus dist, which is the +x side;
        // Right (-1) mirrors this.
        transform.position = new Vector3(
            Camera.main.orthographicSize * Camera.main.aspect * (int)edge - distFromEdge * (int)edge + Camera.main.transform.position.x, // x
            transform.position.y,
            transform.position.z // z
        );
    }
}
