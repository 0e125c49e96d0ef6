using UnityEngine;
using EVDAFEN;

/// <summary>
/// Rocket that carries the player up a number of floors
/// </summary>
public class ShortcutBooster : BoosterGameplayEffect
{
    public int ShortcutFloorCount;
    public int ShortcutComboBonusInterval;
    public float ShortcutTime;
    public bool EnableMagnetEffect;

    protected float _targetHeight;
    protected ShortcutPower _powerup;
    protected bool _expired = false;
    protected int _lastGaveComboAtFloor;
    

    protected void Start()
    {
        base.Start();

        EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile.Stats.BoosterUsesRocket++;

        this._targetHeight = 0;
        // Walks up from height 0, one floor at a time, to reach the Nth floor's height. The +3
        // adds a margin above it.
        for (int i = 0; i < this.ShortcutFloorCount; i++)
        {
            this._targetHeight = GameContext.TowerLayout.GetNextFloorHeight(this._targetHeight);
        }
        this._targetHeight += 3;

        float vel = this._targetHeight / this.ShortcutTime;
        // v² / (2g) is the distance gravity needs to stop speed v. Example: 30 over 3 s gives vel
        // 10; with Gravity -20 the correction is 2.5 and 27.5 is passed on.
        float correction = -0.5f * (vel * vel) / GameContext.Player.Movement.Gravity;

        this._powerup = (ShortcutPower) GameObject.Instantiate(IcyTowerBranding.Instance.RocketBoosterPrefab);
        _powerup.transform.parent = this.GameContext.Player.transform;
        _powerup.SwitchOn(GameContext.Player, this._targetHeight - correction, vel, this.EnableMagnetEffect, true);

        GameContext.Player.Movement.LandedOnFloor += OnLandedOnFloor;
        // Levels count from the start floor, so combos are counted from the level the rocket starts at.
        this._lastGaveComboAtFloor = GameContext.TowerLayout.GetFloorLevelAtHeight(GameContext.Player.Movement.Position.y);
    }

    protected void Update()
    {
        if (!this._expired)
        {
            // Remove unrelevant powerups
            GameContext.PickupGenerator.HidePowerupsBelow(this._targetHeight);

            // Combos for fast climbing
            if (this.ShortcutComboBonusInterval > 0)
            {
                int floorLevel = GameContext.TowerLayout.GetFloorLevelAtHeight(GameContext.Player.Movement.Position.y);
                // A loop, not an if, so floors crossed in one frame still each give their combo
                // jump. Counting starts at the start level.
                while (floorLevel - this._lastGaveComboAtFloor >= ShortcutComboBonusInterval)
                {
                    this._lastGaveComboAtFloor += ShortcutComboBonusInterval;
                    GameContext.Player.Movement.GiveComboJumps(1);
                }
            }
        }
    }

    protected void OnLandedOnFloor(Floor pFloor)
    {
        // Unsubscribe on the first landing, so the booster expires only once.
        GameContext.Player.Movement.LandedOnFloor -= OnLandedOnFloor;

        this.HideIcon();

        this._expired = true;
    }
}
