/*
 * Counts the speed-ups of the rising death line within each round and records the round's highest
 * floor for each speed-up number in the active profile's stats. The counter returns to 0 on every
 * game start. For example, the third speed-up records 3 together with the highest floor so far.
 */
using UnityEngine;

public class SpeedupRecordDetector : MonoBehaviour
{
    public RisingDeathLine RisingDeathLine;
    public GameContext GameContext;

    protected int _speedIncreaseNumber;

    protected void Start()
    {
        this.GameContext.GameStarted += OnGameStarted;
        this.RisingDeathLine.SpeedIncreased += OnSpeedIncreased;
    }

    protected void OnGameStarted()
    {
        _speedIncreaseNumber = 0;
    }

    protected void OnSpeedIncreased()
    {
        _speedIncreaseNumber++;

        EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile.Stats.RegisterHighestFloorOnSpeedupRecord(_speedIncreaseNumber, this.GameContext.HighestFloorLevelThisRound);
    }
}
