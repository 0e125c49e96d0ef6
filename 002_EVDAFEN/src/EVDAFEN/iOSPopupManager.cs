/*
 * Popup manager whose constructor makes sure one GameObject named EtceteraManager, carrying an
 * EtceteraManager component, exists in the scene; the lookup by name keeps a second manager from
 * creating a duplicate. Every message, prompt and loader method has an empty body, so nothing is
 * shown and the given callbacks are never invoked.
 */
using UnityEngine;

namespace EVDAFEN
{
    public class iOSPopupManager : PopupManager
    {
        public iOSPopupManager()
        {
            if (GameObject.Find("EtceteraManager") == null)
            {
                GameObject etceteraContainer = new GameObject("EtceteraManager");
                etceteraContainer.AddComponent<EtceteraManager>();
        	}
        }

        public override void ShowMessageWithButton(string pTitle, string pMsg, string pBtn, MessageCallback pOnResponse)
        {
        }

        public override void ShowMessageWithButtons(string pTitle, string pMsg, string pBtn1, string pBtn2, MessageCallback pOnResponse)
        {
        }

        public override void ShowPrompt(string pTitle, string pMsg, string pPlaceholder, SingleFieldPromptCallback pCallback)
        {
        }
        
        public override void ShowPromptWithTwoFields(string pTitle, string pMsg, string pPlaceholder1, string pPlaceholder2, DoubleFieldPromptCallback pCallback)
        {
        }

        public override void ShowPasswordPrompt(string pTitle, string pMsg, string pPlaceholder, DoubleFieldPromptCallback pCallback)
        {
        }
        
        public override void ShowLoader(string pText)
        {
        }
    
        public override void HideLoader()
        {
        }
    }
}
