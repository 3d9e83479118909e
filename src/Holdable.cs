/*
 * Interactable with a held sprite; its use action is null unless overridden.
 */
using UnityEngine;

public class Holdable : Interactable
{
	public Sprite heldSprite;

	public virtual Action useAction { get { return null; } }
}
