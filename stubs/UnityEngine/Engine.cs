// Stand-in for the Unity engine (not the engine itself): the scene and the frame loop, which the
// host drives, and the time, input and play mode it sets for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		/// <summary>
		/// The components of type T on active objects, in scene order.
		/// </summary>
		public static List<T> Active<T>() =>
			objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

		/// <summary>
		/// Empties the scene and puts time, input and play mode back as they are at launch.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			started.Clear();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.axes.Clear();
			Input.keysDown.Clear();
			Input.buttonsDown.Clear();
			Application.isPlaying = true;
		}

		/// <summary>
		/// One frame: in play mode Start once, then Update, then the coroutines that were waiting;
		/// then OnRenderObject for each camera as Camera.current. The keys and buttons pressed were
		/// for this frame only.
		/// </summary>
		public static void Step(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = Active<MonoBehaviour>();
			if (Application.isPlaying)
			{
				var waiting = routines.ToList();
				foreach (MonoBehaviour script in scripts.Where(s => s.enabled && started.Add(s)).ToList())
				{
					Send(script, "Start");
				}
				scripts.ForEach(script => Send(script, "Update"));
				foreach (var waited in waiting)
				{
					bool goesOn = false;
					Run(() => goesOn = routines.Contains(waited) && waited.owner.gameObject.activeSelf && waited.routine.MoveNext());
					if (!goesOn)
					{
						routines.Remove(waited);
					}
				}
			}
			foreach (Camera camera in Active<Camera>().Where(c => c.enabled))
			{
				Camera.current = camera;
				scripts.ForEach(script => Send(script, "OnRenderObject"));
			}
			Camera.current = null;
			Input.keysDown.Clear();
			Input.buttonsDown.Clear();
		}

		static void Send(MonoBehaviour script, string message)
		{
			if (!script.enabled || !script.gameObject.activeSelf)
			{
				return;
			}
			for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				MethodInfo method = type.GetMethod(message, flags, Type.EmptyTypes);
				if (method != null)
				{
					Run(() => method.Invoke(script, null));
					return;
				}
			}
		}

		/// <summary>
		/// A script's exception goes to stderr and the frame goes on.
		/// </summary>
		static void Run(System.Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Application
	{
		public static bool isPlaying = true;
	}

	/// <summary>
	/// The host sets the axes, which hold, and the keys and buttons pressed in the coming frame.
	/// </summary>
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> keysDown = new HashSet<string>();
		public static readonly HashSet<int> buttonsDown = new HashSet<int>();

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static bool GetKeyDown(string name) => keysDown.Contains(name);
		public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
	}
}
