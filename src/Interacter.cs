/*
 * Each frame, finishes or counts down any timed action, then casts a ray from the screen centre to
 * find an Interactable, either directly or through an InteractionCollider. It shows that object's
 * name, and on left click either eats a Consumable or starts the object's action. Eaten items go
 * to the front of stomachContents, which FoodBar mirrors, and the list holds at most four. A fifth
 * pushes the oldest out of the back with a small impulse. Q or right click barfs the front item
 * out with a larger one. canEat pauses raycasting while a meal flies to the belly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Interacter : MonoBehaviour
{
	public GameObject consumablePrefab;
	public CanvasGroup labelGroup;
	public CanvasGroup progressBarGroup;
	public Text labelText;
	public Text progressText;
	public Animator handAnimator;
	public FoodBar foodBar;
	public ParticleSystem barfParticles;
	public Transform bellyPosition;
	public AudioSource audioSource;

	public AudioClip[] barfSounds;
	public AudioClip[] eatSounds;

	Interactable currentActionTarget;
	Action currentAction;
	/// <summary>
	/// Counts down by Time.deltaTime each frame; a timed action completes once this drops below
	/// zero, and PerformAction resets it for each new one.
	/// </summary>
	float actionTimeRemaining;

	public List<Consumable> stomachContents = new List<Consumable>();

	bool canEat = true;

	void Start()
	{
		this.labelGroup.alpha = 0;
		this.progressBarGroup.alpha = 0;
	}
	
	void Update()
	{
		this.UpdateCurrentAction();
		Ray cameraRay = Camera.main.ScreenPointToRay(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2));
		// The ray reaches 3 units; while canEat is false the label is hidden and clicks are
		// ignored.
		if (Physics.Raycast(cameraRay, out RaycastHit hit, 3) && this.canEat)
		{
			Interactable interactable = hit.collider.gameObject.GetComponent<Interactable>();
			if (interactable == null)
			{
				InteractionCollider interactionCollider = hit.collider.gameObject.GetComponent<InteractionCollider>();
				// Child colliders can stand in for an Interactable elsewhere by pointing at it.
				interactable = interactionCollider == null ? null : interactionCollider.interactable;
			}

			if (interactable != null)
			{
				if (interactable.name != string.Empty)
				{
					this.labelText.text = interactable.name;
					this.labelGroup.alpha = 1;
				}
				else
				{
					this.labelGroup.alpha = 0;
				}

				if (Input.GetMouseButtonDown(0))
				{
					switch (interactable)
					{
						case Consumable c:
						{
							this.handAnimator.SetTrigger("Eat");
							this.canEat = false;
							StartCoroutine(this.MoveEdibleToPlayer(
								c.transform,
								c.transform.position,
								this.bellyPosition
							));
							// The item joins the stomach at once, while its flight is still
							// running, which is why Barf can pull it back mid-flight.
							this.Eat(c);
							break;
						}

						default:
						{
							this.PerformAction(interactable.action, interactable);
							break;
						}
					}
				}
			}
			else
			{
				this.labelGroup.alpha = 0;
			}
		}
		else
		{
			this.labelGroup.alpha = 0;
		}

		if (Input.GetKeyDown("q") || Input.GetMouseButtonDown(1))
		{
			this.Barf();
		}

	}

	// Called when player eats something
	public void Eat(Consumable consumable) 
	{
		this.stomachContents.Insert(0, consumable);
		// With four items held, eating a fifth inserts it at 0, so index 4 is the oldest; removing
		// it leaves four.
		if (this.stomachContents.Count > 4)
		{
			// Poop item that is falling off the back of the belly
			Consumable poop = this.stomachContents[4];
			this.stomachContents.RemoveAt(4);
			Vector3 poopDirection = Camera.main.transform.forward;
			// Flipping y sends the item the other way vertically: looking up with forward.y 0.3
			// drops it along y -0.3.
			poopDirection.y *= -1;
			this.PoopItem(poop, poopDirection, 1);
		}
		this.foodBar.PushConsumable(consumable);

		// Play an eat sound
		int randomSoundIndex = Random.Range(0, this.eatSounds.Length);
		this.audioSource.PlayOneShot(this.eatSounds[randomSoundIndex]);
	}

	public void Barf()
	{
		// In case the player is just spamclicking the right mouse button
		if (this.stomachContents.Count > 0)
		{
			// Spew item that is falling off the front of the belly
			Consumable barf = this.stomachContents[0];
			// A meal still flying to the belly is the newest, so its flight stops and it stays out.
			this.StopAllCoroutines();
			this.canEat = true;
			this.stomachContents.RemoveAt(0);
			this.foodBar.PushConsumableLeft();

			// Forward and up are perpendicular unit vectors, so this aims exactly 45 degrees above
			// the view direction.
			Vector3 barfDirection = (Camera.main.transform.forward + Camera.main.transform.up).normalized;
			this.PoopItem(barf, barfDirection, 5);
		}
		// The animation, particles and sound play even when the stomach is empty.
		this.handAnimator.SetTrigger("Barf");
		this.barfParticles.Play();

		// Play a barf sound
		int randomSoundIndex = Random.Range(0, this.barfSounds.Length);
		this.audioSource.PlayOneShot(this.barfSounds[randomSoundIndex]);
	}

	public void PoopItem(Consumable item, Vector3 direction, float force)
	{
		// Items are deactivated on arrival, so they reappear at the belly; zeroing velocity lets
		// the impulse alone set their speed.
		item.transform.position = this.bellyPosition.position;
		item.gameObject.SetActive(true);

		Rigidbody rb = item.GetComponent<Rigidbody>();

		rb.velocity = new Vector3();
		rb.AddForce(direction * force, ForceMode.Impulse);
	}
	
	public void PerformAction(Action action, Interactable target)
	{
		// A plain Interactable or Holdable has no action, so clicking it does nothing.
		if (action == null)
		{
			return;
		}

		// Maps the action's animation to the animator's integer: Eat 1, Touch 2, Fiddle 3. Any
		// other value leaves the previous integer unchanged.
		switch (action.animation)
		{
			case Action.Animation.Eat:
				this.handAnimator.SetInteger("Animation", 1);
				break;
			case Action.Animation.Touch:
				this.handAnimator.SetInteger("Animation", 2);
				break;
			case Action.Animation.Fiddle:
				this.handAnimator.SetInteger("Animation", 3);
				break;
		}

		// A 2 second timer gives ProgressSpeed 0.5. Starting a new timed action replaces any one
		// already running.
		if (action.timer > 0) {
			this.handAnimator.SetBool("Interacting", true);
			this.handAnimator.SetFloat("ProgressSpeed", 1.0f / action.timer);
			this.progressText.text = action.name;
			this.currentAction = action;
			this.currentActionTarget = target;
			this.actionTimeRemaining = action.timer;
		}
		else 
		{
			this.handAnimator.SetTrigger("Touch");
			this.FinalizeAction(action, target);
		}
	}

	public void UpdateCurrentAction()
	{
		// The finally block clears the action even if Perform throws, so a failing action does not
		// fire again every frame.
		if (this.actionTimeRemaining < 0 && this.currentAction != null)
		{
			try
			{
				this.FinalizeAction(this.currentAction, this.currentActionTarget);
			}
			finally
			{
				this.currentAction = null;
				this.currentActionTarget = null;
			}
		}
		else
		{
			this.actionTimeRemaining -= Time.deltaTime;
		}
	}

	public void FinalizeAction(Action action, Interactable actionTarget)
	{
		this.handAnimator.SetBool("Interacting", false);
		// Perform receives both this Interacter and the clicked target.
		Action.ActionContext context = new Action.ActionContext
		{
			performer = this,
			interactable = actionTarget,
		};
		action.Perform(context);
	}

	IEnumerator MoveEdibleToPlayer(Transform target, Vector3 start, Transform end)
	{
		// t falls by twice deltaTime per frame, so the flight lasts about half a second, with 1 -
		// t as the progress toward the belly.
		float t = 1.0f;
		while (t > 0)
		{
			t -= Time.deltaTime * 2;
			// Recalculate end position on every tick so that the food keeps going toward the mouth.
			Vector3 endPosition = end.position;
			target.position = start + (endPosition - start) * (1.0f - t);
			yield return null;
		}
		// Hides the eaten item and re-enables eating; Barf stops this coroutine early and restores
		// canEat itself.
		target.gameObject.SetActive(false);
		this.canEat = true;
	}

}
