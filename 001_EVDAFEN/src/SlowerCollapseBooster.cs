using EVDAFEN;

/// <summary>
/// Slows down how fast the rising hazard speeds up
/// </summary>
public class SlowerCollapseBooster : BoosterGameplayEffect
{
    public float SpeedupIntervalModifier;

    protected float _originalIntervalFactor = -1;

    protected void Start()
    {
        base.Start();

        EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile.Stats.BoosterUsesQuickFix++;
        _originalIntervalFactor = this.GameContext.RisingDeathLine.DifficultyIncreaseIntervalFactor;
        // Multiplies rather than assigns, so it stacks with other changes to this factor. A
        // modifier of 2 doubles the interval between speedups.
        this.GameContext.RisingDeathLine.DifficultyIncreaseIntervalFactor *= this.SpeedupIntervalModifier;
    }

    protected void OnDestroy()
    {
        // Put back when the round's effects are destroyed, so the slowdown does not carry into later rounds.
        if (_originalIntervalFactor >= 0)
            this.GameContext.RisingDeathLine.DifficultyIncreaseIntervalFactor = _originalIntervalFactor;
    }
}
