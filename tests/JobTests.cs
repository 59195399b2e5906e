/*
 * Tests the game's scripts by building the objects each test needs, calling their engine callbacks
 * directly and asserting positions, flags, sprites and printed output. The constructor resets the
 * engine's static state, because xUnit makes a new instance for each test while statics persist.
 * It also redirects the console, so sounds and GUI text written there can be checked. Press and
 * Release run one Update with a key going down or up, and Time.deltaTime is 0.25 throughout.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	playerscript player;
	/// <summary>
	/// Collects everything written to the console; tests search it for "plays" lines naming clips
	/// and for bracketed GUI text.
	/// </summary>
	StringWriter screen = new StringWriter();

	public JobTests ()
	{
		// Loading a level clears the static scene list, so objects from earlier tests can't be
		// found by name.
		Application.LoadLevel("test");
		Console.SetOut(screen);
		// Press and Release empty pressed and released after use, so only held needs clearing
		// here.
		Input.held.Clear();
		Time.deltaTime = 0.25f;
		GUI.clicked = null;
		playerscript.sunbeamCounter = 0;
		player = Make<playerscript>("player");
		player.gameObject.AddComponent<Rigidbody2D>();
		// Each Sprite or AudioClip field gets its own object named after the field, so Assert.Same
		// can tell sprites apart and clip names such as splash appear in the output.
		foreach (var field in typeof(playerscript).GetFields())
		{
			if (field.FieldType == typeof(Sprite))
				field.SetValue(player, new Sprite { name = field.Name });
			else if (field.FieldType == typeof(AudioClip))
				field.SetValue(player, new AudioClip { name = field.Name });
		}
	}

	/// <summary>
	/// Every object made here gets a SpriteRenderer, which Sprite() and scripts that swap sprites
	/// rely on. Make&lt;Transform&gt; serves only to place a GameObject: the Transform it returns
	/// is a second one, and callers take just its gameObject.
	/// </summary>
	static T Make<T> (string name, string tag = null, float x = 0) where T : Component, new()
	{
		var gameObject = new GameObject(name) { tag = tag };
		gameObject.transform.position = new Vector2(x, 0);
		gameObject.AddComponent<SpriteRenderer>();
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// The key stays held after this Update until Release, while its pressed flag lasts only one
	/// Update.
	/// </summary>
	void Press (KeyCode key)
	{
		Input.held.Add(key);
		Input.pressed.Add(key);
		player.Update();
		Input.pressed.Clear();
	}

	void Release (KeyCode key)
	{
		Input.held.Remove(key);
		Input.released.Add(key);
		player.Update();
		Input.released.Clear();
	}

	Sprite Sprite () => player.GetComponent<SpriteRenderer>().sprite;

	/// <summary>
	/// Builds a collision with one contact whose normal is (0, normalY): 1 points up, as from
	/// ground below, and 0 points sideways.
	/// </summary>
	static Collision2D Contact (GameObject other, float normalY) => new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { normal = new Vector2(0, normalY) } } };

	[Fact]
	public void WalksTurnsAndStopsWhileHiding ()
	{
		// With deltaTime 0.25, two Updates with RightArrow held must give x 5, which is 2.5 per
		// Update, and a facing scale of -1. One Update with LeftArrow brings x back to 2.5 and
		// sets the scale to 1.
		Input.held.Add(KeyCode.RightArrow);
		player.Update();
		player.Update();
		Assert.Equal((5f, -1f), (player.transform.position.x, player.transform.localScale.x));
		Input.held.Clear();
		Input.held.Add(KeyCode.LeftArrow);
		player.Update();
		Assert.Equal((2.5f, 1f), (player.transform.position.x, player.transform.localScale.x));
		Input.held.Clear();
		// E and S stay held after Press, so the player hides with the umbrella open, and LeftArrow
		// no longer moves it.
		Press(KeyCode.E);
		Press(KeyCode.S);
		Input.held.Add(KeyCode.LeftArrow);
		player.Update();
		Assert.Equal(2.5f, player.transform.position.x);
	}

	[Fact]
	public void JumpsOnlyWhenGrounded ()
	{
		var body = player.GetComponent<Rigidbody2D>();
		// UpArrow alone gives no jump; after a contact from below, the same held key makes Update
		// set vertical velocity to 20.
		Input.held.Add(KeyCode.UpArrow);
		player.Update();
		Assert.Equal(0, body.velocity.y);
		player.OnCollisionStay2D(Contact(new GameObject("ground"), 1));
		player.Update();
		Assert.Equal(20, body.velocity.y);
	}

	[Fact]
	public void FloatsOnWaterIgnoringActionsAndJump ()
	{
		var water = Make<Collider2D>("water", "Water");
		// The umbrella is opened before entering the water. On water, a held UpArrow with ground
		// contact gives no jump, and pressing E leaves the umbrella open. Leaving the water
		// restores the open neutral sprite.
		Press(KeyCode.E);
		player.OnTriggerEnter2D(water);
		Assert.Same(player.onWaterSprite, Sprite());
		Input.held.Add(KeyCode.UpArrow);
		player.OnCollisionStay2D(Contact(new GameObject("ground"), 1));
		Press(KeyCode.E);
		Assert.True(player.umbrellaOpen);
		Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.y);
		player.OnTriggerExit2D(water);
		Assert.Same(player.openNeutralSprite, Sprite());
		Assert.False(player.onWater);
	}

	[Fact]
	public void WaterRespawnsAtTheNearestPointOrStaysWithoutPoints ()
	{
		var water = Make<Collider2D>("water", "Water");
		// With no respawn points the player stays at 19. With points at 0, 10 and 20, from x 19
		// the nearest is 20, 1 away. From x 4 it is 0, 4 away against 6 for 10.
		player.respawnPoints = new GameObject[0];
		player.transform.position = new Vector2(19, 0);
		player.OnTriggerEnter2D(water);
		Assert.Equal(19, player.transform.position.x);
		player.respawnPoints = new[] { 0, 10, 20 }.Select(x => Make<Transform>("respawn", null, x).gameObject).ToArray();
		player.OnTriggerEnter2D(water);
		Assert.Equal(20, player.transform.position.x);
		player.transform.position = new Vector2(4, 0);
		player.OnTriggerEnter2D(water);
		Assert.Equal(0, player.transform.position.x);
		Assert.Contains("plays splash", screen.ToString());
	}

	[Fact]
	public void UmbrellaTogglesAndSwapsPokeAndShield ()
	{
		// Holding A while toggling E switches between a closed forward poke and an open forward
		// shield. Once A is released, closing gives the closed neutral sprite.
		Press(KeyCode.E);
		Assert.True(player.umbrellaOpen);
		Assert.Same(player.openNeutralSprite, Sprite());
		Press(KeyCode.A);
		Press(KeyCode.E);
		Assert.Equal((false, true, false), (player.umbrellaOpen, player.isPoking, player.isShielding));
		Assert.Same(player.closedForwardSprite, Sprite());
		Press(KeyCode.E);
		Assert.Equal((true, false, true), (player.umbrellaOpen, player.isPoking, player.isShielding));
		Assert.Same(player.openForwardSprite, Sprite());
		Release(KeyCode.A);
		Press(KeyCode.E);
		Assert.False(player.umbrellaOpen);
		Assert.Same(player.closedNeutralSprite, Sprite());
		Assert.Contains("plays umbOpened", screen.ToString());
		Assert.Contains("plays umbClosed", screen.ToString());
	}

	[Fact]
	public void GlidesAndRidesUpdrafts ()
	{
		var body = player.GetComponent<Rigidbody2D>();
		var updraft = Make<Collider2D>("updraft", "Updraft");
		// The asserted pairs are gravity and drag: closed 8 and 0, open 2 and 5, open inside an
		// updraft -2 and 2, and back to 2 and 5 once the updraft is left.
		player.Update();
		Assert.Equal((8f, 0f), (body.gravityScale, body.drag));
		Press(KeyCode.E);
		player.Update();
		Assert.Equal((2f, 5f), (body.gravityScale, body.drag));
		player.OnTriggerEnter2D(updraft);
		player.Update();
		Assert.Equal((-2f, 2f), (body.gravityScale, body.drag));
		player.OnTriggerExit2D(updraft);
		player.Update();
		Assert.Equal((2f, 5f), (body.gravityScale, body.drag));
	}

	[Fact]
	public void PokesShieldsAndHides ()
	{
		// With the umbrella closed, W pokes up and D pokes forward with scale -1. With it open, A
		// shields with scale 1, W hides showing the open up sprite, and S shows the hide sprite.
		// Hiding ends when S is released.
		Press(KeyCode.W);
		Assert.True(player.isPoking);
		Assert.Same(player.closedUpSprite, Sprite());
		Release(KeyCode.W);
		Press(KeyCode.D);
		Assert.True(player.isPoking);
		Assert.Same(player.closedForwardSprite, Sprite());
		Assert.Equal(-1, player.transform.localScale.x);
		Release(KeyCode.D);
		Assert.False(player.isPoking);
		Assert.Same(player.closedNeutralSprite, Sprite());
		Press(KeyCode.E);
		Press(KeyCode.A);
		Assert.True(player.isShielding);
		Assert.Same(player.openForwardSprite, Sprite());
		Assert.Equal(1, player.transform.localScale.x);
		Release(KeyCode.A);
		Assert.False(player.isShielding);
		Press(KeyCode.W);
		Assert.True(player.isHiding);
		Assert.Same(player.openUpSprite, Sprite());
		Release(KeyCode.W);
		Press(KeyCode.S);
		Assert.Same(player.hideSprite, Sprite());
		Release(KeyCode.S);
		Assert.False(player.isHiding);
		Assert.Same(player.openNeutralSprite, Sprite());
	}

	[Fact]
	public void CollectsSunbeamsAndServesTheGameMenu ()
	{
		// The collected sunbeam is gone from the scene, so Find returns null. GUI.clicked makes
		// GUI.Button return true for the button with that text: Restart zeroes the count and loads
		// Introlevel, and Quit requests a quit.
		player.OnTriggerEnter2D(Make<Collider2D>("sunbeam", "Sunbeam"));
		player.OnGUI();
		Assert.Null(GameObject.Find("sunbeam"));
		Assert.Equal(1, playerscript.sunbeamCounter);
		Assert.Contains("plays collectSound", screen.ToString());
		Assert.Contains("[Game Menu]", screen.ToString());
		Assert.Contains("[You've found: 1/5 Sunbeams!]", screen.ToString());
		GUI.clicked = "Restart";
		player.OnGUI();
		Assert.Equal((0, "Introlevel"), (playerscript.sunbeamCounter, Application.loadedLevelName));
		GUI.clicked = "Quit";
		player.OnGUI();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void BlockageOpensOnlyWithAllSunbeams ()
	{
		// With four sunbeams the blockage stays in the scene; at five it is removed.
		var blockage = Contact(new GameObject("blockage"), 0);
		playerscript.sunbeamCounter = 4;
		player.OnCollisionEnter2D(blockage);
		Assert.NotNull(GameObject.Find("blockage"));
		playerscript.sunbeamCounter = 5;
		player.OnCollisionEnter2D(blockage);
		Assert.Null(GameObject.Find("blockage"));
	}

	[Fact]
	public void GroundsOnContactsFromBelowAndRidesPlatforms ()
	{
		// A side contact with normal y 0 does not ground the player. A contact from below with the
		// object named moving platform at x 2 grounds it and leaves it at x 3.
		player.OnCollisionStay2D(Contact(new GameObject("wall"), 0));
		Assert.False(player.grounded);
		player.OnCollisionStay2D(Contact(Make<Transform>("moving platform", null, 2).gameObject, 1));
		Assert.True(player.grounded);
		Assert.Equal(3, player.transform.position.x);
	}

	[Fact]
	public void PressesButtonsOnlyWhilePoking ()
	{
		var button = Make<Collider2D>("button", "Button");
		var bridge = button.gameObject.AddComponent<IntrolevelBridge>();
		bridge.Bridge1 = new GameObject("Bridge1");
		bridge.Bridge2 = new GameObject("Bridge2");
		bridge.button = new Sprite();
		// Touching the button without poking leaves Bridge2 hidden. Once W starts a poke, the same
		// contact shows Bridge2, removes Bridge1 and puts the button sprite on the SpriteRenderer
		// that Make added.
		button.gameObject.BroadcastMessage("Start");
		player.OnTriggerEnter2D(button);
		player.OnTriggerStay2D(button);
		Assert.False(bridge.Bridge2.activeSelf);
		Press(KeyCode.W);
		player.OnTriggerStay2D(button);
		Assert.True(bridge.Bridge2.activeSelf);
		Assert.Null(GameObject.Find("Bridge1"));
		Assert.Same(bridge.button, bridge.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void PuddleTeleportsToItsDestination ()
	{
		var puddle = Make<Collider2D>("puddle", "Puddle");
		// The destination sits at x 7, and the puddle must move the player there and play the
		// splash clip.
		puddle.gameObject.AddComponent<puddleTeleport>().destination = Make<Transform>("destination", null, 7).gameObject;
		player.OnTriggerEnter2D(puddle);
		Assert.Equal(7, player.transform.position.x);
		Assert.Contains("plays splash", screen.ToString());
	}

	[Fact]
	public void LevelExitLoadsTheNextSceneAndResetsTheCount ()
	{
		var exit = Make<Collider2D>("exit", "Level");
		exit.gameObject.AddComponent<SceneChange>().nextScene = "level2";
		// Reaching the exit loads nextScene and resets the sunbeam count from 3 to 0.
		playerscript.sunbeamCounter = 3;
		player.OnTriggerEnter2D(exit);
		Assert.Equal((0, "level2"), (playerscript.sunbeamCounter, Application.loadedLevelName));
	}

	[Fact]
	public void NimboidRespawnsThePlayerUnlessHiding ()
	{
		var nimboid = Make<Collider2D>("nimboid");
		player.respawnPoints = new[] { new GameObject("respawn") };
		// E then S makes the player hide with the umbrella open, and the nimboid leaves it at 6.
		// After S is released, E closes the umbrella and W starts a poke. The nimboid then sends
		// the player to the only respawn point at the origin and ends the poke.
		Press(KeyCode.E);
		Press(KeyCode.S);
		player.transform.position = new Vector2(6, 0);
		player.OnTriggerEnter2D(nimboid);
		Assert.Equal(6, player.transform.position.x);
		Release(KeyCode.S);
		Press(KeyCode.E);
		Press(KeyCode.W);
		player.OnTriggerEnter2D(nimboid);
		Assert.Equal(0, player.transform.position.x);
		Assert.False(player.isPoking);
		Assert.Contains("plays nimboid", screen.ToString());
	}

	[Fact]
	public void BigNimboidFacesAndPushesThePlayer ()
	{
		// The nimboid's trigger receives the player's own Collider2D, and its facing is read from
		// its parent's scale. With the player at 2, left of the nimboid at 6, the scale is 1 and
		// the push is -31.25. With the player shielding at 8, the scale is -1 and the push is 5.
		var trig = player.gameObject.AddComponent<Collider2D>();
		var body = player.GetComponent<Rigidbody2D>();
		var nimboid = Make<bigNimboidScript>("big nimboid", null, 6);
		nimboid.transform.parent = new GameObject("nimboid parent").transform;
		nimboid.Start();
		player.transform.position = new Vector2(2, 0);
		nimboid.OnTriggerStay2D(trig);
		Assert.Equal(1, nimboid.transform.parent.localScale.x);
		Assert.Equal(-31.25f, body.velocity.x);
		body.velocity = new Vector2(0, 0);
		Press(KeyCode.E);
		Press(KeyCode.A);
		player.transform.position = new Vector2(8, 0);
		nimboid.OnTriggerStay2D(trig);
		Assert.Equal(-1, nimboid.transform.parent.localScale.x);
		Assert.Equal(5, body.velocity.x);
	}

	[Fact]
	public void SmallMonsterPatrolsBackAndForth ()
	{
		var monster = Make<smallMonsterscript>("monster");
		monster.speed = 1;
		monster.range = 2;
		// Select is lazy, so FixedUpdate runs only when ToArray enumerates the path, five times in
		// order. With speed 1 and range 2, the path goes 1 and 2, back through 1 to 0, then out to
		// 1 again. The scale is -1 while moving right and 1 while moving left.
		var path = Enumerable.Range(0, 5).Select(i =>
		{
			monster.FixedUpdate();
			return (monster.transform.position.x, monster.transform.localScale.x);
		});
		Assert.Equal(new[] { (1f, -1f), (2f, -1f), (1f, 1f), (0f, 1f), (1f, -1f) }, path.ToArray());
	}

	[Fact]
	public void Level1CloudShowsOnPress ()
	{
		// Start hides floodCloud; ButtonPress shows it and removes the button object from the
		// scene.
		var cloud = Make<level1Cloud>("cloud button");
		cloud.floodCloud = new GameObject("floodCloud");
		cloud.Start();
		Assert.False(cloud.floodCloud.activeSelf);
		cloud.ButtonPress();
		Assert.True(cloud.floodCloud.activeSelf);
		Assert.Null(GameObject.Find("cloud button"));
	}

	[Fact]
	public void Level1FloodShowsOnPress ()
	{
		var flood = Make<level1Flood>("flood button");
		flood.floodWater = new GameObject("floodWater");
		flood.floodGround = new GameObject("floodGround");
		flood.Start();
		Assert.False(flood.floodWater.activeSelf || flood.floodGround.activeSelf);
		flood.ButtonPress();
		Assert.True(flood.floodWater.activeSelf && flood.floodGround.activeSelf);
		Assert.Null(GameObject.Find("flood button"));
	}

	[Fact]
	public void Level2UpdraftShowsOnlyAfterTheFirstSwitch ()
	{
		// firstSwitch is static, so it is set here to keep this test independent of others. The
		// two buttons share one updraft: the first press leaves it hidden, and the second shows
		// it.
		level2Updraft.firstSwitch = true;
		var first = Make<level2Updraft>("first button");
		var second = Make<level2Updraft>("second button");
		first.floodUpdraft = second.floodUpdraft = new GameObject("floodUpdraft");
		first.Start();
		first.ButtonPress();
		Assert.False(first.floodUpdraft.activeSelf);
		second.ButtonPress();
		Assert.True(first.floodUpdraft.activeSelf);
		Assert.Null(GameObject.Find("first button"));
	}

	[Fact]
	public void Level3UpdraftShowsAtFiveSunbeams ()
	{
		var updraft = Make<UpdraftL3>("updraft");
		updraft.updraft1 = new GameObject("updraft1");
		updraft.Start();
		// The updraft stays hidden at four sunbeams and shows at five.
		playerscript.sunbeamCounter = 4;
		updraft.Update();
		Assert.False(updraft.updraft1.activeSelf);
		playerscript.sunbeamCounter = 5;
		updraft.Update();
		Assert.True(updraft.updraft1.activeSelf);
	}

	[Fact]
	public void Level3MachineShowsTheSunbeamCount ()
	{
		var machine = Make<machine>("machine");
		var sprites = Enumerable.Range(0, 6).Select(i => new Sprite()).ToArray();
		(machine.machine_empty, machine.machine1, machine.machine2, machine.machine3, machine.machine4, machine.machine5) = (sprites[0], sprites[1], sprites[2], sprites[3], sprites[4], sprites[5]);
		// Each count from 0 to 5 must select its matching sprite, from machine_empty up to
		// machine5.
		for (var i = 0; i < 6; i++)
		{
			playerscript.sunbeamCounter = i;
			machine.Update();
			Assert.Same(sprites[i], machine.GetComponent<SpriteRenderer>().sprite);
		}
	}

	[Fact]
	public void ZipTriggerFindsThePlayerOnItsParent ()
	{
		var zip = Make<zipTriggerScript>("zip trigger");
		// Start broadcast on the player reaches the zip trigger through the parent's children
		// list, after which ps must hold the player's script.
		zip.transform.parent = player.transform;
		player.gameObject.BroadcastMessage("Start");
		Assert.Same(player, zip.ps);
	}
}
