/*
 * Shows a brief popup naming a friend whose best floor the player has just passed, but only once
 * the player's own high score has been broken this round. GameStarting hides the popup, clears the
 * state and snapshots the friend scores in ascending order. HighscoreBroken arms the popup. Update
 * then compares the round's highest floor with the last floor it saw and announces the first
 * friend whose score lies in between.
 */
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;

public class BeatFriendPopup : MonoBehaviour
{
    public GameContext GameContext;
    public HighscoreDetector HighscoreDetector;

    public MeshRenderer Portrait;

    public tk2dTextMesh Text;
    public float MaximumTextWidth;

    public Texture2D DefaultPortraitTexture;

    private TransformBistate _transformBistate;

    private int _lastSeenFloor;
    /// <summary>
    /// Sorted ascending, so the first match found in Update is the lowest friend score that was
    /// passed.
    /// </summary>
    private IList<FacebookScoresManager.Entry> _sortedScores;

    private bool _hiscoreBroken;

    private void Awake()
    {
        GameContext.GameStarting += OnGameStarting;
        HighscoreDetector.HighscoreBroken += OnHighscoreBroken;

        _transformBistate = GetComponent<TransformBistate>();
    }

    private void OnGameStarting()
    {
        _sortedScores = FacebookScoresManager.Instance.EntriesByScoreAscending;

        _transformBistate.SnapOut();
        _lastSeenFloor = 0;
        _hiscoreBroken = false;
    }

    private void OnHighscoreBroken()
    {
        _hiscoreBroken = true;
    }

    private void Update()
    {
        // Runs only when the round's highest floor rises. For example, going from floor 10 to
        // floor 12 checks friends whose best floors are 10 or 11.
        if (GameContext.HighestFloorLevelThisRound > _lastSeenFloor)
        {
            if (_hiscoreBroken)
            {
                foreach (FacebookScoresManager.Entry entry in _sortedScores)
                {
                    if (entry.HighestFloor >= _lastSeenFloor && entry.HighestFloor < GameContext.HighestFloorLevelThisRound)
                    {
                        if (entry == FacebookScoresManager.Instance.MyEntry) continue; // don't beat yourself

                        Text.text = LanguageManager.Instance.GetText("ig_beat_friend", entry.GetFormattedName(Text, 10000));
                        Text.ScaleToFit(MaximumTextWidth);
                        Text.Commit();

                        if (entry.ProfilePicture != null)
                        {
                            Portrait.material.mainTexture = entry.ProfilePicture;
                        }
                        else
                        {
                            Portrait.material.mainTexture = DefaultPortraitTexture;
                        }

                        // The float returned by TweenIn, plus one second, is the delay before
                        // TweenOut is invoked by name.
                        _transformBistate.Invoke("TweenOut", _transformBistate.TweenIn() + 1.0f);

                        // Only one friend is announced per rise, even if several were passed.
                        break;
                    }
                }
            }

            // This is updated even before the high score is broken, so floors climbed before that
            // point are never announced later.
            _lastSeenFloor = GameContext.HighestFloorLevelThisRound;
        }
    }
}
