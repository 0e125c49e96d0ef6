/*
 * Caches the start floor from the active player profile and the collapse time from the
 * slower-collapse upgrade data; the fields keep their old values until Update is called again.
 */
namespace EVDAFEN
{
    /// <summary>
    /// Gameplay settings for upgrades and setttings.
    /// </summary>
    public class GameplaySettings
    {
        public int StartFloor;
        public float CollapseTime;

        public GameplaySettings()
        {

        }

        public void Update()
        {
            StartFloor = PlayerProfileRegistry.Instance.ActiveProfile.StartFloor;
            CollapseTime = ScriptableDatabase<global::TowerUpgradeDatabase>.Instance.GetUpgradeData<global::SlowerCollapseUpgradeData>().Seconds;
        }
    }
}
