// A plain stand-in for the Unity engine, not the engine: input, physics, scene loading and the
// frame loop that the scripts in src/ rely on, and the handle a host drives them by.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What a host needs: the scene, the scene builder it hands in, and one frame at a time.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		public static Action<string> builder;
		public static string level;
		internal static string nextLevel;
		internal static List<GameObject> doomed = new List<GameObject>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// A prefab: an object that is not in the scene, for Instantiate to copy.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			scene.Remove(go);
			return go;
		}

		/// <summary>
		/// Start, FixedUpdate, the physics step, Update, then the deferred Destroys and LoadLevel.
		/// Objects instantiated during the frame take part from the next one.
		/// </summary>
		public static void Frame()
		{
			List<GameObject> objects = new List<GameObject>(scene);
			foreach (GameObject go in objects)
				if (!go.started)
				{
					go.started = true;
					Send(go, "Start");
				}
			foreach (GameObject go in objects)
				Send(go, "FixedUpdate");

			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects)
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null)
				{
					body.velocity = body.velocity + body.change;
					body.change = new Vector3();
					go.transform.position = go.transform.position + body.velocity * Time.deltaTime;
				}
				Collider collider = go.GetComponent<Collider>();
				if (collider != null)
					colliders.Add(collider);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.rigidbody || b.rigidbody) && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
					{
						now.Add((a, b));
						if (!touching.Contains((a, b)))
						{
							Send(a.gameObject, "OnTriggerEnter", b);
							Send(b.gameObject, "OnTriggerEnter", a);
						}
					}
				}
			touching = now;

			foreach (GameObject go in objects)
				Send(go, "Update");
			DestroyDoomed();
			if (nextLevel != null)
			{
				doomed.AddRange(scene);
				DestroyDoomed();
				level = nextLevel;
				nextLevel = null;
				builder(level);
			}
			Input.wasHeld = Input.mouseHeld;
		}

		static void DestroyDoomed()
		{
			for (int i = 0; i < doomed.Count; i++)
				if (!doomed[i].destroyed)
				{
					Send(doomed[i], "OnDestroy");
					doomed[i].destroyed = true;
					foreach (Component c in doomed[i].components)
						c.destroyed = true;
					scene.Remove(doomed[i]);
				}
			doomed.Clear();
		}

		// Messages are found by name, public or not.
		static void Send(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components)
			{
				MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
					m.Invoke(c, args);
			}
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			Engine.nextLevel = name;
		}
	}

	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// The host sets the touches, the mouse position and whether the left button is held.
	/// </summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		internal static bool wasHeld;

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetMouseButton(button) && !wasHeld;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest sphere collider that the ray meets within distance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 d = ray.direction.normalized;
			foreach (GameObject go in Engine.scene)
			{
				Collider c = go.GetComponent<Collider>();
				if (c == null)
					continue;
				Vector3 o = c.transform.position - ray.origin;
				float along = o.x * d.x + o.y * d.y + o.z * d.z;
				float inside = c.radius * c.radius - (o.sqrMagnitude - along * along);
				if (inside < 0)
					continue;
				float at = along - Mathf.Sqrt(inside);
				if (at >= 0 && at <= distance)
				{
					distance = at;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}
}
