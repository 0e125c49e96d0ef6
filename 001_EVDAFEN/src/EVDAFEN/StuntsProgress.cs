/*
 * Keeps a player's stunt state in two maps: active stunts with their progress value, games played
 * since they began and start time, and per-stunt completion counts. BeginStunt adds an active
 * entry and AbandonStunt drops it. CompleteStunt removes the entry and adds one to that id's
 * completion count. The getters return 0 or null for ids that are not active. Serialize and
 * Deserialize convert both maps to and from a JValue object, and Deserialize also reads two older
 * formats.
 */
using System;
using System.Collections.Generic;
using EVDAFEN.JSON;
using UnityEngine;

namespace EVDAFEN
{
    /// <summary>
    /// Stores information about the player's progress towards stunts.
    /// </summary>
    public class StuntsProgress
    {
        private class Progress
        {
            public int ProgressValue;
            public int GamesPlayed;
            /// <summary>
            /// Stays at default(DateTime) for entries loaded from the numeric format; Serialize
            /// writes that value as 0.
            /// </summary>
            public DateTime Started;
        }

        private Dictionary<string, Progress> _stuntProgress = new Dictionary<string, Progress>();
        private Dictionary<string, int> _stuntsCompleted = new Dictionary<string, int>();

        public StuntsProgress()
        {

        }

        public void Reset()
        {
            _stuntProgress.Clear();
            _stuntsCompleted.Clear();
        }

        public IEnumerable<string> ActiveStuntIds
        {
            get { return _stuntProgress.Keys; }
        }

        public int CompletedStuntsCount
        {
            // Counts every id that has an entry, including ones whose count is 0, as an old false
            // flag or SetCompleteCount with 0 can leave.
            get { return _stuntsCompleted.Count; }
        }

        public bool HasActiveStunt(string pStuntId)
        {
            return _stuntProgress.ContainsKey(pStuntId);
        }

        public void BeginStunt(string pStuntId)
        {
            // Beginning a stunt that is already active keeps its progress, games played and start
            // time.
            if (!_stuntProgress.ContainsKey(pStuntId))
            {
                _stuntProgress[pStuntId] = new Progress
                {
                    Started = DateTime.Now
                };
            }
        }

        public void AbandonStunt(string pStuntId)
        {
            if (_stuntProgress.ContainsKey(pStuntId))
            {
                _stuntProgress.Remove(pStuntId);
            }
        }

        public void CompleteStunt(string pStuntId, bool wasSkipped)
        {
            // Ids that are not active are ignored and gain no completion. A skipped stunt still
            // logs an event and still counts as one more completion, so a count of 2 becomes 3.
            if (_stuntProgress.ContainsKey(pStuntId))
            {
                if (!wasSkipped)
                    IcyTowerMetrics.LogEvent("StuntCompleted", new Dictionary<string, string>
					{
						{"stunt", pStuntId}, {"games_played_width", IcyTowerMetrics.SpecialSegment(_stuntProgress[pStuntId].GamesPlayed).ToString()}
					}, IcyTowerMetrics.StandardParams.TotalStuntsCompleted);
                else
                    IcyTowerMetrics.LogEvent("StuntSkipped", new Dictionary<string, string>
					{
						{"stunt", pStuntId}, {"games_played_width", IcyTowerMetrics.SpecialSegment(_stuntProgress[pStuntId].GamesPlayed).ToString()}
					}, IcyTowerMetrics.StandardParams.TotalGamesPlayed | IcyTowerMetrics.StandardParams.TotalStuntsCompleted);

                _stuntProgress.Remove(pStuntId);

                if (_stuntsCompleted.ContainsKey(pStuntId))
                    _stuntsCompleted[pStuntId]++;
                else
                    _stuntsCompleted.Add(pStuntId, 1);
            }
        }

        public int GetStuntProgress(string pStuntId)
        {
            Progress v;
            // Inactive ids report 0 progress even if they were completed earlier.
            if (!_stuntProgress.TryGetValue(pStuntId, out v))
                return 0;
            else
                return v.ProgressValue;
        }

        public void SetStuntProgress(string pStuntId, int pProgress)
        {
            // Progress for a stunt that is not active is dropped, not stored.
            if (_stuntProgress.ContainsKey(pStuntId))
                _stuntProgress[pStuntId].ProgressValue = pProgress;
        }

        /// <summary>
        /// Adds one to every active stunt, so each counter measures the games played since that
        /// stunt began.
        /// </summary>
        public void IncreaseGamesPlayed()
        {
            foreach (var kp in _stuntProgress)
            {
                kp.Value.GamesPlayed++;
            }
        }

        public int GetGamesPlayed(string pStuntId)
        {
            Progress v;
            if (!_stuntProgress.TryGetValue(pStuntId, out v))
                return 0;
            else
                return v.GamesPlayed;
        }

        public DateTime? GetStarted(string pStuntId)
        {
            Progress v;
            if (!_stuntProgress.TryGetValue(pStuntId, out v))
                return null;
            else
                return v.Started;
        }

        public bool HasCompleted(string pStuntId)
        {
            return GetCompleteCount(pStuntId) > 0;
        }

        public int GetCompleteCount(string pStuntId)
        {
            int v;
            if (!_stuntsCompleted.TryGetValue(pStuntId, out v))
                return 0;
            else
                return v;
        }

        /// <summary>
        /// Overwrites the count, and creates one for ids that were never begun or completed.
        /// </summary>
        public void SetCompleteCount(string pStuntId, int pCount)
        {
            _stuntsCompleted[pStuntId] = pCount;
            Debug.Log(string.Format("{0} has been completed {1} times now", pStuntId, pCount));
        }

        #region Serialising

        public JValue Serialize()
        {
            // Produces {"progress": {id: {"progress", "gamesPlayed", "started"}}, "completed":
            // {id: count}}.
            var result = JValue.EmptyObject;

            var activeStunts = JValue.EmptyObject;
            foreach (var kp in _stuntProgress)
            {
                var progress = JValue.EmptyObject;
                progress["progress"] = kp.Value.ProgressValue;
                progress["gamesPlayed"] = kp.Value.GamesPlayed;
                // The start time is stored as whole Unix seconds; an unknown one (an old entry's) as 0.
                progress["started"] = kp.Value.Started == default(DateTime) ? 0 : (int)(kp.Value.Started.ToUnixTime());
                activeStunts[kp.Key] = progress;
            }
            result["progress"] = activeStunts;

            var completedStunts = JValue.EmptyObject;
            foreach (var kp in _stuntsCompleted)
            {
                completedStunts[kp.Key] = kp.Value;
            }
            result["completed"] = completedStunts;

            return result;
        }

        public void Deserialize(JValue pJson)
        {
            // Starts from empty maps, so ids absent from the JSON do not survive from earlier
            // state.
            Reset();

            if (!pJson.IsNull && !pJson["progress"].IsNull)
            {
                foreach (var kp in pJson["progress"].KeyValuePairs)
                {
                    // Older format stored only the progress value as a number
                    if (kp.Value.IsNumber)
                    {
                        // Entries in the numeric format get 0 games played and no start time.
                        _stuntProgress[kp.Key] = new Progress
                        {
                            ProgressValue = kp.Value,
                        };
                    }
                    else
                    {
                        // A stored 0 means an unknown start and is replaced by the load time. An
                        // old numeric entry therefore gets a start time on its second load: first
                        // as default(DateTime), then saved as 0, then read back as now.
                        var ts = (int)kp.Value["started"];
                        _stuntProgress[kp.Key] = new Progress
                        {
                            ProgressValue = kp.Value["progress"],
                            GamesPlayed = kp.Value["gamesPlayed"],
                            Started = ts == 0 ? DateTime.Now : ts.FromUnixTime()
                        };
                    }
                }
            }

            // A section whose value is null is skipped, leaving that map empty.
            if (!pJson.IsNull && !pJson["completed"].IsNull)
            {
                foreach (var kp in pJson["completed"].KeyValuePairs)
                {
                    if (kp.Value.IsBoolean)
                    {
                        // Conversion from old format where we just saved booleans to signal whether the player completed it or not
                        _stuntsCompleted[kp.Key] = kp.Value ? 1 : 0;
                    }
                    else
                    {
                        _stuntsCompleted[kp.Key] = kp.Value;
                    }
                }
            }
        }

        #endregion
    }
}
