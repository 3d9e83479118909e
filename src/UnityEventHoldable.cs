/*
 * Holdable whose use action is its assigned UnityEventAction.
 */
using UnityEngine;

public class UnityEventHoldable : Holdable
{
	public UnityEventAction unityEventAction;

	public override Action useAction { get { return this.unityEventAction; } }
}
