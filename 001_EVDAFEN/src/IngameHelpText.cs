/*
 * Shows a jump reminder when the player stays on the starting floor longer than SecondsUntilShow
 * after a game starts. The first floor the player is placed on records the starting height. Each
 * later landing either stops the reminder, if the floor is higher, or shows it once the delay has
 * passed. The delay is checked only on landings, not by a timer.
 */
using System;
using EVDAFEN;
using UnityEngine;

[RequireComponent(typeof(TransformBistate))]
public class IngameHelpText : MonoBehaviour 
{
    public float SecondsUntilShow;
    public GameContext GameContext;

    private float startedTime;
    private float startHeight;
    private bool isShowing = false;
    private TransformBistate tween;
	
    // Use this for initialization
    void Awake() 
    {
        tween = gameObject.GetComponent<TransformBistate>();
        GameContext.GameStarted   += OnGameStarted;
        GameContext.Player.Movement.PlacedOnFloor += OnPlacedOnFloor;
    }

    void OnPlacedOnFloor(Floor pFloor)
    {
        //First floor
        startHeight = pFloor.OriginalHeight;
        GameContext.Player.Movement.LandedOnFloor += OnLandedOnFloor;
    }

    void OnGameStarted()
    {
        //Start the timer
        tween.SnapOut();
        startedTime = Time.time;
        isShowing = false;
        GameContext.Player.Movement.LandedOnFloor += OnLandedOnFloor;
    }

    void OnLandedOnFloor(Floor pFloor) 
    {
        //Update the floor height so we know the player scored a new floor
        if(startHeight < pFloor.OriginalHeight) 
        {
            Stop();
            return;
        }

        // isShowing keeps Show from running again on later landings in the same game.
        if(!isShowing && startedTime + SecondsUntilShow < Time.time) 
        {
            Show();
        }
    }

    void Stop()
    {
        //Stop trying to show the jump tutorial
        GameContext.Player.Movement.LandedOnFloor -= OnLandedOnFloor;
        tween.TweenOut();
    }
    

    void Show()
    {
        isShowing = true;
        tween.TweenIn();
        // Marks the tutorial as seen and logs a metrics event with the total games played.
        GameContext.HasSeenJumpTutorial = true;
        IcyTowerMetrics.LogEvent("JumpTutorial", IcyTowerMetrics.StandardParams.TotalGamesPlayed);

        var text = gameObject.GetComponentInChildren<tk2dTextMesh>();
        if(text != null)
        {
            // Profiles using touch control get the key with "_touch" appended.
            text.text = LanguageManager.Instance.GetText("tu_reminder_1" + (PlayerProfileRegistry.Instance.ActiveProfile.UseTouchControl ? "_touch" : String.Empty));
            text.WordWrap(10);
        }else
        {
            Debug.LogWarning("Can't locate help text object");
        }
    }
}
