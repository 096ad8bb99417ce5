// Stand-in for the Unity engine (not Unity itself): scene objects, components and the messages sent
// to the game's scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null test in this stub; Unity's conversion also gives false for an object that
		/// has been destroyed.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null);
		}

		/// <summary>
		/// The active objects and components of that type, in an array of that element type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				found.AddRange(go.components.FindAll(type.IsInstanceOfType));
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		/// <summary>Active itself and all its parents.</summary>
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only sets the flag here; Unity also runs OnEnable or OnDisable (and Awake on first
			// activation) at once, while this stub leaves Awake and Start to the next
			// Engine.Frame.
			activeSelf = value;
		}

		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>
		/// Unity calls Awake of a new behaviour on an active object inside AddComponent; this stub
		/// leaves it to the next Engine.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag)
		{
			// An undefined tag gives null here, unlike Unity, which throws.
			return Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour && behaviour.Call(methodName, value))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localEulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		/// <summary>The hierarchy that activity follows.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value)
					value.children.Add(this);
			}
		}

		/// <summary>Adds the angles to localEulerAngles, kept within 0 to 360: the scripts turn about one
		/// axis at a time.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			// Unity turns in local space through a rotation, so turns about several axes mix; here
			// each angle is added on its own.
			localEulerAngles = new Vector3(Mathf.Repeat(localEulerAngles.x + xAngle, 360f),
				Mathf.Repeat(localEulerAngles.y + yAngle, 360f), Mathf.Repeat(localEulerAngles.z + zAngle, 360f));
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		List<Routine> routines = new List<Routine>();

		class Routine
		{
			public IEnumerator steps;
			public float resumeAt;
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { steps = routine };
			if (Advance(r))
				routines.Add(r);
		}

		internal void StepCoroutines()
		{
			foreach (Routine r in routines.ToArray())
				if (Time.scaledTime >= r.resumeAt && !Advance(r))
					routines.Remove(r);
		}

		bool Advance(Routine r)
		{
			try
			{
				if (!r.steps.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.resumeAt = Time.scaledTime + (wait == null ? 0f : wait.seconds);
			return true;
		}

		/// <summary>
		/// Calls the method of that name at any visibility, with the value where it takes one; an
		/// exception is logged, as Unity does. False when there is no such method.
		/// </summary>
		internal bool Call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return false;
			try
			{
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
