/*
 * Logs each dialog request to the Unity console instead of showing it. Where a callback is given,
 * it is called right away: message dialogs get button index 0, and prompts get nulls, the value
 * PopupManager's delegates use for a cancelled prompt.
 */
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Where there is no native dialog: each popup is logged and answered at once as if its first
	/// button (cancel) was pressed, so a caller never waits.
	/// </summary>
	public class DummyPopupManager : PopupManager
	{
		public override void ShowMessageWithButton(string pTitle, string pMsg, string pBtn, MessageCallback pOnResponse = null)
		{
			Debug.Log("PopupManager: " + pTitle + " - " + pMsg + " [" + pBtn + "]");
			if (pOnResponse != null)
				pOnResponse(0);
		}

		public override void ShowMessageWithButtons(string pTitle, string pMsg, string pBtn1, string pBtn2, MessageCallback pOnResponse)
		{
			Debug.Log("PopupManager: " + pTitle + " - " + pMsg + " [" + pBtn1 + "] [" + pBtn2 + "]");
			// With two buttons, index 0 stands for pBtn1 being chosen.
			if (pOnResponse != null)
				pOnResponse(0);
		}

		public override void ShowPrompt(string pTitle, string pMsg, string pPlaceholder, SingleFieldPromptCallback pCallback)
		{
			Debug.Log("PopupManager: prompt " + pTitle + " - " + pMsg);
			// A null text reads to the caller as a cancelled prompt, so code expecting input gets
			// none here.
			if (pCallback != null)
				pCallback(null);
		}

		public override void ShowPromptWithTwoFields(string pTitle, string pMsg, string pPlaceholder1, string pPlaceholder2, DoubleFieldPromptCallback pCallback)
		{
			Debug.Log("PopupManager: prompt " + pTitle + " - " + pMsg);
			if (pCallback != null)
				pCallback(null, null);
		}

		public override void ShowPasswordPrompt(string pTitle, string pMsg, string pPlaceholder, DoubleFieldPromptCallback pCallback)
		{
			Debug.Log("PopupManager: password prompt " + pTitle + " - " + pMsg);
			if (pCallback != null)
				pCallback(null, null);
		}

		public override void ShowLoader(string pText)
		{
			Debug.Log("PopupManager: loader " + pText);
		}

		/// <summary>
		/// ShowLoader only logs, so there is nothing to hide.
		/// </summary>
		public override void HideLoader()
		{
		}
	}
}
