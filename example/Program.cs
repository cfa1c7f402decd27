// The engine's part and no more: builds the scenes in code, runs the frames, turns typed commands
// into mouse and touch input, and prints the scene as text.
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public const int Width = 800, Height = 400;

	public static void Main()
	{
		// Set the builder first: LoadLevel only records the name, and Frame calls builder with it
		// at the end of the frame, after every old object has been destroyed.
		Engine.builder = Build;
		Application.LoadLevel("title");
		// This first frame runs on an empty scene and builds the title at its end, so the new
		// objects get Start on the next frame.
		Engine.Frame();
		Console.WriteLine("screen " + Width + " x " + Height + " pixels");
		Print();
		string line;
		// ReadLine returns null at the end of input, which ends the loop. The scene is printed
		// only after a command that ran.
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0 && Command(words))
				Print();
		}
	}

	public static bool Command(string[] words)
	{
		// need is how many whole numbers each command takes: wait takes a count; click takes x and
		// y; hold and touch take x, y and a frame count. A need of 0 marks an unknown word.
		int need = words[0] == "wait" ? 1 : words[0] == "click" ? 2 : words[0] == "hold" || words[0] == "touch" ? 3 : 0;
		if (need == 0)
		{
			Console.WriteLine("unknown command: " + words[0]);
			return false;
		}
		// Unused slots stay 0. A missing or unreadable number rejects the whole command before any
		// input or frame changes.
		int[] n = new int[3];
		for (int i = 0; i < need; i++)
			if (i + 1 >= words.Length || !int.TryParse(words[i + 1], out n[i]))
			{
				Console.WriteLine(words[0] + ": a whole number is missing");
				return false;
			}
		Input.mousePosition = new Vector3(n[0], n[1], 0);
		if (words[0] == "wait")
			Frames(n[0]);
		else if (words[0] == "touch")
		{
			// For "touch 667 200 3" the frames report Began, then Stationary, then Stationary, all
			// at one point. The touches are then cleared. A count of 0 or less runs no frame.
			for (int i = 0; i < n[2]; i++)
			{
				Input.touches = new[] { new Touch { phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary, position = new Vector2(n[0], n[1]) } };
				Engine.Frame();
			}
			Input.touches = new Touch[0];
		}
		else
		{
			// A click is pressed for one frame; either way the button is then released for one.
			Input.mouseHeld = true;
			// GetMouseButtonDown is true only on the first held frame, because Frame copies
			// mouseHeld into wasHeld at its end. So "hold x y 10" runs 11 frames in all, and a
			// click runs 2.
			Frames(words[0] == "click" ? 1 : n[2]);
			Input.mouseHeld = false;
			Frames(1);
		}
		return true;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	static void Print()
	{
		Console.WriteLine("scene " + Engine.level);
		foreach (GameObject go in Engine.scene)
		{
			Renderer r = go.GetComponent<Renderer>();
			Vector3 p = go.transform.position;
			// x and z are printed, not y, because the camera looks straight down. Yaw is in
			// degrees. "hidden" marks an object whose Renderer is turned off.
			Console.WriteLine("  {0} {1:0.0} {2:0.0} {3:0}{4}", go.name, p.x, p.z, go.transform.eulerAngles.y, r != null && !r.enabled ? " hidden" : "");
		}
	}

	/// <summary>
	/// Builds a scene as the engine's loader would, [SerializeField] fields set by name.
	/// </summary>
	public static void Build(string level)
	{
		// Any level other than level_1, such as the title or a win scene, is one object named
		// after the level carrying ClickToPlay.
		if (level != "level_1")
		{
			new GameObject(level).AddComponent<ClickToPlay>();
			return;
		}
		Camera camera = new GameObject("camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 100, 0);
		camera.orthographicSize = 30;
		// The view spans z from -30 to 30 and, with aspect 800/400 = 2, x from -60 to 60. Pixel x
		// 667 maps to (667*2/800 - 1)*30*2 = 40.05, inside the magenta base at x 40 with radius 4.
		camera.pixelWidth = Width;
		camera.pixelHeight = Height;

		// The mineral and the ship are prefabs kept out of the scene, so only their Instantiate
		// copies take part in frames.
		GameObject mineral = Body(Engine.Prefab("mineral"), 0.1f, 0.5f);
		Set(mineral.AddComponent<Mineral>(), "explodePower", 12f);
		mineral.AddComponent<GravityObject>();
		Set(new GameObject("minerals").AddComponent<MineralController>(), "mineralPrefab", mineral);

		GameObject ship = Body(Engine.Prefab("ship"), 1f, 0.5f);
		ship.AddComponent<GravityObject>();
		ship.AddComponent<AudioSource>().clip = new AudioClip();
		Set(ship.AddComponent<ShipController>(), "power", 10f, "magnetReach", 15f, "collectReach", 3f, "magnetPower", 10f,
			"byePrefab", Bubble("bye"), "engineParticles", ship.AddComponent<ParticleSystem>(), "trailParticles", ship.AddComponent<ParticleSystem>());
		// Base reads this order: thanks, then good, then bringminerals.
		GameObject[] bubbles = { Bubble("thanks"), Bubble("good"), Bubble("bringminerals") };

		Planet("planet", 22, 8, 0.01f, 3, 50);
		Planet("magenta_planet", 52, 0, 0.06f, 3, 0);
		Planet("green_planet", -52, 0, 0.06f, 3, 0);
		// The four walls have radius 1000 and stand 1060 and 1030 from the centre. Their near
		// surfaces lie at x ±60 and z ±30, the edges of the camera's view.
		for (int side = -1; side <= 1; side += 2)
		{
			Thing("wall", side * 1060, 0, 1000);
			Thing("wall", 0, side * 1030, 1000);
		}
		Base("magenta", 40, new Vector3(-40, 0, -10), AlignToEdge.Edge.Left, ship, bubbles);
		Base("green", -40, new Vector3(40, 0, 10), AlignToEdge.Edge.Right, ship, bubbles);
	}

	static void Base(string color, float x, Vector3 launch, AlignToEdge.Edge edge, GameObject ship, GameObject[] bubbles)
	{
		// The button gets a radius-3 collider so that Physics.Raycast can find it, and a Renderer
		// so that it can be hidden. The gauge, with radius 0, gets no collider.
		GameObject button = Thing(color + "_button", 0, -22, 3);
		button.AddComponent<Renderer>();
		Set(button.AddComponent<AlignToEdge>(), "distFromEdge", 6f, "edge", edge);
		GameObject gauge = Thing(color + "_gauge", 0, 22, 0);
		Set(gauge.AddComponent<AlignToEdge>(), "distFromEdge", 6f, "edge", edge);
		Set(Thing(color + "_base", x, 0, 4f).AddComponent<Base>(), "shipPrefab", ship, "thanksPrefab", bubbles[0], "goodPrefab", bubbles[1],
			"bringmineralsPrefab", bubbles[2], "button", button.AddComponent<ButtonAccelerate>(), "launchDirection", launch,
			"gauge", gauge.AddComponent<Gauge>());
	}

	static void Planet(string name, float x, float z, float mass, float radius, int minerals)
	{
		// Radius 0 keeps Thing from adding a collider, so the planet's only collider is the one
		// that Body adds.
		GameObject planet = Body(Thing(name, x, z, 0), mass, radius);
		Set(planet.AddComponent<GravityField>(), "numMineralsAtCollision", minerals);
	}

	static GameObject Bubble(string name)
	{
		GameObject bubble = Engine.Prefab(name);
		Set(bubble.AddComponent<TextBubble>(), "timeToLive", 2f);
		return bubble;
	}

	static GameObject Thing(string name, float x, float z, float radius)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, z);
		if (radius > 0)
			go.AddComponent<Collider>().radius = radius;
		return go;
	}

	static GameObject Body(GameObject go, float mass, float radius)
	{
		go.AddComponent<Rigidbody>().mass = mass;
		go.AddComponent<Collider>().radius = radius;
		return go;
	}

	static void Set(Component c, params object[] fields)
	{
		// Arguments alternate name then value. An unknown name makes GetField return null and
		// SetValue throw. A value that doesn't fit the field's type, such as an int for a float
		// field, makes SetValue throw. An odd count runs past the end of the array.
		for (int i = 0; i < fields.Length; i += 2)
			c.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
	}
}
