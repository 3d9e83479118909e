// Stand-in for the Unity engine (not the engine itself): the UI components and events that the scripts use.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => this.listeners.Add(call);

		public void Invoke() => this.listeners.ForEach(listener => listener());
	}
}
