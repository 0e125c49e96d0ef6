using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// The index of the button pressed: 0 for the first.
	/// </summary>
	public delegate void MessageCallback(int pButtonIndex);

	/// <summary>
	/// The text entered, or null when the prompt was cancelled.
	/// </summary>
	public delegate void SingleFieldPromptCallback(string pText);

	/// <summary>
	/// The texts entered, or nulls when the prompt was cancelled.
	/// </summary>
	public delegate void DoubleFieldPromptCallback(string pText1, string pText2);

	/// <summary>
	/// The platform's native dialogs: messages, prompts and a loader.
	/// </summary>
	public abstract class PopupManager
	{
		private static PopupManager _instance;

		/// <summary>
		/// The iOS manager on an iPhone; elsewhere, where there is no native dialog, the dummy one.
		/// </summary>
		public static PopupManager Instance
		{
			get
			{
				if (_instance == null)
				{
					if (Application.platform == RuntimePlatform.IPhonePlayer)
						_instance = new iOSPopupManager();
					else
						_instance = new DummyPopupManager();
				}
				return _instance;
			}
		}

		public abstract void ShowMessageWithButton(string pTitle, string pMsg, string pBtn, MessageCallback pOnResponse = null);

		public abstract void ShowMessageWithButtons(string pTitle, string pMsg, string pBtn1, string pBtn2, MessageCallback pOnResponse);

		public abstract void ShowPrompt(string pTitle, string pMsg, string pPlaceholder, SingleFieldPromptCallback pCallback);

		public abstract void ShowPromptWithTwoFields(string pTitle, string pMsg, string pPlaceholder1, string pPlaceholder2, DoubleFieldPromptCallback pCallback);

		public abstract void ShowPasswordPrompt(string pTitle, string pMsg, string pPlaceholder, DoubleFieldPromptCallback pCallback);

		public abstract void ShowLoader(string pText);

		public abstract void HideLoader();
	}
}
