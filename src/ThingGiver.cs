/*
 * Interactable whose action, once performed, instantiates a copy of the Holdable assigned in
 * thing.
 */
using UnityEngine;

public class ThingGiver : Interactable
{
	public override Action action { get { return this.giveThingAction; } }
	public GiveThingAction giveThingAction;

	[System.Serializable]
	public class GiveThingAction : Action
	{
		public Holdable thing;
		public override void Perform(ActionContext context)
		{
			GameObject.Instantiate(this.thing);
		}
	}
}
