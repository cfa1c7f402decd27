/*
 * Launches one ship at a time when its own collider is tapped or clicked, and hands that ship to
 * the accelerate button. Fire does nothing while curShip is set; the ship calls ShipDestroyed when
 * it dies, which clears curShip and the button. Ships entering its trigger after their first
 * second add their minerals to the gauge. Each such ship gets a text bubble chosen by owner and
 * cargo, and is then destroyed.
 */
using UnityEngine;

public class Base : MonoBehaviour
{
	[SerializeField] private GameObject shipPrefab;

    [SerializeField] private GameObject thanksPrefab;
    [SerializeField] private GameObject goodPrefab;

    [SerializeField] private GameObject bringmineralsPrefab;

	[SerializeField] private ButtonAccelerate button;

	[SerializeField] private Vector3 launchDirection;

	[SerializeField] private Gauge gauge;

	private ShipController curShip;

	private int collectedMinerals;

	public void Start()
	{
		// The launch direction is flattened onto the XZ plane and normalized, so only its heading
		// counts; for example, (3,5,4) becomes (0.6,0,0.8).
		launchDirection = (new Vector3(launchDirection.x, 0, launchDirection.z)).normalized;
	}

	public void Update()
	{
		foreach(Touch t in Input.touches)
		{
			// Only a touch's first frame fires, so a held finger does not relaunch after
			// ShipDestroyed.
			if(t.phase == TouchPhase.Began)
			{
				Ray touchRay = Camera.main.ScreenPointToRay(t.position);
				RaycastHit touchCast = new RaycastHit();
				if(Physics.Raycast(touchRay, out touchCast, 1100) && touchCast.collider == collider)
				{
					Fire();
				}
			}
		}

		if(Input.GetMouseButtonDown(0))
		{
			Ray touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit touchCast = new RaycastHit();
			if(Physics.Raycast(touchRay, out touchCast, 1100) && touchCast.collider == collider)
			{
                Fire();
			}
		}
	}

	private void Fire()
	{
		if(curShip != null) return;

		Quaternion rot = Quaternion.identity;
	    // Atan2(x, z) gives the yaw measured from +z toward +x; for example, direction (1,0,0)
	    // gives 90 degrees.
	    rot.eulerAngles = new Vector3(0, Mathf.Atan2(launchDirection.x, launchDirection.z) * 180/ Mathf.PI, 0);

        GameObject go = GameObject.Instantiate(
            shipPrefab,
            transform.position,
            rot
        ) as GameObject;

        curShip = go.GetComponent<ShipController>();
        curShip.SetOwner(this);
		button.ship = curShip;
	}

	public void ShipDestroyed()
	{
		curShip = null;
		button.ship = null;
	}

    void OnDrawGizmos()
    {
        Vector3 lineEnd = transform.position + launchDirection.normalized * 100;
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, lineEnd);
    }

    public void OnTriggerEnter(Collider other) {
        ShipController ship = other.gameObject.GetComponent<ShipController>();

        // A new ship spawns at this base's position, inside its trigger, so aliveTime > 1 keeps it
        // from being collected at launch.
        if ((null != ship) && ship.aliveTime > 1) {
            // Ships from any base add their minerals here, and the gauge target is this base's
            // running total.
            collectedMinerals += ship.GetNumMinerals();
			gauge.value = collectedMinerals;
            if (ship.GetOwner() == this)
            {
				if(ship.GetNumMinerals() == 0)
					Instantiate(bringmineralsPrefab, new Vector3(transform.position.x, 1, transform.position.z), transform.rotation);
				else
					Instantiate(goodPrefab, new Vector3(transform.position.x, 1, transform.position.z), transform.rotation);
            }
            else
            {
                Instantiate(thanksPrefab, new Vector3(transform.position.x, 1, transform.position.z), ship.transform.rotation);
            }
            // Destroying the ship runs its OnDestroy, which calls ShipDestroyed on the owner so
            // that base can fire again.
            Destroy(ship.gameObject);
        }
    }
}
