/*
 * Tests that drive the game the way a typed session would, through Program.Command and
 * Engine.Frame. Parallel runs are turned off because Engine, Input and Random are static and
 * shared by every test. Each test starts with Load, whose frames destroy the previous scene and
 * build a fresh one. The tests then assert on the objects they find in Engine.scene by name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test for each thing the game does, with the rules it rests on, through the scenes and
// the typed commands of example/.
public class JobTests
{
	static void Load(string level)
	{
		// The builder is set here because Main never runs under the test runner.
		Engine.builder = Program.Build;
		Application.LoadLevel(level);
		// The first frame destroys the old scene and builds the new one at its end. The second
		// runs Start on the new objects.
		Run("wait 2");
	}

	static void Run(params string[] commands)
	{
		// Words are split on single spaces and the result of Command is ignored, so a mistyped
		// command fails quietly.
		foreach (string command in commands)
			Program.Command(command.Split(' '));
	}

	static void RunUntil(System.Func<bool> done)
	{
		// The 500-frame cap makes a condition that never comes true fail the asserts instead of
		// hanging the test.
		for (int i = 0; i < 500 && !done(); i++)
			Engine.Frame();
	}

	static List<GameObject> All(string name)
	{
		// Names must match exactly; Instantiate appends "(Clone)" to a copy's name.
		return Engine.scene.FindAll(go => go.name == name);
	}

	static T Get<T>(string name) where T : Component
	{
		// Throws when no object has the name, and returns null when the first such object lacks T.
		return All(name)[0].GetComponent<T>();
	}

	// Minerals made at a ship's place are in its hold after the next frame.
	static void Fill(ShipController ship, int count)
	{
		for (int i = 0; i < count; i++)
			MineralController.instance.CreateMineral(ship.transform.position, Vector3.forward);
		// The minerals are made between frames, so this frame's Start and trigger checks include
		// them.
		Engine.Frame();
	}

	/// <summary>
	/// "hold 760 53 10" and "wait 11" both run 11 frames, so the two speeds differ only by the
	/// thrust. Pixel (760, 53) maps to world x 54, z -22.05, where the magenta button stands.
	/// </summary>
	static float SpeedAfter(string thrust)
	{
		Load("level_1");
		Run("click 667 200", thrust);
		return Get<Rigidbody>("ship(Clone)").velocity.magnitude;
	}

	[Fact]
	public void AClickOnTheTitlePlays()
	{
		Load("title");
		// The title scene has only ClickToPlay, so a click anywhere loads level_1.
		Run("click 10 390");
		Assert.Equal("level_1", Engine.level);
	}

	[Fact]
	public void AClickOrABeginningTouchOnABaseLaunchesOneShipTurnedAndKicked()
	{
		Load("level_1");
		// A Stationary touch does not launch. A touch that Begins does, and a later click on the
		// same base adds no second ship.
		Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(667, 200) } };
		Engine.Frame();
		Assert.Empty(All("ship(Clone)"));
		Run("touch 667 200 1", "click 667 200");
		ShipController ship = Get<ShipController>("ship(Clone)");
		Assert.Single(All("ship(Clone)"));
		Assert.Same(ship, Get<ButtonAccelerate>("magenta_button").ship);
		Vector3 v = ship.rigidbody.velocity;
		// The magenta launch direction (-40, 0, -10) gives atan2(-40, -10) = -104.04 degrees.
		Assert.InRange(Mathf.Atan2(v.x, v.z) * 180 / Mathf.PI, -106, -102);
		Assert.InRange(v.magnitude, 18, 20);
	}

	[Fact]
	public void TheButtonShowsWithAShipAndThrustsWhileHeld()
	{
		Assert.InRange(SpeedAfter("hold 760 53 10") - SpeedAfter("wait 11"), 3.5f, 4.5f);
		ShipController ship = Get<ShipController>("ship(Clone)");
		Assert.True(Get<Renderer>("magenta_button").enabled);
		Assert.False(ship.GetComponent<ParticleSystem>().enableEmission);
		Run("touch 760 53 1");
		Assert.True(ship.GetComponent<ParticleSystem>().enableEmission);
		Vector3 v = ship.rigidbody.velocity;
		Assert.InRange(ship.transform.eulerAngles.y - Mathf.Atan2(v.x, v.z) * 180 / Mathf.PI, -1, 1);
		Load("level_1");
		Assert.False(Get<Renderer>("magenta_button").enabled);
	}

	[Fact]
	public void PlanetsPullOnTheFlatPlaneFromStartToOnDestroy()
	{
		Load("level_1");
		// The probe stands at y 5, but the expected pull is worked out from y 0 and velocity.y
		// must stay 0, so the pull acts only in the x-z plane.
		GameObject probe = new GameObject("probe");
		probe.transform.position = new Vector3(0, 5, -20);
		Rigidbody body = probe.AddComponent<Rigidbody>();
		GravityObject gravity = probe.AddComponent<GravityObject>();
		Vector3 expected = new Vector3();
		foreach (GravityField planet in new[] { Get<GravityField>("planet"), Get<GravityField>("magenta_planet"), Get<GravityField>("green_planet") })
		{
			Vector3 d = planet.transform.position - new Vector3(0, 0, -20);
			float distance = d.magnitude * GravityField.distanceFactor;
			expected = expected + d.normalized * (GravityField.G * planet.rigidbody.mass / (distance * distance) * Time.deltaTime);
		}
		Run("wait 1");
		Assert.Contains(gravity, GravityFieldManager.instance.GetGravityObjects());
		Assert.Equal(expected.x, body.velocity.x, 4);
		Assert.Equal(expected.z, body.velocity.z, 4);
		Assert.Equal(0, body.velocity.y);
		Object.Destroy(probe);
		Engine.Frame();
		Assert.DoesNotContain(gravity, GravityFieldManager.instance.GetGravityObjects());
	}

	[Fact]
	public void ACrashScattersTheHoldAndThePlanetsMineralsOutward()
	{
		Load("level_1");
		// Forty held frames drive the ship into the central planet. The 52 minerals are the 2 in
		// the hold plus the planet's 50.
		Run("click 667 200", "hold 760 53 40");
		ShipController ship = Get<ShipController>("ship(Clone)");
		Fill(ship, 2);
		RunUntil(() => All("ship(Clone)").Count == 0);
		// Minerals made during the crash frame join on the next frame, hence this extra frame.
		Engine.Frame();
		Assert.Equal(52, All("mineral(Clone)").Count);
		Vector3 push = new Vector3();
		foreach (GameObject mineral in All("mineral(Clone)"))
			push = push + mineral.GetComponent<Rigidbody>().velocity;
		Vector3 outward = ship.transform.position - Get<Transform>("planet").position;
		Assert.True(push.x * outward.x + push.z * outward.z > 0);
		Assert.False(Get<Renderer>("magenta_button").enabled);
		Run("click 667 200");
		Assert.Single(All("ship(Clone)"));
	}

	[Fact]
	public void MineralsAreDrawnInCollectedAndLeaveTheList()
	{
		Load("level_1");
		Run("click 667 200", "hold 760 53 20");
		ShipController ship = Get<ShipController>("ship(Clone)");
		// The mineral sits 10 units from the ship, inside magnetReach 15. It is pulled toward the
		// ship, then taken in once it is within collectReach 3.
		MineralController.instance.CreateMineral(ship.transform.position + new Vector3(0, 0, 10), Vector3.forward);
		Engine.Frame();
		Mineral mineral = MineralController.instance.minerals[0];
		mineral.transform.position = ship.transform.position + new Vector3(0, 0, 10);
		mineral.rigidbody.velocity = new Vector3();
		Engine.Frame();
		Assert.InRange(-mineral.rigidbody.velocity.z, 3.2f, 3.5f);
		Run("wait 20");
		Assert.Equal(1, ship.GetNumMinerals());
		Assert.Empty(MineralController.instance.minerals);
		Assert.Empty(All("mineral(Clone)"));
		Run("click 133 200");
		ShipController green = All("ship(Clone)")[1].GetComponent<ShipController>();
		green.transform.position = ship.transform.position + new Vector3(2, 0, 0);
		// With the green ship 2 units away, both ships are within reach, yet the one mineral is
		// counted in only one hold.
		Fill(ship, 1);
		Assert.Equal(2, ship.GetNumMinerals() + green.GetNumMinerals());
	}

	[Fact]
	public void AWallSaysByeAndTheBaseCanLaunchAgain()
	{
		Load("level_1");
		// Pixel (40, 53) lands on the green button. Two hundred held frames drive the ship into a
		// wall.
		Run("click 133 200", "hold 40 53 200");
		Assert.Single(All("bye(Clone)"));
		Assert.Empty(All("ship(Clone)"));
		Run("click 133 200");
		Assert.Single(All("ship(Clone)"));
	}

	[Fact]
	public void ShipsThatMeetSpillTheirOwnHoldsOnce()
	{
		Load("level_1");
		Run("click 667 200", "click 133 200");
		List<GameObject> ships = All("ship(Clone)");
		Fill(ships[0].GetComponent<ShipController>(), 2);
		Fill(ships[1].GetComponent<ShipController>(), 1);
		ships[1].transform.position = ships[0].transform.position;
		Engine.Frame();
		Assert.Empty(All("ship(Clone)"));
		// The holds of 2 and 1 spill 3 minerals in all, although both ships receive
		// OnTriggerEnter.
		Assert.Equal(3, All("mineral(Clone)").Count);
		Run("click 667 200", "click 133 200");
		Assert.Equal(2, All("ship(Clone)").Count);
	}

	[Fact]
	public void ABaseTakesInShipsAfterTheirFirstSecondWithAPopupForEach()
	{
		Load("level_1");
		// Thirty frames is 0.6 seconds, too soon for the base to take the ship. By frame 100 an
		// empty hold brings a bringminerals popup.
		Run("click 667 200", "wait 30");
		Assert.Single(All("ship(Clone)"));
		Run("wait 70");
		Assert.Single(All("bringminerals(Clone)"));
		Run("click 667 200", "wait 10");
		Fill(Get<ShipController>("ship(Clone)"), 2);
		Run("wait 100");
		Assert.Single(All("good(Clone)"));
		Assert.Equal(2, Get<Gauge>("magenta_gauge").value);
		Run("click 667 200");
		Fill(Get<ShipController>("ship(Clone)"), 3);
		// Held on the magenta button, the ship with 3 minerals reaches the green base, so the
		// green gauge counts them.
		Run("hold 760 53 200");
		Assert.Single(All("thanks(Clone)"));
		Assert.Empty(All("ship(Clone)"));
		Assert.Equal(3, Get<Gauge>("green_gauge").value);
	}

	[Theory]
	[InlineData("magenta_gauge", "magenta_win")]
	[InlineData("green_gauge", "green_win")]
	[InlineData("gauge", "level_1")]
	public void AFullGaugeLoadsTheWinSceneOfItsName(string name, string scene)
	{
		Load("level_1");
		Gauge gauge = Get<Gauge>("green_gauge");
		// The win scene is named from the gauge's name. A gauge named plain "gauge" leaves
		// Engine.level at level_1.
		gauge.gameObject.name = name;
		gauge.value = 100;
		Engine.Frame();
		Assert.Equal(1.8f, gauge.transform.eulerAngles.y, 3);
		Run("wait 1300");
		Assert.Equal(scene, Engine.level);
	}

	[Fact]
	public void BubblesDriftToTheCentreAndExpire()
	{
		Load("level_1");
		Run("click 667 200");
		RunUntil(() => All("bringminerals(Clone)").Count > 0);
		Transform bubble = All("bringminerals(Clone)")[0].transform;
		Vector3 start = bubble.position;
		Run("wait 90");
		// Each frame keeps 0.999 of x, so after 90 frames x is about 0.914 of its start. A
		// timeToLive of 2 seconds is 100 frames, so 110 frames later the bubble is gone.
		Assert.Equal(start.x * (float)System.Math.Pow(0.999, 90), bubble.position.x, 2);
		Assert.Equal(start.y, bubble.position.y);
		Run("wait 20");
		Assert.Empty(All("bringminerals(Clone)"));
	}

	[Fact]
	public void EdgeObjectsStandInsideTheViewAndFollowTheCamera()
	{
		Load("level_1");
		Camera.main.transform.position = new Vector3(10, 100, 0);
		Engine.Frame();
		// With the camera at x 10, the edges stand 54 from its x: 10 + 54 = 64 and 10 - 54 = -44.
		Assert.Equal(64, Get<Transform>("magenta_button").position.x, 3);
		Assert.Equal(-44, Get<Transform>("green_gauge").position.x, 3);
	}
}
