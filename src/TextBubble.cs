/*
 * Each physics step, scales the bubble's x and z toward the world origin by speedFactor, and
 * destroys it once timeToLive has run out.
 */
using UnityEngine;

public class TextBubble : MonoBehaviour
{
    [SerializeField] private float timeToLive;

    [SerializeField] private float speedFactor = 0.999f;

    public void FixedUpdate()
    {
        // With a factor of 0.999, x = 10 becomes 9.99 in one step.
        transform.position = new Vector3(
            transform.position.x * speedFactor,
            transform.position.y,
            transform.position.z * speedFactor
        );
        // Inside FixedUpdate, deltaTime is the fixed step length.
        timeToLive -= Time.deltaTime;
        if (timeToLive <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
