/*
 * Counts the coins collected in the current round through the NumericCounter base. It also shows
 * the pickup collector's coin multiplier as an "NX" label while that multiplier is above 1.
 */
using UnityEngine;
using EVDAFEN;

public class IngameCoinCounter : NumericCounter
{
    public GameContext GameContext;
    public tk2dTextMesh MultiplierLabel;

    protected int _lastSeenMultiplier;

    protected override int Value
    {
        get { return GameContext.CoinsCollectedThisRound; }
    }

    protected void Update()
    {
        base.Update();
        // The label text is rebuilt only when the multiplier changes, while hiding the label is
        // checked every frame.
        if(GameContext.Player.PickupCollector.CoinValueMultiplier != _lastSeenMultiplier)
        {
            _lastSeenMultiplier = GameContext.Player.PickupCollector.CoinValueMultiplier;
            if(_lastSeenMultiplier > 1)
            {
                MultiplierLabel.gameObject.SetActive(true);
                MultiplierLabel.text = _lastSeenMultiplier + "X";
                MultiplierLabel.Commit();
            }
        }
        if(_lastSeenMultiplier <= 1 && MultiplierLabel.gameObject.activeInHierarchy)
        {
            MultiplierLabel.gameObject.SetActive(false);
        }
    }
}
