/*
 * Coin pattern source that is given a generator and game context, activated at a height, then
 * asked to generate coins.
 */
using UnityEngine;

public interface ICoinPatternProvider
{
    PickupGenerator PickupGenerator { get; set; }
    GameContext GameContext { get; set; }

    float NextGenerationAtHeight { get; }
    float EndHeight { get; }

    void Activate(float pHeight);
    void GenerateCoins();
}
