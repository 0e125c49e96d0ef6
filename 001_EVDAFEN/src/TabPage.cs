using EVDAFEN;
using UnityEngine;

/// <summary>
/// One page of a TabbedContainer. Menu and TabbedContainer let a page show popups and switch to
/// another page, as the out-of-coins hint does.
/// </summary>
public class TabPage : MonoBehaviour
{
	public MenuStateCollection Menu;
	public TabbedContainer TabbedContainer;
	public AudioClip BuySuccessSound;
	public AudioClip BuyFailedSound;

	public virtual void OnSwitchedTo()
	{
	}

	public virtual void OnSwitchedFrom()
	{
	}

	/// <summary>
	/// Tells each panel of pList that it shows or hides with the page.
	/// </summary>
	protected static void SetPanelsShown(MyStuffFoldoutList pList, bool pShown)
	{
		foreach (FoldoutListPanel panel in pList.Panels)
		{
			if (pShown)
			{
				panel.OnShow();
			}
			else
			{
				panel.OnHide();
			}
		}
	}

	protected void ShowBuySuccessEffects(ShopItemPanel pPanel)
	{
		Audio.Play(BuySuccessSound);
	}

	/// <summary>
	/// Plays the failure sound and shakes the panel sideways.
	/// </summary>
	protected void ShowBuyFailedEffects(ShopItemPanel pPanel)
	{
		Audio.Play(BuyFailedSound);
		TweenCompat.PunchPosition(pPanel.transform, new Vector3(0.2f, 0, 0), 0.3f);
	}
}
