/*
 * Base for clickable objects: a display name plus an action, null unless overridden.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
	public string name;

	[HideInInspector]
	public virtual Action action { get { return null; } }
}
