using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
    /// <summary>
    /// The best floors of the player and the friends who play, as Facebook keeps them as scores.
    /// RefreshScores fetches them and raises ScoresRefreshed (with no entries when Facebook cannot
    /// be reached); portraits are fetched when first asked for.
    /// </summary>
    public class FacebookScoresManager
    {
        public class Entry
        {
            public event Action PortraitFetched;

            public readonly string UserId;
            public readonly string Name;
            public int HighestFloor;

            private Texture2D _profilePicture;
            private bool _portraitRequested;

            public Entry(string pUserId, string pName, int pHighestFloor)
            {
                UserId = pUserId;
                Name = pName;
                HighestFloor = pHighestFloor;
            }

            /// <summary>
            /// Null until the portrait has been fetched; the first read starts the fetch.
            /// </summary>
            public Texture2D ProfilePicture
            {
                get
                {
                    if (!_portraitRequested)
                    {
                        _portraitRequested = true;
                        Facebook.GetProfilePicture(UserId, OnPortraitFetched);
                    }
                    return _profilePicture;
                }
            }

            private void OnPortraitFetched(Texture2D pPicture)
            {
                if (pPicture == null)
                    return;
                _profilePicture = pPicture;
                if (PortraitFetched != null)
                    PortraitFetched();
            }

            /// <summary>
            /// The name as the mesh would show it, cut short with "..." when it is wider than pMaxWidth.
            /// </summary>
            public string GetFormattedName(tk2dTextMesh pMesh, float pMaxWidth)
            {
                string name = Name;
                if (pMesh.GetMeshDimensionsForString(name).x <= pMaxWidth)
                    return name;
                for (int length = name.Length - 1; length > 0; length--)
                {
                    name = Name.Substring(0, length).TrimEnd() + "...";
                    if (pMesh.GetMeshDimensionsForString(name).x <= pMaxWidth)
                        break;
                }
                return name;
            }
        }

        private static FacebookScoresManager _instance;

        static FacebookScoresManager()
        {
            Engine.Resetting += () => _instance = null;
        }

        public static FacebookScoresManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FacebookScoresManager();
                    // A player still logged in from an earlier run has the friends' scores for the first round.
                    if (Facebook.IsSessionValid)
                        _instance.RefreshScores();
                }
                return _instance;
            }
        }

        public event Action ScoresRefreshed;

        private readonly List<Entry> _entries = new List<Entry>();

        /// <summary>
        /// The player's own entry (one of AllEntries), null until the player has a score.
        /// </summary>
        public Entry MyEntry { get; private set; }

        public IList<Entry> AllEntries
        {
            get { return _entries.AsReadOnly(); }
        }

        public IList<Entry> EntriesByScoreAscending
        {
            get
            {
                var sorted = new List<Entry>(_entries);
                sorted.Sort((a, b) => a.HighestFloor.CompareTo(b.HighestFloor));
                return sorted;
            }
        }

        /// <summary>
        /// Rank 1 first.
        /// </summary>
        public IEnumerable<Entry> EntriesByScore
        {
            get
            {
                var sorted = new List<Entry>(_entries);
                sorted.Sort((a, b) => b.HighestFloor.CompareTo(a.HighestFloor));
                return sorted;
            }
        }

        public void RefreshScores()
        {
            Facebook.GetScores(OnScoresFetched);
        }

        private void OnScoresFetched(string pError, List<Facebook.Score> pScores)
        {
            _entries.Clear();
            MyEntry = null;
            if (pError != null)
                Debug.LogWarning("Facebook scores: " + pError);
            foreach (Facebook.Score score in pScores)
            {
                var entry = new Entry(score.UserId, score.UserName, score.Value);
                _entries.Add(entry);
                if (score.UserId == Facebook.UserId)
                    MyEntry = entry;
            }
            if (ScoresRefreshed != null)
                ScoresRefreshed();
        }

        /// <summary>
        /// Posts the player's best floor and shows it in the own entry.
        /// </summary>
        public void SubmitScore(int pFloor)
        {
            Facebook.PostScore(pFloor, pOk =>
            {
                if (!pOk)
                {
                    Debug.LogWarning("Facebook: score not posted");
                    return;
                }
                if (MyEntry == null)
                {
                    MyEntry = new Entry(Facebook.UserId, Facebook.UserName, pFloor);
                    _entries.Add(MyEntry);
                }
                MyEntry.HighestFloor = pFloor;
            });
        }
    }
}
