/*
 * Lets this collider stand for the Interactable it names in raycast lookups.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class InteractionCollider : MonoBehaviour
{
	public Interactable interactable;
}
