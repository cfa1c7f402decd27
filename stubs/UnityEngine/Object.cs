// A plain stand-in for the Unity engine, not the engine: the scene objects and components that the
// scripts in src/ call, and no more.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || (Dead(a) && Dead(b));
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !Dead(o);
		}

		/// <summary>
		/// Copies a prefab with its components and their fields; a field that points at one of the
		/// prefab's own components points at the copy's. The copy joins the scene.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject prefab = (GameObject)original;
			GameObject copy = new GameObject(prefab.name + "(Clone)");
			List<Component> parts = prefab.components;
			for (int i = 1; i < parts.Count; i++)
				copy.Add(parts[i].GetType());
			for (int i = 0; i < parts.Count; i++)
				for (Type t = parts[i].GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(parts[i]);
						int own = parts.IndexOf(value as Component);
						f.SetValue(copy.components[i], own < 0 ? value : copy.components[own]);
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// The object goes at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.doomed.Add((GameObject)obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.scene)
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						return c;
			return null;
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool started;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Add(typeof(T));
		}

		internal Component Add(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject.name; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class SerializeField : Attribute
	{
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation.eulerAngles = value; }
		}
	}

	public enum ForceMode
	{
		Force,
		Acceleration,
		VelocityChange
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		// The velocity change that the forces added since the last physics step make.
		internal Vector3 change;

		public Vector3 position { get { return transform.position; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force)
				force = force / mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				force = force * Time.deltaTime;
			change = change + force;
		}

		/// <summary>
		/// The force is turned by the body's yaw.
		/// </summary>
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float yaw = transform.eulerAngles.y * Mathf.PI / 180;
			float sin = (float)Math.Sin(yaw), cos = (float)Math.Cos(yaw);
			AddForce(new Vector3(force.x * cos + force.z * sin, force.y, force.z * cos - force.x * sin), mode);
		}
	}

	/// <summary>
	/// A sphere.
	/// </summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		// No sound here: a clip is played nowhere.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	/// <summary>
	/// An orthographic camera looking straight down; screen x runs along world x, screen y along z.
	/// </summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;
		public int pixelWidth = 800;
		public int pixelHeight = 400;

		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }

		public Ray ScreenPointToRay(Vector3 point)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(
				c.x + (point.x * 2 / pixelWidth - 1) * orthographicSize * aspect,
				c.y,
				c.z + (point.y * 2 / pixelHeight - 1) * orthographicSize), new Vector3(0, -1, 0));
		}
	}
}
