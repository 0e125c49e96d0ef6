using UnityEngine;
using EVDAFEN;

/// <summary>
/// Base of a booster's effect in a round. GameContext creates one for each enabled booster and
/// destroys it when the round ends; the booster's tray icon shows until the effect is used up.
/// </summary>
public class BoosterGameplayEffect : MonoBehaviour
{
	[HideInInspector]
	public GameContext GameContext;
	[HideInInspector]
	public BoosterMetadata Booster;

	protected bool _isIconShown;
	protected tk2dSprite _icon;

	protected void Start()
	{
		_isIconShown = true;
		// The icons line up in the HUD's tray in the order the effects start; the tray is emptied at round end.
		var tray = GameContext.BoosterTray;
		_icon = new GameObject(Booster.TrayIconName).AddComponent<tk2dSprite>();
		_icon.transform.parent = tray;
		_icon.transform.localPosition = new Vector3(tray.childCount - 1, 0, 0);
		_icon.collection = Resources.Load<tk2dSpriteCollectionData>("SpriteCollections/Boosters");
		_icon.spriteId = _icon.GetSpriteIdByName(Booster.TrayIconName);
	}

	protected void HideIcon()
	{
		_isIconShown = false;
		_icon.gameObject.SetActive(false);
	}
}
