/*
 * Defines the serializable base for actions and two concrete actions. Each action carries a name,
 * an animation choice, a timer and movement flags, and its Perform receives a context holding the
 * performer, the interactable and a target.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public abstract class Action
{
    public enum Animation {Eat, Touch, None, Fiddle}
    public string name;
    public Animation animation;
    public float timer = 1f;
    public bool canWalk;
    public bool frozen;

    public struct ActionContext
    {
        public Interacter performer;
        public Interactable interactable;
        public Interactable target;
    }
    public abstract void Perform(ActionContext context);
}


// for testing, fire an event.
[System.Serializable]
public class UnityEventAction : Action
{
    public UnityEvent unityEvent;
    /// <summary>
    /// Ignores the context and only fires the configured event.
    /// </summary>
    public override void Perform(ActionContext context)
    {
        this.unityEvent.Invoke();
    }
}

public class NoOpAction : Action
{
    /// <summary>
    /// Sets the Eat animation and a 0.25 timer. Perform does nothing.
    /// </summary>
    public NoOpAction() : base() {
        this.animation = Action.Animation.Eat;
        this.timer = 0.25f;
    }

    public override void Perform(ActionContext context)
    {
    }
}
