/*
 * Keeps named game statistics in a lazily created singleton that loads saved values from uFuga's
 * statistics storage when created and writes them back when the app pauses or quits. Each id has a
 * value type that controls formatting and a sort mode that controls how Set merges a new value
 * into best and the current cycle's last. Set registers unknown ids on first use and flags a
 * record whenever best changes, which IsRecord reads and clears. Only best, type and sort are
 * persisted.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
    public class StatsManager
    {
        public enum SORT
        {
            ACCUMULATE,
            MAX,        // score: bigger is better
            MIN,        // time time: smaller is better
        }

        public enum TYPE
        {
            TIME,
            FLOAT,
            INT,
        }

        private class Statistic
        {
            public TYPE type;
            public SORT sort;
            public float best; //most accumulated, or max OR min
            public float last; //most added on current cycle, or most recent entry
            /// <summary>
            /// Set when Set changes best; cleared by IsRecord, ResetLast and Reset.
            /// </summary>
            public bool isRecord;

            public string BestToString() { return ToString(best); }
            public string LastToString() { return ToString(last); }
            private string ToString(float value)
            {
                switch (type)
                {
                    case TYPE.TIME:
                        // TIME values are seconds shown as mm:ss: 125.7 gives m 2 and s 5, so
                        // "02:05"; minutes are not wrapped into hours, so 3700 gives "61:40".
                        int m = Mathf.FloorToInt(value / 60f);
                        int s = Mathf.FloorToInt(value - m * 60);

                        string timeValue = m < 10 ? "0" + m : m.ToString();
                        timeValue += ":";
                        timeValue += s < 10 ? "0" + s : s.ToString();

                        return timeValue;
                    case TYPE.FLOAT:
                        return "" + value;
                    case TYPE.INT:
                        return "" + Mathf.RoundToInt(value);
                    default:
                        return string.Empty;
                }
            }

            public void Reset()
            {
                best = 0;
                last = 0;
                isRecord = false;
            }
        }

        private static StatsManager _instance = null;

        /// <summary>
        /// Runs once before the type is first used, so the Resetting handler is registered a single
        /// time; after a reset, Instance builds a new manager that loads from storage again.
        /// </summary>
        static StatsManager()
        {
            // A fresh run of the program loads its statistics again.
            Engine.Resetting += () => _instance = null;
        }

        public static StatsManager Instance { get { if (_instance == null) _instance = new StatsManager(); return _instance; } }

        //----------------------------------

        private Dictionary<string, Statistic> _statistics;
    
        private StatsManager()
        {
            _statistics = new Dictionary<string, Statistic>();
            Load();
            
            uFuga.onApplicationPause += OnApplicationPaused;
            uFuga.onApplicationQuit  += OnApplicationQuit;
        }

        private void OnApplicationPaused(bool pause)
        {
            // Saves only when the app goes to the background, not when it resumes.
            if (pause) Save();
        }
    
        private void OnApplicationQuit()
        {
            Save();
        }
    
        public void Load()
        {
            Dictionary<string, string> all = uFuga.Storage.statistics.GetAll();
            foreach (KeyValuePair<string, string> entry in all)
            {
                // Each stored value has the form best%type%sort with the enums as integers; fewer
                // than three parts or an unparsable number throws and stops loading the remaining
                // entries.
                string[] values = entry.Value.Split('%');
                float value = float.Parse(values[0]);
                TYPE type = (TYPE)int.Parse(values[1]);
                SORT sort = (SORT)int.Parse(values[2]);
                // Add skips ids already in memory, so calling Load again keeps current values over
                // stored ones; loaded entries start with last 0 and no record flag.
                Add(entry.Key, type, sort, value);
            }
        }

        public void Save()
        {
            foreach (KeyValuePair<string, Statistic> entry in _statistics)
            {
                string value = string.Empty;
                // For example best 12.5 with FLOAT (1) and MAX (1) is stored as 12.5%1%1; last and
                // isRecord are not written.
                value += entry.Value.best;
                value += "%";
                value += (int)entry.Value.type;
                value += "%";
                value += (int)entry.Value.sort;

                uFuga.Storage.statistics.Set(entry.Key, value, true);
            }
            uFuga.Storage.statistics.Save();
        }
    
        /// <summary>
        /// The first registration of an id wins: later calls with another type or sort leave the
        /// existing entry unchanged.
        /// </summary>
        private void Add(string id, TYPE type, SORT sort, float val)
        {
            if (_statistics.ContainsKey(id))
            {
                return;
            }

            Statistic s = new Statistic();
            s.type = type;
            s.sort = sort;
            s.best = val;
            _statistics[id] = s;
        }

        public void Set(string id, float value, TYPE pType, SORT pSort)
        {
            // Registers the id with a zero best if it is new; pType and pSort are ignored for ids
            // that already exist.
            Add(id, pType, pSort, 0);

            Statistic s = Get(id);
            float lastBest = s.best;

            switch (s.sort)
            {
                case SORT.ACCUMULATE:
                    // The running total never drops: with best 10, adding 4 gives 14 while adding
                    // -3 keeps 10; last keeps the largest single addition this cycle.
                    _statistics[id].best = Mathf.Max(_statistics[id].best, _statistics[id].best + value);
                    _statistics[id].last = Mathf.Max(_statistics[id].last, value);
                break;
                case SORT.MAX:
                    _statistics[id].best = Mathf.Max(_statistics[id].best, value);
                    _statistics[id].last = Mathf.Max(_statistics[id].last, value);
                break;
                case SORT.MIN:
                    // 0 stands for no value yet (a new id, or one reset), so the first value is kept.
                    _statistics[id].best = _statistics[id].best == 0 ? value : Mathf.Min(_statistics[id].best, value);
                    _statistics[id].last = _statistics[id].last == 0 ? value : Mathf.Min(_statistics[id].last, value);
                break;
            }

            // Comparing with the best from before the merge marks any change as a record,
            // including the first value given to a new id.
            if (lastBest != s.best)
            {
                _statistics[id].isRecord = true;
            }
        }

        public bool Has(string id)
        {
            return _statistics.ContainsKey(id);
        }

        /// <summary>
        /// Unknown ids log a warning and give null; the public getters turn that into "0" or false.
        /// </summary>
        private Statistic Get(string id)
        {
            if (_statistics.ContainsKey(id))
            {
                return _statistics[id];
            }

            uDebug.Log(uDebug.Level.WARNING, "Could not find statistic with id: " + id);
            return null;
        }

        public List<string> GetAll()
        {
            return new List<string>(_statistics.Keys);
        }
        
        public void ResetAll()
        {
            foreach (KeyValuePair<string, Statistic> entry in _statistics)
            {
                entry.Value.Reset();
            }
            // Entries stay registered with their type and sort but zeroed, and the stored data is
            // deleted; the next Save writes them back with best 0.
            uFuga.Storage.statistics.Delete();
        }
    
        public void ResetLast()
        {
            foreach (KeyValuePair<string, Statistic> entry in _statistics)
            {
                // Starts a new cycle: best is kept while last and the record flag are cleared.
                entry.Value.last = 0;
                entry.Value.isRecord = false;
            }
        }

        public string GetBest(string id)
        {
            Statistic statistic = Get(id);
            // An unknown id gives "0" whatever its type, while a known TIME value of zero reads
            // "00:00".
            return statistic != null ? statistic.BestToString() : "0";
        }

        public string GetLast(string id)
        {
            Statistic statistic = Get(id);
            return statistic != null ? statistic.LastToString() : "0";
        }

        public bool IsRecord(string id)
        {
            Statistic statistic = Get(id);
            if (statistic != null)
            {
                // Reading clears the flag, so a record is reported once until best changes again.
                bool record = statistic.isRecord;
                statistic.isRecord = false;
                return record;
            }
            
            return false;
        }
    }
}
