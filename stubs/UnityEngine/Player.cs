// Stand-in for Unity's player loop and SceneManager: not Unity. Scenes are built in code by the
// start; each frame runs Start once before the first Update (in creation order), then Update,
// then resumes coroutines waiting on `yield return null`; a scene load happens at the frame's end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static List<IEnumerator> coroutines = new List<IEnumerator>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static string sceneToLoad;

		public static IEnumerable<GameObject> Objects => objects;
		public static bool Busy => coroutines.Count > 0 || sceneToLoad != null || Input.Pending
			|| behaviours.Any(b => !started.Contains(b));

		public static void Load(string scene)
		{
			objects.Clear();
			behaviours.Clear();
			started.Clear();
			coroutines.Clear();
			sceneToLoad = null;
			scenes[scene]();
		}

		public static void Frame()
		{
			float now = (float)clock.Elapsed.TotalSeconds;
			Time.deltaTime = Math.Min(now - Time.time, 1f / 3); // Unity's maximumDeltaTime
			Time.time = now;
			Input.NextFrame();
			foreach (MonoBehaviour behaviour in behaviours.ToList())
				if (started.Add(behaviour)) Call(behaviour, "Start");
			foreach (MonoBehaviour behaviour in behaviours.ToList()) Call(behaviour, "Update");
			List<IEnumerator> waiting = coroutines;
			coroutines = new List<IEnumerator>();
			foreach (IEnumerator routine in waiting)
				if (routine.MoveNext()) coroutines.Add(routine);
			if (sceneToLoad != null) Load(sceneToLoad);
		}

		internal static void Run(IEnumerator routine)
		{
			if (routine.MoveNext()) coroutines.Add(routine);
		}

		static void Call(MonoBehaviour behaviour, string method)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			// An exception from Start or Update ends the frame here; Unity logs it and runs the
			// other scripts.
			behaviour.GetType().GetMethod(method, flags)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Player.sceneToLoad = sceneName;
	}
}
