/*
 * Fills a draggable container with ranked friend icons and rank numbers from the Facebook scores
 * list. When that is not possible, it shows a loading spinner or a can't-connect message instead.
 * Each show call first destroys everything built before. AddIcon then creates a placement and an
 * icon per entry, spaced along the container's axis, and widens the container's drag limit. The
 * player's own entry is marked, and the container scrolls near it.
 */
using System;
using EVDAFEN;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Container for a collection of icons and placement text.
/// </summary>
public class LeaderboardTray : MonoBehaviour
{
    /// <summary>
    /// Pairs a created icon with the score entry it shows.
    /// </summary>
    class LeaderboardEntry
    {
        public LeaderboardFriendIcon Icon;
        public FacebookScoresManager.Entry Entry;
    }

    public LeaderboardFriendIcon IconPrefab;
    public LeaderboardFriendPlacement PlacementPrefab;

    List<LeaderboardEntry> _icons = new List<LeaderboardEntry>();
    private List<LeaderboardFriendPlacement> _placements = new List<LeaderboardFriendPlacement>();

    public DraggableContainer Container;
    
    public LoadingSpinner LoadingSpinner;
    public tk2dTextMesh CantConnectText;
    public float ApertureSize;
    public float Spacing;

    public void ShowLoading()
    {
        Clear();
        LoadingSpinner.gameObject.SetActive(true);
        CantConnectText.gameObject.SetActive(false);
    }

    public void ShowLeaderboard()
    {
        Clear();
        LoadingSpinner.gameObject.SetActive(false);

        // The message appears when there are no entries, or, outside the editor, when the profile
        // is not connected to Facebook.
        if ((!PlayerProfileRegistry.Instance.ActiveProfile.IsConnectedToFacebook && !Application.isEditor) || FacebookScoresManager.Instance.AllEntries.Count == 0)
        {
            CantConnectText.gameObject.SetActive(true);
            return;
        }
        else
        {
            CantConnectText.gameObject.SetActive(false);
        }

        int myIndex = -1;
        foreach (FacebookScoresManager.Entry entry in FacebookScoresManager.Instance.EntriesByScore)
        {
            AddIcon(entry);

            if (entry == FacebookScoresManager.Instance.MyEntry)
            {
                _icons[_icons.Count - 1].Icon.SetMarked(true);
                myIndex = _icons.Count - 1;
            }
        }
        // Scrolls so the player's icon sits two slots from the start; for example, index 5 with
        // Spacing 1 moves to 3.
        if (myIndex >= 0)
            Container.MoveTo((myIndex - 2) * Spacing);
    }
    
    protected void AddIcon(FacebookScoresManager.Entry pEntry)
	{
        // create a new placement
        LeaderboardFriendPlacement placement = Instantiate(PlacementPrefab) as LeaderboardFriendPlacement;
        // Ranks start at 1 and follow the order in which entries come from EntriesByScore.
        placement.SetPlacement(_icons.Count + 1);
        placement.transform.parent = Container.transform;
        placement.transform.localPosition = GetPositionForIndex(_icons.Count);
        _placements.Add(placement);

        // create a new icon
        LeaderboardFriendIcon icon = Instantiate(IconPrefab) as LeaderboardFriendIcon;

        icon.SetPlayer(pEntry);
        icon.SetMarked(false);
        icon.transform.parent = Container.transform;
        icon.transform.localPosition = GetPositionForIndex(_icons.Count);

        LeaderboardEntry entry = new LeaderboardEntry();
        entry.Entry = pEntry;
        entry.Icon = icon;
        _icons.Add(entry);

        // The drag limit is the length of all icons minus the aperture, less 0.95, and never below
        // zero. For example, 10 icons at Spacing 1 with ApertureSize 4 give 5.05.
        Container.MaximumOffset = Mathf.Max(0f, GetAperturePosition(_icons.Count) - 0.95f);
	}

    /// <summary>
    /// Horizontal trays grow to the right and vertical trays grow downward; any other axis puts
    /// everything at the origin.
    /// </summary>
    Vector3 GetPositionForIndex(int pIndex)
    {
        if (Container.Axis == DraggableContainer.DragAxis.Horizontal)
        {
            return new Vector3(pIndex * Spacing, 0, 0);
        }
        else if (Container.Axis == DraggableContainer.DragAxis.Vertical)
        {
            return new Vector3(0, -pIndex * Spacing, 0);
        }
        else return Vector3.zero;
    }

	/// <summary>
	/// Destroying both sets of objects and emptying the lists makes a rebuilt tray start ranking
	/// from 1 again.
	/// </summary>
	public void Clear()
	{
	    foreach (LeaderboardEntry entry in _icons)
	    {
	        Destroy(entry.Icon.gameObject);
	    }
	    _icons.Clear();

	    foreach (LeaderboardFriendPlacement placement in _placements)
	    {
            Destroy(placement.gameObject);
	    }
	    _placements.Clear();
	}

    float GetAperturePosition(int placement)
    {
        return placement * Spacing - ApertureSize;
    }
}
