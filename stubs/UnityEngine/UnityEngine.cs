// Stand-in for Unity's API (UnityEngine, Tilemaps, UI, TMPro): not Unity, only the members the
// game's scripts call and what the console start needs to drive them. Nothing is rendered:
// sounds are said on the console, and the start prints the texts and the tilemap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public record struct Vector3(float x, float y, float z);
	public record struct Vector3Int(int x, int y, int z);

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color Lerp(Color from, Color to, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public static class Mathf
	{
		public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public static class Input
	{
		static int down = -1, clicked = -1;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) => button == down;

		// The host's part: a click at a screen point, down for the next frame only.
		public static void Click(int button, Vector3 position)
		{
			clicked = button;
			mousePosition = position;
		}
		internal static bool Pending => clicked >= 0;
		internal static void NextFrame()
		{
			down = clicked;
			clicked = -1;
		}
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}

	public class GameObject
	{
		public string name;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Player.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour) Player.behaviours.Add(behaviour);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Any object with the name is found here; Unity's GameObject.Find finds only active
		/// objects.
		/// </summary>
		public static GameObject Find(string name) => Player.objects.Find(o => o.name == name);
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Player.Run(routine);
	}

	public class Camera : Component
	{
		/// <summary>
		/// Found by the object's name here; Unity's Camera.main is the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => GameObject.Find("Main Camera")?.GetComponent<Camera>();
		public Vector3 position; // Unity keeps it in transform.position
		public float pixelsPerUnit = 100;

		public Vector3 ScreenToWorldPoint(Vector3 screen) =>
			new Vector3(position.x + screen.x / pixelsPerUnit, position.y + screen.y / pixelsPerUnit, position.z);
	}

	public class AudioClip
	{
		public string name;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public void Play() => PlayOneShot(clip);
		public void PlayOneShot(AudioClip clip) => Console.WriteLine($"(sound: {clip.name})");
	}

	public class Animator : Component
	{
		public string state;
		public void Play(string stateName) => state = stateName;
	}
}

namespace UnityEngine.Tilemaps
{
	public class Tile
	{
		public string name;
	}

	public class Tilemap : Component
	{
		public readonly Dictionary<Vector3Int, Tile> tiles = new Dictionary<Vector3Int, Tile>();
		public void SetTile(Vector3Int position, Tile tile) => tiles[position] = tile;
		public Vector3Int WorldToCell(Vector3 world) =>
			new Vector3Int((int)MathF.Floor(world.x), (int)MathF.Floor(world.y), 0);
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public bool enabled = true;
		public Color color = new Color(1, 1, 1, 1);
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Component
	{
		public string text = "";
		public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1, 1);
	}
}
