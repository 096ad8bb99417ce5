// Stand-in for the Unity engine (not Unity itself): no renderer, no sound device and no physics, so
// these keep their values and do nothing else; PlayerPrefs kept in a file; Debug to standard error.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture2D : Object
	{
	}

	public class GUITexture : Behaviour
	{
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawTexture(Rect position, Texture2D image)
		{
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.RotationAround(angle, pivotPoint) * GUI.matrix;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("PlayOneShot " + clip.name);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
	}

	public class WheelCollider : Component
	{
		public float steerAngle;
		public float rpm;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}

	/// <summary>
	/// A key holds an int or a string; reading it as the other type gives the default. Kept in the
	/// file that PLAYERPREFS names, else PlayerPrefs.txt beside the program.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] part = line.Split('\t', 3);
							values[part[1]] = part[0] == "int" ? (object)int.Parse(part[2]) : part[2];
						}
				}
				return values;
			}
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
				lines.Add((pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static int GetInt(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static string GetString(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : "";
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}
