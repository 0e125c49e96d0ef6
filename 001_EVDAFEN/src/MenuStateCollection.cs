/*
 * Keeps named menu states and popups, found under two container objects, and switches between them
 * one at a time. A switch exits the active state and waits for its LeftState event. It then
 * deactivates that state and, on the next frame, enters the next one. The switch counts as in
 * progress until the new state raises EnteredState. At most one popup is shown at once, over its
 * own background and click blocker. On start, all states are hidden one frame later, and
 * StartingState is entered after a further 0.5 seconds of real time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

using uFrame = EVDAFEN.uFuga;

public class MenuStateCollection : MonoBehaviour
{
	public string StartingState;
	
	public BackgroundFade Background;

	public BackgroundFade PopupBackground;

	public GameObject PopupClickBlocker;

	public InventoryCoinCounter CoinCounter;

	public GameObject StateContainer;

    public GameObject PopupContainer;
	
	protected MenuState _activeState;

	/// <summary>
	/// Non-null only while a switch is in progress; OnEnteredActiveState clears it.
	/// </summary>
	protected MenuState _nextState;
	
	protected MenuState _previousState;

	protected MenuState _activePopup;

	protected object _nextStateParameter;
	
	protected Dictionary<string, MenuState> _subStates = new Dictionary<string, MenuState>();

    protected Dictionary<string, MenuState> _popupStates = new Dictionary<string, MenuState>();
	
	public MenuState ActivePopup 
	{
		get { return _activePopup; }
	}
	
	/// <summary>
	/// Write-only property. Besides tweening the counter in or out, it hides the "get more" button
	/// and disables the counter's own button when the active state does not want it.
	/// </summary>
	public bool IsCoinCounterVisible
	{
		set
        {
            if (value)
            {
                CoinCounter.GetComponent<TransformBistate>().TweenIn();
            }
            else
            {
                CoinCounter.GetComponent<TransformBistate>().TweenOut();
            }

            if (_activeState != null)
            {
                if (!_activeState.WantsGetMoreCoinsButton)
                {
                    CoinCounter.GetMoreButton.SnapOut();
                }

                CoinCounter.GetComponent<tk2dButton>().enabled = _activeState.WantsGetMoreCoinsButton;
            }
        }
	}

	public bool HasActiveState
	{
		get
		{
			return _activeState != null;
		}
	}

	public MenuState ActiveState
	{
		get
		{
			return _activeState;
		}
	}

	public bool IsSwitchingStates
	{
		get
		{
			return _nextState != null;
		}
	}

	public string PreviousStateName
	{
		get
		{
			if (_previousState == null)
			{
				return string.Empty;
			}
			return _previousState.Name;
		}
	}
	
	protected void Awake()
	{
		var subs = StateContainer.GetComponentsInChildren<MenuState>(true);
		foreach (var state in subs)
		{
			// Dictionary.Add throws on a repeated name, so every state under the container needs a
			// unique Name.
			_subStates.Add(state.Name, state);
			state.OnTakeOwnership(this);
		}

	    var popups = PopupContainer.GetComponentsInChildren<MenuState>(true);
	    foreach (var popup in popups)
	    {
	        _popupStates.Add(popup.Name, popup);
            popup.OnTakeOwnership(this);
	    }
	}

    protected void Start()
    {
        // The work is delayed one frame, so it runs after the other objects' Start calls in this
        // frame.
        uFrame.Instance.DelayToNextFrame(() => {
			foreach(var subState in _subStates)
			{
				subState.Value.gameObject.SetActive(false);
			}
			
			if(!string.IsNullOrEmpty(StartingState))
			{
                StartCoroutine(CoEnteringStartingState(0.5F));
			}
		});
    }
	
	private IEnumerator CoEnteringStartingState(float pSeconds)
	{
		// The wait uses real time, so a Time.timeScale of 0 does not delay the first state.
		var timeToCall = Time.realtimeSinceStartup + pSeconds;
		while(Time.realtimeSinceStartup < timeToCall)
		{
			yield return 0;
		}
		EnterStartingState();
	}

	protected void EnterStartingState()
	{
		SwitchToState(StartingState);
	}
	
	/// <summary>
	/// Showing a second popup or an unknown name only logs an error and leaves the current popup in
	/// place.
	/// </summary>
	public void ShowPopup(string pPopupName, object pExtraParameter = null)
	{
		if (_activePopup != null)
		{
			Debug.LogError("Already showing a popup");
			return;
		}
		
		MenuState state = GetPopupState(pPopupName);
		if (state == null)
		{
			Debug.LogError("No such popup: " + pPopupName);
			return;
		}
		
		_activePopup = state;
		_activePopup.transform.localPosition = Vector3.zero;
		
		_activePopup.GoToState(pExtraParameter);
		PopupClickBlocker.SetActive(true);
		PopupBackground.ShouldBeVisible = true;
	}
	
	public void HidePopup()
	{
		if (_activePopup == null)
		{
			Debug.LogWarning("No active popup");
			return;
		}
		_activePopup.ExitState();
		_activePopup = null;
		PopupBackground.ShouldBeVisible = false;
		
		// The click blocker is turned off one frame after the popup exits, so input stays blocked
		// for the rest of this frame.
		uFrame.Instance.DelayToNextFrame(() => {
			PopupClickBlocker.SetActive(false);
		});
	}

	/// <summary>
	/// A request made while a switch is in progress is dropped with a warning. An unknown name
	/// throws. Asking for the state that is already active does nothing. With no active state, the
	/// next state is entered at once.
	/// </summary>
	public void SwitchToState(string pStateName, object pExtraParameter = null)
	{
		if (IsSwitchingStates)
		{
			Debug.LogWarning(string.Format(
				"Can't switch states in the middle of switching states (switching from {0} to {1})",
				_activeState ? _activeState.Name : "<???>",
				_nextState ? _nextState.Name : "<???>"));
			return;
		}

		MenuState state = GetState(pStateName);
		
		if (state == null)
		{
			throw new InvalidOperationException("There is no state with the name \"" + pStateName + "\"");
		}

		if (state == _activeState)
		{
			return;
		}
		
		_nextState = state;
		_nextStateParameter = pExtraParameter;

		if (_activeState != null)
		{
			// The handler is attached before ExitState is called, so a LeftState event raised
			// during that call is still caught.
			_activeState.LeftState += OnLeftActiveState;
			_activeState.ExitState();
		}
		else
		{
			EnterNextState();
		}
	}
	
	/// <summary>
	/// Leaves the active state without choosing a next one. Unless a switch is already in progress,
	/// EnterNextState then finds _nextState null and clears the active state.
	/// </summary>
	public void ExitState()
	{
		if (IsSwitchingStates)
		{
			Debug.LogWarning(string.Format(
				"Can't switch states in the middle of switching states (switching from {0} to {1})",
				_activeState ? _activeState.Name : "<???>",
				_nextState ? _nextState.Name : "<???>"));
		}
		if (_activeState != null)
		{
			_activeState.LeftState += OnLeftActiveState;
			_activeState.ExitState();
		}
	}

	private void OnLeftActiveState()
	{
		_activeState.LeftState -= OnLeftActiveState;
		_previousState = _activeState;
		// The left state is put back at its start position before it is deactivated, so it is
		// ready for its next entry.
		_previousState.transform.position = _previousState.StartPosition;
		_previousState.gameObject.SetActive(false);
		
		// Entering the next state waits one frame after the old one is deactivated.
		uFrame.Instance.DelayToNextFrame(EnterNextState);
	}

	private void EnterNextState()
	{
		if (_nextState != null)
		{
			_activeState = _nextState;
			_activeState.gameObject.SetActive(true);
			_activeState.transform.localPosition = Vector3.zero;
			_activeState.EnteredState += OnEnteredActiveState;
			_activeState.GoToState(_nextStateParameter);
			Background.ShouldBeVisible = _activeState.WantsDarkBackground;
			// The setter reads _activeState, which is already the new state at this point.
			IsCoinCounterVisible = _activeState.WantsCoinCounter;
			SleepModeController.Instance.IsSleepingAllowed = !_activeState.DisallowSleep;
			uFrame.Storage.temporary.Set("CurrentState", _activeState.Name, true);
		}
		else
		{
			_activeState = null;
			IsCoinCounterVisible = false;
		}
	}
	
	private void OnEnteredActiveState()
	{
		_activeState.EnteredState -= OnEnteredActiveState;
		// Clearing _nextState ends the switch, so SwitchToState accepts requests again.
		_nextState = null;
		_nextStateParameter = null;
	}

	private MenuState GetState(string pStateName)
	{
		MenuState state;
		if (_subStates.TryGetValue (pStateName, out state))
		{
			return state;
		}
		return null;
	}

    private MenuState GetPopupState(string pStateName)
    {
        MenuState state;
		if (_popupStates.TryGetValue(pStateName, out state))
        {
            return state;
        }
        return null;
    }

	
	/// <summary>
	/// Switches to the coin tab only if a "MyStuff" state exists and is a MyStuffMenuState; the
	/// active state is not changed.
	/// </summary>
	private void OnCoinCounterClicked()
	{
		var myStuffState = GetState("MyStuff") as MyStuffMenuState;
		if (myStuffState != null)
		{
			myStuffState.SwitchToCoinTab();
		}
	}
}
