using UnityEngine;

/// <summary>
/// Base of a booster's effect in a round. GameContext creates one for each enabled booster and
/// destroys it when the round ends; the booster's tray icon shows until the effect is used up.
/// </summary>
public class BoosterGameplayEffect : MonoBehaviour
{
	[HideInInspector]
	public GameContext GameContext;

	protected bool _isIconShown;

	protected void Start()
	{
		_isIconShown = true;
	}

	protected void HideIcon()
	{
		_isIconShown = false;
	}
}
