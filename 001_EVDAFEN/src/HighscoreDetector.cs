/*
 * Celebrates the first landing in a game above the profile's all-time highest floor: it places and
 * plays a particle effect above the screen top, plays a sound, shows a popup, raises
 * HighscoreBroken and logs a metrics event. Start subscribes to game start and floor landings, and
 * each game start reloads the record.
 */
using EVDAFEN;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HighscoreDetector : MonoBehaviour
{
    public Camera GameCamera;
    public GameContext GameContext;
    public TransformBistate Popup;
    public Transform HighscoreParticles;
    public AudioClip SoundEffect;
    private int _previousRecord;
    /// <summary>
    /// A single instance cloned from the HighscoreParticles prefab in Start and reused for every
    /// celebration.
    /// </summary>
    private Transform _highscoreParticles;
    public event Action HighscoreBroken;

    protected void Start()
    {
        this._highscoreParticles = (Transform)UnityEngine.Object.Instantiate(this.HighscoreParticles);
        this.GameContext.GameStarted += new Action(this.OnGameStarted);
        this.GameContext.Player.Movement.LandedOnFloor += new Action<Floor>(this.OnLandedOnFloor);
    }

    protected void OnGameStarted()
    {
        this._previousRecord = PlayerProfileRegistry.Instance.ActiveProfile.AlltimeHighestFloor;
    }

    protected void OnLandedOnFloor(Floor pFloor)
    {
        // A stored record of 0 never triggers, and setting it to 0 afterwards limits the
        // celebration to one per game.
        if (this._previousRecord != 0 && pFloor.OriginalLevel > this._previousRecord)
        {
            this._previousRecord = 0;
            float x = 0f;
            // Screen point (0, Screen.height) is the top-left corner; converting it gives the
            // world y of the top edge, and the particles start 4 units higher.
            float y = Screen.height;
            float topEdgeY = this.GameCamera.ScreenToWorldPoint(new Vector3(x, y, this.GameCamera.transform.position.z)).y;
            this._highscoreParticles.transform.position = Vector3.up * (topEdgeY + 4f);
            ParticleSystem[] particleSystems = this._highscoreParticles.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].Play(true);
            }
            Audio.Play(this.SoundEffect);
            this.Popup.TweenIn();
            // Invoke calls HidePopup by name after the In state's TransitionTime plus
            // TransitionDelay, so renaming the method breaks the hide.
            base.Invoke("HidePopup", this.Popup.InState.TransitionTime + this.Popup.InState.TransitionDelay);
            if (this.HighscoreBroken != null)
            {
                this.HighscoreBroken();
            }
            IcyTowerMetrics.LogEvent("Highscore", new Dictionary<string, string>
            {
                {
                    "NumBoosters",
                    this.GameContext.CurrentGameParameters.GetEnabledBoosterCount().ToString()
                }
            }, IcyTowerMetrics.StandardParams.PaidTiers | IcyTowerMetrics.StandardParams.BestFloor | IcyTowerMetrics.StandardParams.TotalGamesPlayed | IcyTowerMetrics.StandardParams.Rank | IcyTowerMetrics.StandardParams.ConnectedToFacebook | IcyTowerMetrics.StandardParams.CurrentCoins | IcyTowerMetrics.StandardParams.LifetimeCoins | IcyTowerMetrics.StandardParams.StartFloor);
        }
    }

    protected void HidePopup()
    {
        this.Popup.TweenOut();
    }
}
