using EVDAFEN;

/// <summary>
/// Slows down how fast the rising hazard speeds up
/// </summary>
public class SlowerCollapseBooster : BoosterGameplayEffect
{
    public float SpeedupIntervalModifier;

    protected void Start()
    {
        base.Start();

        EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile.Stats.BoosterUsesQuickFix++;
        // Multiplies rather than assigns, so it stacks with other changes to this factor. A
        // modifier of 2 doubles the interval between speedups.
        this.GameContext.RisingDeathLine.DifficultyIncreaseIntervalFactor *= this.SpeedupIntervalModifier;
    }

    protected void OnDestroy()
    {
    }
}
