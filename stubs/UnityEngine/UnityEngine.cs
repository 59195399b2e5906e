// A stand-in for the Unity engine, which can't be had here: it holds only what the game's scripts call,
// and the few members (host) with which the example and the tests do the engine's part.
// No physics, rendering or frame loop: it runs what it is called with.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a GameObject is handled, and at once: it is deactivated and dropped from the scene
		/// list, and any other object is ignored. Unity also destroys components, and it defers
		/// destruction until after the current update loop.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (obj is GameObject gameObject)
			{
				gameObject.SetActive(false);
				GameObject.scene.Remove(gameObject);
			}
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		List<Component> components = new List<Component>();
		public string tag;
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public static GameObject Find (string name) => scene.Find(o => o.name == name && o.activeSelf);

		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component => (T)components.Find(component => component is T);

		public void BroadcastMessage (string methodName) => BroadcastMessage(methodName, null);

		public void BroadcastMessage (string methodName, object parameter)
		{
			foreach (var component in components)
			{
				var method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
				method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { parameter });
			}
			foreach (var child in transform.children)
				child.gameObject.BroadcastMessage(methodName, parameter);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
	}

	public class Collider2D : Component
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => parentTransform;
			// Setting null throws here, unlike Unity, which makes the object a root; the old
			// parent also keeps this transform in its children.
			set
			{
				parentTransform = value;
				value.children.Add(this);
			}
		}

		public void Translate (Vector3 translation) => position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale;
		public float drag;
		public Vector2 velocity;

		/// <summary>
		/// The force is applied at once, times Time.deltaTime and with no mass, whereas Unity
		/// applies it in the next physics step, divided by the body's mass.
		/// </summary>
		public void AddForce (Vector2 force) => velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator * (Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

		public static Vector2 operator * (float d, Vector2 v) => v * d;

		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Rect
	{
		public Rect (float x, float y, float width, float height)
		{
		}
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	public enum KeyCode
	{
		UpArrow, LeftArrow, RightArrow, A, D, E, S, W
	}

	public static class Mathf
	{
		public static float Abs (float f) => Math.Abs(f);

		public static float Sign (float f) => f >= 0 ? 1 : -1;
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
	}

	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static bool GetKey (KeyCode key) => held.Contains(key);

		public static bool GetKeyDown (KeyCode key) => pressed.Contains(key);

		public static bool GetKeyUp (KeyCode key) => released.Contains(key);
	}

	public static class GUI
	{
		public static string clicked;

		public static void Box (Rect position, string text) => Console.WriteLine("[" + text + "]");

		public static bool Button (Rect position, string text)
		{
			Box(position, text);
			return text == clicked;
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static bool quitRequested;

		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
			Console.WriteLine("loads " + name);
			GameObject.scene.Clear();
		}

		public static void Quit ()
		{
			quitRequested = true;
			Console.WriteLine("quits");
		}
	}

	public static class AudioSource
	{
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) => Console.WriteLine("plays " + (clip == null ? "nothing" : clip.name));
	}
}
