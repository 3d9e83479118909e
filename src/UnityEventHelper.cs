using UnityEngine;

/// <summary>
/// Lets UnityEvents toggle a component chosen by its type name.
/// </summary>
public class UnityEventHelper : MonoBehaviour
{
	public void ToggleEnabled(string componentName)
	{
		try
		{
			// A Renderer is not a Behaviour, so this cast throws for it and the catch handles it
			// instead.
			Behaviour behaviour = (Behaviour)this.GetComponent(componentName);
			behaviour.enabled = !behaviour.enabled;
		}
		catch (System.InvalidCastException)
		{
			// Component isn't a Behaviour, so it must be a Renderer
			Renderer renderer = (Renderer)this.GetComponent(componentName);
			renderer.enabled = !renderer.enabled;
		}
	}
}
