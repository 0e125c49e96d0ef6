using System;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// A visual representation of a friend object that also connects back to the player object and adjusts for player status.
/// </summary>
public class LeaderboardFriendIcon : MonoBehaviour
{
    public tk2dTextMesh NameText;
    public tk2dTextMesh ScoreText;
    public MeshRenderer Portrait;
    public Texture2D DefaultPortrait;
    public GameObject Marker;

    public float MaxWidth;

    FacebookScoresManager.Entry _entry;

    /// <summary>
    /// Connect this object to a friend object from data layer.
    /// </summary>
    public void SetPlayer(FacebookScoresManager.Entry pEntry)
    {
        if (pEntry == null) throw new ArgumentNullException("pEntry");

        _entry = pEntry;

        NameText.text = _entry.GetFormattedName(NameText, MaxWidth).ToUpper();
        NameText.Commit();
        ScoreText.text = _entry.HighestFloor.ToString("#,0");
        ScoreText.Commit();
        TrySetPortrait();
    }

    void TrySetPortrait()
    {
        // Always unsubscribed first, so this handler stays attached at most once whether it came
        // from SetPlayer or from the event itself.
        _entry.PortraitFetched -= TrySetPortrait;

        if (_entry.ProfilePicture != null)
        {
            Portrait.material.mainTexture = _entry.ProfilePicture;
        }
        else
        {
            Portrait.material.mainTexture = DefaultPortrait;
            // Waits for the portrait to arrive and then runs again to swap it in.
            _entry.PortraitFetched += TrySetPortrait;
        }
    }

    public void SetMarked(bool pIsMarked)
    {
        Marker.SetActive(pIsMarked);
    }
}
