/// <summary>
/// Extra spawning multiplier
/// </summary>
public class MorePowerupsBooster : BoosterGameplayEffect
{
    public float SpawnFrequencyModifier;

    protected void Start()
    {
        base.Start();

        // Adds one power-shower booster use to the active profile's stats each time the effect
        // starts.
        EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile.Stats.BoosterUsesPowerShower++;

        GameContext.PickupGenerator.IsExtraPowerupSpawningEnabled = true;
    }

    protected void OnDestroy()
    {
        // Turns extra powerup spawning back off when the effect is destroyed, undoing Start.
        GameContext.PickupGenerator.IsExtraPowerupSpawningEnabled = false;
    }
}
