/*
 * Tracks runs of consecutive jumps that cover the same floor distance. When a run ends, its length
 * is written into the active profile's longest-streak stats for distances 1 to 4.
 */
using System;

namespace EVDAFEN
{
    /// <summary>
    /// Registers manual boosts (jumps) and audits player stats when jumps in specific patterns take place.
    /// </summary>
    public class JumpStreakDetector
    {
        protected int _lastStreakInterval = 0;
        protected int _streakJumps = 0;

        public JumpStreakDetector()
        {
            
        }

        public void Reset()
        {
            _lastStreakInterval = 0;
            _streakJumps = 0;
        }

        public void RegisterJump(int pFloorDistance)
        {
            // A new distance closes the current run: distances 2, 2, 2 then 1 record a double
            // streak of 3 (kept only if above the stored maximum) and start a single run of 1. The
            // initial interval of 0 matches no case, and a run still open when Reset is called is
            // not recorded.
            if (_lastStreakInterval != pFloorDistance)
            {
                var stats = PlayerProfileRegistry.Instance.ActiveProfile.Stats;

                switch (_lastStreakInterval)
                {
                    case 1:
                        stats.LongestJumpStreakSingle = Math.Max(stats.LongestJumpStreakSingle, _streakJumps);
                        break;

                    case 2:
                        stats.LongestJumpStreakDouble = Math.Max(stats.LongestJumpStreakDouble, _streakJumps);
                        break;

                    case 3:
                        stats.LongestJumpStreakTriple = Math.Max(stats.LongestJumpStreakTriple, _streakJumps);
                        break;

                    case 4:
                        stats.LongestJumpStreakQuadruple = Math.Max(stats.LongestJumpStreakQuadruple, _streakJumps);
                        break;
                }

                _lastStreakInterval = pFloorDistance;
                _streakJumps = 1;
            }
            else
            {
                _streakJumps++;
            }
        }
    }
}
