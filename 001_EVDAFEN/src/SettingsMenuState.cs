using EVDAFEN;
using UnityEngine;

/// <summary>
/// The settings screen ("Settings"): steering by touch or by tilt, which the profile keeps, the
/// way to the credits, rating the game and sharing it on Twitter.
/// </summary>
public class SettingsMenuState : MenuState
{
	public GameObject TouchSelectedMark;
	public GameObject TiltSelectedMark;

	protected override void EnterState(object pExtraParameter)
	{
		ShowControl();
		Invoke("OnEnteredState", TweenInBistates());
	}

	public override void LeaveState()
	{
		Invoke("OnLeftState", TweenOutBistates());
	}

	private void ShowControl()
	{
		bool touch = PlayerProfileRegistry.Instance.ActiveProfile.UseTouchControl;
		TouchSelectedMark.SetActive(touch);
		TiltSelectedMark.SetActive(!touch);
	}

	private void SetTouchControl(bool pUseTouch)
	{
		PlayerProfileRegistry.Instance.ActiveProfile.UseTouchControl = pUseTouch;
		PlayerProfileRegistry.Instance.SaveProfiles();
		ShowControl();
	}

	private void OnTouchButton()
	{
		SetTouchControl(true);
	}

	private void OnTiltButton()
	{
		SetTouchControl(false);
	}

	private void OnCreditsButton()
	{
		MenuStateCollection.SwitchToState("Credits");
	}

	private void OnRateButton()
	{
		LanguageManager lang = LanguageManager.Instance;
		ReviewManager.Instance.AskForReviewNow(lang.GetText("mn_rate_title"), lang.GetText("mn_rate_message"));
	}

	/// <summary>
	/// Signs in to Twitter and posts the game's link; when signing in fails, a message says so.
	/// </summary>
	private void OnShareButton()
	{
		LanguageManager lang = LanguageManager.Instance;
		TwitterManager.Instance.Authorize(pAuthorized =>
		{
			if (pAuthorized)
			{
				TwitterManager.Instance.PostStatusUpdate(lang.GetText("mn_share_text", uFuga.AppStoreURL));
			}
			else
			{
				PopupManager.Instance.ShowMessageWithButton(lang.GetText("mn_share"), lang.GetText("mn_share_failed"), lang.GetText("gn_ok"));
			}
		});
	}

	private void OnBackButton()
	{
		MenuStateCollection.SwitchToState("Start");
	}

	protected override void OnBack()
	{
		OnBackButton();
	}
}
