// Stand-in for the Unity engine (not Unity itself): the frame loop, level loading, time and input,
// which the host program drives in place of the engine's player.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Not part of Unity's API: what the host calls to build levels and run frames.
	/// </summary>
	public static class Engine
	{
		/// <summary>Builds level n into the empty scene; set by the host.</summary>
		public static Action<int> buildLevel;
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int levelToLoad = -1;

		/// <summary>Drops every object and builds the level at once.</summary>
		public static void Load(int level)
		{
			objects.Clear();
			levelToLoad = -1;
			Application.loadedLevel = level;
			buildLevel(level);
		}

		/// <summary>
		/// One frame of 0.02 s: Awake and Start for active new behaviours, Update, coroutine steps,
		/// LateUpdate, OnGUI, then a level load if one was asked for.
		/// </summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.scaledTime += Time.deltaTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component component in go.components)
					if (component is MonoBehaviour)
						behaviours.Add((MonoBehaviour)component);
			foreach (MonoBehaviour b in behaviours)
				if (!b.awoken && b.gameObject.activeInHierarchy)
				{
					b.awoken = true;
					b.Call("Awake", null);
				}
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					b.Call("Start", null);
				}
			Send(behaviours, "Update");
			foreach (MonoBehaviour b in behaviours)
				if (b.started && b.gameObject.activeInHierarchy)
					b.StepCoroutines();
			Send(behaviours, "LateUpdate");
			Send(behaviours, "OnGUI");
			if (levelToLoad >= 0)
				Load(levelToLoad);
		}

		static void Send(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour b in behaviours)
				if (b.started && b.gameObject.activeInHierarchy)
					b.Call(message, null);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		internal static float scaledTime;
		internal static int frameCount;

		public static float deltaTime { get { return 0.02f * timeScale; } }
		public static float realtimeSinceStartup { get { return frameCount * 0.02f; } }
	}

	public static class Screen
	{
		public static int height { get { return 480; } }
	}

	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public int fingerId;
	}

	/// <summary>What the host gives for the frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static KeyCode keyDown;

		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && key == keyDown;
		}
	}
}
