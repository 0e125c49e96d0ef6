// Stands in for a 2D sprite toolkit plug-in's button: pressed by the host through Press(), it raises ButtonPressedEvent and sends messageName to targetObject.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton pSource);

	/// <summary>The camera the button is clicked through.</summary>
	public Camera viewCamera;
	public string buttonDownSprite = "";
	public string buttonUpSprite = "";
	public string buttonPressedSprite = "";
	public AudioClip buttonDownSound;
	public AudioClip buttonPressedSound;
	public GameObject targetObject;
	public string messageName = "";
	public float targetScale = 1.1f;
	public float scaleTime = 0.05f;

	public event ButtonHandlerDelegate ButtonPressedEvent;

	/// <summary>Shows the up sprite, looked up again by name in the collection of the sprite on this object (an empty name leaves the sprite as it is).</summary>
	public void RecalculateStateSprites()
	{
		var sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null && !string.IsNullOrEmpty(buttonUpSprite))
			sprite.spriteId = sprite.GetSpriteIdByName(buttonUpSprite);
	}

	/// <summary>
	/// A click on the button, down and up over it, as the host or a test makes it. Only an enabled button
	/// on an active object whose collider (if any) is enabled takes it: it raises ButtonPressedEvent and
	/// sends messageName to targetObject as SendMessage does.
	/// </summary>
	public void Press()
	{
		var hit = GetComponent<Collider>();
		if (!isActiveAndEnabled || (hit != null && !hit.enabled))
			return;
		if (ButtonPressedEvent != null)
			ButtonPressedEvent(this);
		if (targetObject)
			targetObject.SendMessage(messageName);
	}
}
