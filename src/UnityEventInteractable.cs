/*
 * Interactable whose click action is its assigned UnityEventAction.
 */
using UnityEngine;

public class UnityEventInteractable : Interactable
{
	public UnityEventAction unityAction;

	public override Action action { get { return this.unityAction; } }
}
