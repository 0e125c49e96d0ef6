/*
 * Runs a popup menu state in which a talking head speaks a message, an optional icon is shown, and
 * one or two buttons appear once speaking ends. EnterState receives a Parameters object and passes
 * it to Setup. The stored parameters are read again when speaking finishes, when the state is left
 * and when a button is clicked. A click or the back action passes the button index to the caller's
 * callback and then hides the popup.
 */
using System;
using EVDAFEN;
using UnityEngine;

public class MessagePopup : MenuState
{
    public tk2dButton[] Buttons;
    public tk2dTextMesh[] ButtonTexts;
    public TutorialTalkingHead TalkingHead;
    public tk2dSprite Icon;
    public TransformBistate IconContainer;

    private Parameters _parameters;

    public float HeadHighPosition = -2.2f;
    public float HeadLowPosition = -6f;

    private void Awake()
    {
        // Subscribed once per object, so OnFinishedSpeaking fires for every message this popup
        // shows.
        TalkingHead.FinishedSpeaking += OnFinishedSpeaking;
    }

    protected override void EnterState(object pExtraParameter)
    {
        _parameters = pExtraParameter as Parameters;
        if (_parameters == null)
        {
            Debug.LogError("Popup state did not get appropriate parameters");
        }
        else
        {
            Setup(_parameters);
        }

        // Runs even when the parameters were missing; the delay is the value TweenInBistates
        // returns.
        Invoke("OnEnteredState", TweenInBistates());
    }

    private void Setup(Parameters pParams)
    {
        // All buttons start hidden and only tween in from OnFinishedSpeaking.
        foreach (var button in Buttons)
            button.GetComponent<TransformBistate>().SnapOut();

        if (pParams.ButtonCount == 1)
        {
            Buttons[0].buttonUpSprite = Buttons[0].buttonDownSprite = Buttons[0].buttonPressedSprite = "btn_small_green";
            Buttons[0].RecalculateStateSprites();
        }
        else if (pParams.ButtonCount == 2)
        {
            // Index 0 is red and index 1 green, matching MakeYesNo, whose labels are No then Yes.
            Buttons[0].buttonUpSprite = Buttons[0].buttonDownSprite = Buttons[0].buttonPressedSprite = "btn_small_red";
            Buttons[0].RecalculateStateSprites();
            Buttons[1].buttonUpSprite = Buttons[1].buttonDownSprite = Buttons[1].buttonPressedSprite = "btn_small_green";
            Buttons[1].RecalculateStateSprites();
        }
        else
        {
            Debug.LogError("Button count must be either 1 or 2");
            // Any other count stops here, leaving the labels, icon and head as they were, with
            // nothing spoken.
            return;
        }

        // ButtonTexts needs at least as many entries as ButtonLabels, since labels are matched to
        // it by index.
        for (int i = 0; i < pParams.ButtonLabels.Length; i++)
        {
            ButtonTexts[i].text = pParams.ButtonLabels[i].ToUpper();
            ButtonTexts[i].ScaleToFit(2.75f);
            ButtonTexts[i].Commit();
        }

        var headTransBistate = TalkingHead.GetComponent<TransformBistate>();

        if (pParams.IconCollection != null && !string.IsNullOrEmpty(pParams.IconName))
        {
            // Don't tween in without an icon to avoid rails being visible
            IconContainer.TweenIn();
            Icon.SwitchCollectionAndSprite(pParams.IconCollection, pParams.IconCollection.GetSpriteIdByName(pParams.IconName));
            Icon.scale = Vector3.one * pParams.IconScale;

            // With an icon, the head sits lower (HeadLowPosition, -6 by default) to make room; the
            // in and out states get the same y.
            headTransBistate.InState.Position.y =
                headTransBistate.OutState.Position.y = HeadLowPosition;
        }
        else
        {
            IconContainer.SnapOut();

            headTransBistate.InState.Position.y =
                headTransBistate.OutState.Position.y = HeadHighPosition;
        }

        // The new positions are applied and then snapped out, so the head starts hidden at them
        // before Speak.
        headTransBistate.ApplyChanges();
        headTransBistate.SnapOut();

        TalkingHead.Speak(pParams.Message);
    }

    private void OnFinishedSpeaking()
    {
        for (int i = 0; i < _parameters.ButtonCount; i++)
        {
            Buttons[i].GetComponent<TransformBistate>().TweenIn();
        }
    }

    public override void LeaveState()
    {
        TalkingHead.Hide();

        // Uses the same test as Setup, so the icon tweens out only when it was tweened in.
        if (_parameters.IconCollection != null && !String.IsNullOrEmpty(_parameters.IconName))
        {
            IconContainer.TweenOut();
        }

        Invoke("OnLeftState", 0.45f);
    }

    private void ButtonClicked(int pIndex)
    {
        // Clicks during a state switch do nothing, not even the callback.
        if (MenuStateCollection.IsSwitchingStates)
            return;

        if (_parameters != null && _parameters.ButtonCallback != null)
        {
            // The callback's bool result is not used.
            _parameters.ButtonCallback(pIndex);
        }

        MenuStateCollection.HidePopup();
        _parameters = null;
    }

    private void Button0Clicked()
    {
        ButtonClicked(0);
    }

    private void Button1Clicked()
    {
        ButtonClicked(1);
    }

    protected override void OnBack()
    {
        // Back acts as the first button: OK in a message, No in a yes/no.
        Button0Clicked();
    }

    public class Parameters
    {
        public String Message;

        public int ButtonCount;
        public String[] ButtonLabels;

        public tk2dSpriteCollectionData IconCollection;
        public String IconName;

        public Func<int, bool> ButtonCallback;

        public float IconScale = 1;

        public static Parameters MakeMessage(string pMessage, Func<int, bool> pButtonCallback, string pOk = null)
        {
            // An empty or null pOk falls back to the text LanguageManager returns for gn_ok.
            return new Parameters()
            {
                Message = pMessage,
                ButtonCount = 1,
                ButtonLabels = new[] { string.IsNullOrEmpty(pOk) ? LanguageManager.Instance.GetText("gn_ok") : pOk },
                ButtonCallback = pButtonCallback,
            };
        }

        public static Parameters MakeYesNo(string pMessage, Func<int, bool> pButtonCallback)
        {
            return new Parameters()
            {
                Message = pMessage,
                ButtonCount = 2,
                ButtonLabels = new[] { LanguageManager.Instance.GetText("gn_no"), LanguageManager.Instance.GetText("gn_yes") },
                ButtonCallback = pButtonCallback,
            };
        }
    }
}
