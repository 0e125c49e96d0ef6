using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using EVDAFEN;

/// <summary>
/// Keeps up to MaxSimultaneousStunts stunt instances as children of this object, mirroring the
/// active stunt ids in the profile's StuntsProgress.
/// </summary>
public class StuntManager : MonoBehaviour
{
    private enum EligibilityThreshold
    {
        Strict = 0, // avoid stunts we don't have a good match for
        Loose = 1 // go with whatever stunt we have left, return failure at the end
    }



    #region Fields

    public GameContext GameContext;

    /// <summary>
    /// Simulating stunts might prevent us from actually progressing ourselves, so we only update our stunt status when it is enabled.
    /// </summary>
    private bool _isEnabled;

    private List<Stunt> _activeStunts = new List<Stunt>();

    public event Action<Stunt> StuntCompleted;

    #endregion



    #region Properties

    public int MaxSimultaneousStunts
    {
        get
        {
            // Only one slot is available until at least one stunt id has a completion entry in the
            // profile.
            return HasShownTutorial ? 3 : 1;
        }
    }

    public bool HasCompletedStunts
    {
        get
        {
            foreach (Stunt stunt in _activeStunts)
            {
                if (stunt.IsCompleted)
                    return true;
            }
            return false;
        }
    }

    public Stunt GetFirstCompletedStunt()
    {
        foreach (Stunt stunt in _activeStunts)
        {
            if (stunt.IsCompleted)
                return stunt;
        }
        return null;
    }

    public bool IsEnabled
    {
        get
        {
            return _isEnabled;
        }
        set
        {
            _isEnabled = value;
        }
    }

    public IEnumerable<Stunt> ActiveStunts
    {
        get
        {
            return _activeStunts;
        }
    }

    public IEnumerable<Stunt> CompletedStunts
    {
        get
        {
            var results = new List<Stunt>();
            foreach (Stunt stunt in _activeStunts)
            {
                if (stunt.IsCompleted)
                    results.Add(stunt);
            }
            return results;
        }
    }

    #endregion



    /// <summary>
    /// Completed stunts are unsubscribed and destroyed, and the freed slots are refilled straight
    /// away.
    /// </summary>
    public void RemoveCompletedStunts()
    {
        var newList = new List<Stunt>();

        foreach (Stunt stunt in _activeStunts)
        {
            if (stunt.IsCompleted)
            {
                stunt.Completed -= OnStuntCompleted;
                Destroy(stunt.gameObject);
            }
            else
            {
                newList.Add(stunt);
            }
        }

        // set new list
        _activeStunts = newList;

        FillUpStunts();
    }

    /// <summary>
    /// Clears the "new" status off of all active stunts.
    /// </summary>
    public void ClearNewStatus()
    {
        foreach (Stunt stunt in _activeStunts)
            stunt.IsNew = false;
    }

    /// <summary>
    /// Clears the list and rebuilds it from the active ids in the profile, then tops up the free
    /// slots.
    /// </summary>
    public void Reload()
    {
        // Clear ourselves out and load the active stunts from the profile again
        foreach (Stunt stunt in _activeStunts)
        {
            stunt.Completed -= OnStuntCompleted;
            Destroy(stunt.gameObject);
        }
        _activeStunts.Clear();
        LoadActiveStuntsFromProfile();
    }



    #region MonoBehaviour

    void Start()
    {
        GameContext.GameStarting += OnGameStarted;

        LoadActiveStuntsFromProfile();
    }

    #endregion

    /// <summary>
    /// Stunts are only started when enabled, so simulated sessions don't advance real stunt
    /// progress.
    /// </summary>
    private void OnGameStarted()
    {
        // Don't tell the stunts that the game is starting if stunts are disabled
        if (!_isEnabled)
            return;

        foreach (Stunt stunt in _activeStunts)
            stunt.StartGame(GameContext);
    }

    public bool HasShownTutorial
    {
        get
        {
            // This counts stunt ids that have a completion entry, including entries whose count is
            // 0, rather than total completions.
            return PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress.CompletedStuntsCount >= 1;
        }
    }

    private void LoadActiveStuntsFromProfile()
    {
        StuntsProgress stuntProgress = PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress;

        // Avoid modifying the original enumerable while iterating by making a copy first
        var activeStuntIds = new List<string>(stuntProgress.ActiveStuntIds);

        // create object instances for all stunts
        foreach (string id in activeStuntIds)
        {
            var stunt = ScriptableDatabase<StuntDatabase>.Instance.FindStunt(id);
            if (stunt == null)
            {
                Debug.LogWarning("Player has progress in a stunt that doesn't exist in the database");
                // Drops the unknown id from the profile so it isn't loaded again. Its slot is then
                // filled by FillUpStunts.
                stuntProgress.AbandonStunt(id);
                continue;
            }
            else
            {
                ActivateStunt(stunt);
            }
        }

        FillUpStunts();
    }

    private void ActivateStunt(Stunt pPrefab)
    {
        var stunt = Instantiate(pPrefab) as Stunt;
        if (stunt == null)
        {
            Debug.LogError("Couldn't instantiate stunt somehow");
            return;
        }

        stunt.transform.parent = this.transform;

        // Only a stunt that can be completed is kept and listened to.
        if (stunt.IsPossibleToComplete)
        {
            stunt.Completed += OnStuntCompleted;
            _activeStunts.Add(stunt);
        }
        else
        {
            // Stunt can't be completed under any circumstance, automatically abandon stunt
            StuntsProgress stuntProgress = PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress;
            stuntProgress.AbandonStunt(stunt.Id);
            // Raising the count takes the stunt out of the balance check in IsEligibleStunt, which
            // only accepts stunts at the lowest count. Without it, FillUpStunts could pick the
            // same stunt again on every pass.
            stuntProgress.SetCompleteCount(stunt.Id, stuntProgress.GetCompleteCount(stunt.Id) + 1);
            Destroy(stunt.gameObject);
        }
    }

    private void OnStuntCompleted(Stunt pStunt)
    {
        // Unsubscribes first, so each instance raises StuntCompleted at most once.
        pStunt.Completed -= OnStuntCompleted;
        if (StuntCompleted != null)
        {
            StuntCompleted(pStunt);
        }
    }

    public void LeftMyStuff()
    {
        foreach (Stunt stunt in _activeStunts)
        {
            stunt.OnLeftMyStuff();
        }
    }

    public void CashedRewardToken()
    {
        foreach (Stunt stunt in _activeStunts)
        {
            stunt.OnCashedRewardToken();
        }
    }

    public void SignalStuntSkipped(Stunt pStunt)
    {
        foreach (Stunt stunt in _activeStunts)
        {
            stunt.OnSkippedStunt(pStunt);
        }
    }

    /// <summary>
    /// Lifts any stunt more than one completion behind the leader up to leader minus one. Example:
    /// counts 5, 2, 4 become 5, 4, 4. Saves only if something changed.
    /// </summary>
    public void ResyncCompleteCounts()
    {
        // Re-sync complete counts so we don't end up with unfair completion
        StuntsProgress stuntProgress = PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress;
        int maxCount = 0;
        foreach (Stunt s in ScriptableDatabase<StuntDatabase>.Instance.AllStunts)
        {
            maxCount = Mathf.Max(maxCount, stuntProgress.GetCompleteCount(s.Id));
        }
        bool didSet = false;
        foreach (Stunt s in ScriptableDatabase<StuntDatabase>.Instance.AllStunts)
        {
            if (stuntProgress.GetCompleteCount(s.Id) < (maxCount - 1))
            {
                Debug.Log(string.Format("Resyncing stunt {0}: From {1} to {2}", s.Id, stuntProgress.GetCompleteCount(s.Id), maxCount - 1));
                didSet = true;
                stuntProgress.SetCompleteCount(s.Id, maxCount - 1);
            }
        }
        if (didSet)
        {
            PlayerProfileRegistry.Instance.SaveProfiles();
        }
    }

    /// <summary>
    /// Fills up the stunt slots with stunts that are eligible.
    /// The next stunt will be picked in the following order
    /// * With a single slot: the first strictly eligible stunt
    /// * An accumulate stunt, if none is active yet
    /// * A strictly eligible stunt from a category that is not active yet
    /// * Any strictly eligible stunt
    /// * Any loosely eligible stunt
    /// </summary>
    public void FillUpStunts()
    {
        var progress = PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress;

        bool shouldSave = false;

        // Attempt to resync counts when possible in this situation to avoid "bunching up"
        ResyncCompleteCounts();

        // Check if we already have a stunt in the accumulate category
        bool hasAccumulate = false;
        foreach (Stunt s in _activeStunts)
        {
            if (s.Category == Stunt.StuntCategory.Accumulate)
            {
                hasAccumulate = true;
                break;
            }
        }
        
        Debug.Log("StuntManager: Pre-refill, we have the following stunts: " + EnumerableExtensions.Join(", ", PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress.ActiveStuntIds));
        // Each pass activates one pick or stops. A pick that ActivateStunt rejects does not fill a
        // slot, so the loop tries again with that stunt's count raised.
        while (_activeStunts.Count < MaxSimultaneousStunts)
        {
            Stunt pick = null;

            // Tier 0: Early-game with a single stunt slot - pick the first strictly eligible stunt
            if (pick == null && MaxSimultaneousStunts == 1)
            {
                foreach (Stunt candidate in ScriptableDatabase<StuntDatabase>.Instance.AllStunts)
                {
                    if (IsEligibleStunt(candidate, EligibilityThreshold.Strict))
                    {
                        pick = candidate;
                        break;
                    }
                }
            }

            // Tier 1: Accumulation: Pick an accumulate stunt if we don't already have an accumulate stunt
            if (pick == null && !hasAccumulate)
            {
                // Only the first five strictly eligible stunts, in database order, are checked for
                // an accumulate stunt.
                const int tries = 5;
                int t = tries;
                foreach (Stunt candidate in ScriptableDatabase<StuntDatabase>.Instance.AllStunts)
                {
                    if (IsEligibleStunt(candidate, EligibilityThreshold.Strict))
                    {
                        t--;
                        if (candidate.Category == Stunt.StuntCategory.Accumulate)
                        {
                            pick = candidate;
                            hasAccumulate = true;
                            break;
                        }
                    }
                    if (t <= 0)
                        break;
                }
            }

            // Tier 2: Try to pick any stunt that is strictly eligible and isn't from the same category
            if (pick == null)
            {
                // As in tier 1, no more than five strictly eligible candidates are considered.
                const int tries = 5;
                int t = tries;
                foreach (Stunt candidate in ScriptableDatabase<StuntDatabase>.Instance.AllStunts)
                {
                    if (t <= 0)
                        break;
                    if (IsEligibleStunt(candidate, EligibilityThreshold.Strict))
                    {
                        t--;
                        bool proceed = true;
                        foreach (Stunt active in _activeStunts)
                        {
                            if (active.Category == candidate.Category)
                            {
                                proceed = false;
                                break;
                            }
                        }

                        if (proceed)
                        {
                            pick = candidate;
                            break;
                        }
                    }
                }
            }

            // Tier 3: Try to pick any stunt and accept it because we're running low on variety
            if (pick == null)
            {
                foreach (Stunt candidate in ScriptableDatabase<StuntDatabase>.Instance.AllStunts)
                {
                    if (IsEligibleStunt(candidate, EligibilityThreshold.Strict))
                    {
                        pick = candidate;
                        break;
                    }
                }
            }

            // Tier 4: Pick anything
            if (pick == null)
            {
                foreach (Stunt candidate in ScriptableDatabase<StuntDatabase>.Instance.AllStunts)
                {
                    if (IsEligibleStunt(candidate, EligibilityThreshold.Loose))
                    {
                        pick = candidate;
                        break;
                    }
                }
            }

            if (pick != null)
            {
                // The stunt is begun in the profile before it is instantiated, so HasActiveStunt
                // already excludes it on the next pass. ActivateStunt abandons it again if it
                // can't be completed.
                progress.BeginStunt(pick.Id);
                ActivateStunt(pick);
                shouldSave = true;
            }
            else
            {
                // Nothing is eligible even loosely, so the remaining slots are left empty.
                break;
            }
        }
        
        if (shouldSave)
            PlayerProfileRegistry.Instance.SaveProfiles();
    }

    private bool IsEligibleStunt(Stunt pStunt, EligibilityThreshold pThreshold)
    {
        var stuntProgress = PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress;
        
        if (stuntProgress.HasActiveStunt(pStunt.Id))
        {
            // Don't accept stunts we already have at the same time
            return false;
        }

        // ReachFloorX stunts are never doubled up, even in loose mode.
        if (pThreshold == EligibilityThreshold.Strict || pStunt.Category == Stunt.StuntCategory.ReachFloorX)
        {
            foreach (Stunt active in _activeStunts)
            {
                if (active.Category == pStunt.Category)
                {
                    // Only avoid stunts of the same category in strict mode
                    return false;
                }
            }
        }

        if (!pStunt.DisconnectLoop)
        {
            // Check if this stunt is still balanced with the other repeatable stunts we have
            int minCount = int.MaxValue;
            foreach (Stunt s in ScriptableDatabase<StuntDatabase>.Instance.AllStunts)
            {
                if (s.DisconnectLoop)
                    continue;

                minCount = Mathf.Min(minCount, stuntProgress.GetCompleteCount(s.Id));
            }
            if (stuntProgress.GetCompleteCount(pStunt.Id) != minCount)
            {
                return false;
            }
        }
        else
        {
            if (stuntProgress.GetCompleteCount(pStunt.Id) > 0)
            {
                // Disconnected stunts can only be done once
                return false;
            }
        }

        return true;
    }
}
