/*
 * Plays through the intro level in a console program. It builds the player, one ground contact and
 * the level's objects by hand, then drives a scripted run by feeding keys and trigger calls to the
 * player, printing the state after each step. Frame acts as one frame: it sets the key state,
 * reports the ground contact, runs Update and then clears the one-frame key sets. Walk repeats
 * frames until the player reaches a given x.
 */
using System;
using UnityEngine;

public class Program
{
	static playerscript player;
	static Collision2D ground;
	static GameObject bridge;

	public static void Main ()
	{
		var playerObject = Place("player", null, 0);
		playerObject.AddComponent<SpriteRenderer>();
		playerObject.AddComponent<Rigidbody2D>();
		player = playerObject.AddComponent<playerscript>();
		// Each public Sprite or AudioClip field of the player gets a fresh object named after the
		// field, so printed sound names show which clip played.
		foreach (var field in typeof(playerscript).GetFields())
		{
			if (field.FieldType == typeof(Sprite))
				field.SetValue(player, new Sprite { name = field.Name });
			else if (field.FieldType == typeof(AudioClip))
				field.SetValue(player, new AudioClip { name = field.Name });
		}
		var zipTrigger = new GameObject("zipTrigger");
		zipTrigger.transform.parent = playerObject.transform;
		zipTrigger.AddComponent<zipTriggerScript>();
		player.respawnPoints = new[] { Place("respawn1", null, 0), Place("respawn2", null, 5) };
		// This single contact has an upward normal and is passed on every frame, which keeps the
		// player grounded for the whole run.
		ground = new Collision2D { gameObject = Place("ground", null, 0), contacts = new[] { new ContactPoint2D { normal = new Vector2(0, 1) } } };

		var sunbeam = Place("sunbeam", "Sunbeam", 2).AddComponent<Collider2D>();
		var button = Place("button", "Button", 4).AddComponent<Collider2D>();
		button.gameObject.AddComponent<SpriteRenderer>();
		var introlevelBridge = button.gameObject.AddComponent<IntrolevelBridge>();
		introlevelBridge.Bridge1 = Place("Bridge1", null, 7);
		// Bridge2 is kept so that Report can print whether the button has shown it.
		introlevelBridge.Bridge2 = bridge = Place("Bridge2", null, 7);
		introlevelBridge.button = new Sprite { name = "button" };
		var water = Place("water", "Water", 6).AddComponent<Collider2D>();
		var exit = Place("exit", "Level", 10).AddComponent<Collider2D>();
		exit.gameObject.AddComponent<SceneChange>().nextScene = "level1";

		// There is no frame loop here, so Start is broadcast by hand, and the broadcast on the
		// player also reaches its zipTrigger child.
		foreach (var gameObject in new[] { playerObject, button.gameObject, exit.gameObject })
			gameObject.BroadcastMessage("Start");
		Report("the intro level starts");

		Walk(2);
		player.OnTriggerEnter2D(sunbeam);
		Report("collects the sunbeam");
		Walk(4);
		player.OnTriggerEnter2D(button);
		Frame(KeyCode.W);
		player.OnTriggerStay2D(button);
		Frame(KeyCode.W, false);
		Report("pokes the button");
		Frame(KeyCode.E);
		Report("opens the umbrella");
		Walk(6);
		player.OnTriggerEnter2D(water);
		Report("floats on the water");
		Walk(8);
		player.OnTriggerExit2D(water);
		Report("leaves the water");
		Walk(10);
		player.OnTriggerEnter2D(exit);
	}

	static GameObject Place (string name, string tag, float x)
	{
		var gameObject = new GameObject(name) { tag = tag };
		gameObject.transform.position = new Vector2(x, 0);
		return gameObject;
	}

	static void Frame (KeyCode key, bool down = true)
	{
		(down ? Input.pressed : Input.released).Add(key);
		if (down)
			Input.held.Add(key);
		else
			Input.held.Remove(key);
		player.OnCollisionStay2D(ground);
		player.Update();
		Input.pressed.Clear();
		Input.released.Clear();
	}

	static void Walk (float x)
	{
		// Walk stops on the first frame where x reaches the target, so the player may end past it;
		// the last frame releases the key.
		while (player.transform.position.x < x)
			Frame(KeyCode.RightArrow);
		Frame(KeyCode.RightArrow, false);
	}

	static void Report (string step)
	{
		Console.WriteLine(step + ": x " + player.transform.position.x.ToString("0.0") + ", bridge " + (bridge.activeSelf ? "shown" : "hidden") + ", sunbeams " + playerscript.sunbeamCounter);
		player.OnGUI();
	}
}
