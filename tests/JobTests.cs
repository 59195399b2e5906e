using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	playerscript player;
	StringWriter screen = new StringWriter();

	public JobTests ()
	{
		Application.LoadLevel("test");
		Console.SetOut(screen);
		Input.held.Clear();
		Time.deltaTime = 0.25f;
		playerscript.sunbeamCounter = 0;
		player = Make<playerscript>("player");
		player.gameObject.AddComponent<Rigidbody2D>();
		foreach (var field in typeof(playerscript).GetFields())
		{
			if (field.FieldType == typeof(Sprite))
				field.SetValue(player, new Sprite { name = field.Name });
			else if (field.FieldType == typeof(AudioClip))
				field.SetValue(player, new AudioClip { name = field.Name });
		}
	}

	static T Make<T> (string name, string tag = null, float x = 0) where T : Component, new()
	{
		var gameObject = new GameObject(name) { tag = tag };
		gameObject.transform.position = new Vector2(x, 0);
		gameObject.AddComponent<SpriteRenderer>();
		return gameObject.AddComponent<T>();
	}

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

	static Collision2D Contact (GameObject other, float normalY) => new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { normal = new Vector2(0, normalY) } } };

	[Fact]
	public void WalksTurnsAndStopsWhileHiding ()
	{
		Input.held.Add(KeyCode.RightArrow);
		player.Update();
		player.Update();
		Assert.Equal((5f, -1f), (player.transform.position.x, player.transform.localScale.x));
		Input.held.Clear();
		Input.held.Add(KeyCode.LeftArrow);
		player.Update();
		Assert.Equal((2.5f, 1f), (player.transform.position.x, player.transform.localScale.x));
		Input.held.Clear();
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
}
