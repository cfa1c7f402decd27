/*
 * A launched ship gets a single forward push on Start, then the button's Accelerate or Decelerate
 * pushes it each step. FixedUpdate collects nearby minerals, pulls in those within magnet range,
 * and turns the ship to face its velocity. Trigger contacts can end it: a gravity field scatters
 * minerals, the object named "wall" shows a bubble, and another ship destroys both. OnDestroy
 * plays its clip and notifies the owner base so it can launch again.
 */
using UnityEngine;

public class ShipController : MonoBehaviour
{
    public float power;
    [SerializeField] private float magnetReach;
    [SerializeField] private float collectReach;
    [SerializeField] private float magnetPower;

    [SerializeField] private GameObject byePrefab;

    [SerializeField] private ParticleSystem engineParticles;
    [SerializeField] private ParticleSystem trailParticles;

    private Base owner;
    private int numMinerals;

    public float aliveTime;
	
	public void Start()
	{
        aliveTime = 0;
        // Acceleration mode ignores mass, giving a one-off push of power times 100.
        rigidbody.AddRelativeForce(Vector3.forward * power * 100, ForceMode.Acceleration);
	}

	public void OnDestroy()
	{
        // PlayClipAtPoint plays through a temporary source, so the sound outlives this ship.
        AudioSource.PlayClipAtPoint(audio.clip, transform.position);
        if (owner != null)
        {
            owner.ShipDestroyed();
            owner = null;
        }
	}

    public void Update()
    {
        // Base reads aliveTime and accepts the ship only after one second.
        aliveTime += Time.deltaTime;
    }
	
	public void FixedUpdate()
	{
        // Destroy is deferred to the end of the frame, so a collected mineral leaves the list at
        // once, and the loop runs over a copy.
        foreach (Mineral m in MineralController.instance.minerals.ToArray())
        {
            Vector3 direction = transform.position - m.transform.position;
            float dist2 = direction.sqrMagnitude;

            // Squared distances are compared so the square root is only needed for minerals in
            // magnet range.
            if (dist2 < (collectReach * collectReach))
            {
                MineralController.instance.DestroyMineral(m);
                Destroy(m.gameObject);
                numMinerals++;
            }
            else if (dist2 < (magnetReach * magnetReach))
            {
                float dist = Mathf.Sqrt(dist2);

                // The direction points from the mineral to the ship, and the pull falls linearly
                // to zero at magnetReach. For example, with a reach of 10, a distance of 4 and a
                // power of 2, the change is 1.2 per step.
                m.rigidbody.AddForce(direction.normalized * (magnetReach - dist) / magnetReach * magnetPower, ForceMode.VelocityChange);
            }
        }

        // The yaw comes from the velocity's x and z, measured from +z, so the ship faces where it
        // moves.
        transform.eulerAngles = new Vector3(0, Mathf.Atan2(rigidbody.velocity.x, rigidbody.velocity.z) * 180 / Mathf.PI, 0);
	}

    public void OnTriggerEnter(Collider other) {
        GravityField gf = other.gameObject.GetComponent<GravityField>();
        ShipController otherShip = other.gameObject.GetComponent<ShipController>();
        if (gf != null)
        {
            // The field spawns this ship's minerals plus its own, at the ship's position and
            // heading.
            gf.Explode(rigidbody.position, rigidbody.velocity, numMinerals);
            Destroy(this.gameObject);
        }
        else
        {
            if (other.gameObject.name == "wall")
            {
                Instantiate(byePrefab, new Vector3(transform.position.x, 1, transform.position.z), transform.rotation);
                Destroy(this.gameObject);
            }
            else if (otherShip != null)
            {
                // Only this ship's cargo is scattered here, along its own heading.
                for (int i = 0; i < numMinerals; i++)
                    MineralController.instance.CreateMineral(transform.position, rigidbody.velocity.normalized);
                Destroy(this.gameObject);
                Destroy(otherShip.gameObject);
            }

        }
    }

	public void SetOwner(Base b)
	{
		owner = b;
	}

	public Base GetOwner()
	{
		return owner;
	}

	public int GetNumMinerals()
	{
		return numMinerals;
	}

    /// <summary>
    /// The force is added each physics step while the button is held, along the ship's current
    /// facing.
    /// </summary>
    public void Accelerate()
    {
        rigidbody.AddRelativeForce(Vector3.forward * power);

        engineParticles.enableEmission = true;
        trailParticles.enableEmission = true;
    }

    /// <summary>
    /// When released, the ship is pushed backward along its facing, and the particle emission
    /// stops.
    /// </summary>
    public void Decelerate()
    {
        rigidbody.AddRelativeForce(-Vector3.forward * power);

        engineParticles.enableEmission = false;
        trailParticles.enableEmission = false;
    }
}
