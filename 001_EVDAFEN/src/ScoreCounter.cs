/*
 * Feeds the NumericCounter base the score of the current round.
 */
using UnityEngine;

public class ScoreCounter : NumericCounter
{
    public GameContext GameContext;

    protected override int Value { get { return GameContext.ScoreThisRound; } }
}
