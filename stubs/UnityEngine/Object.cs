// Stand-in for the Unity engine (not the engine itself): objects, components and transforms.
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static implicit operator bool(Object o) => o != null;

		/// <summary>
		/// Copies the object of original and its components into the scene and returns the copy's
		/// component that matches original.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Component
		{
			GameObject source = original.gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.SetActive(source.activeSelf);
			copy.components.Clear();
			foreach (Component component in source.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return (T)copy.components[source.components.IndexOf(original)];
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			this.components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public Transform transform => (Transform)this.components[0];

		public void SetActive(bool value) => this.activeSelf = value;

		public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			this.components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => this.gameObject.transform;

		public T GetComponent<T>() => this.gameObject.GetComponent<T>();

		/// <summary>
		/// Finds a component of this object by the name of its type.
		/// </summary>
		public Component GetComponent(string type) =>
			this.gameObject.components.FirstOrDefault(c => c.GetType().Name == type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine to its first yield at once; the frame loop resumes it once a frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Engine.routines.Add((this, routine));
			}
		}

		public void StopAllCoroutines() => Engine.routines.RemoveAll(waiting => waiting.owner == this);
	}

	/// <summary>
	/// There is no hierarchy: local values are the world values.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 localPosition { get => this.position; set => this.position = value; }
		public Vector3 eulerAngles
		{
			get => this.rotation.eulerAngles;
			set => this.rotation = Quaternion.Euler(value.x, value.y, value.z);
		}
		public Vector3 localEulerAngles { get => this.eulerAngles; set => this.eulerAngles = value; }

		public Vector3 forward => this.rotation * new Vector3(0, 0, 1);
		public Vector3 right => this.rotation * new Vector3(1, 0, 0);
		public Vector3 up => this.rotation * Vector3.up;

		public void LookAt(Vector3 worldPosition) => this.LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) =>
			this.rotation = Quaternion.LookRotation(worldPosition - this.position, worldUp);
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class RequireComponent : System.Attribute
	{
		public RequireComponent(System.Type requiredComponent) { }
	}

	public class HideInInspector : System.Attribute { }
}
