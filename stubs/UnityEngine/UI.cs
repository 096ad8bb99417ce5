// Stand-in for the Unity engine's UI (not Unity itself): labels, buttons and toggles that hold their
// values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>The OnClick list: calls run in order, an exception is logged.</summary>
		public class ButtonClickedEvent
		{
			List<Action> calls = new List<Action>();

			public void AddListener(Action call)
			{
				calls.Add(call);
			}

			public void Invoke()
			{
				foreach (Action call in calls)
				{
					try
					{
						call();
					}
					catch (Exception e)
					{
						Debug.LogError(e);
					}
				}
			}
		}
	}
}
