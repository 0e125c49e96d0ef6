using EVDAFEN;
using UnityEngine;

/// <summary>
/// The settings screen ("Settings"): steering by touch or by tilt, which the profile keeps, and
/// the way to the credits.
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

	private void OnBackButton()
	{
		MenuStateCollection.SwitchToState("Start");
	}

	protected override void OnBack()
	{
		OnBackButton();
	}
}
