/*
 * Base component for player powers. SwitchOn records the game context, reports the power to it and
 * subscribes to GameEnded. SwitchOff undoes these steps, drops any lifetime tie and raises
 * SwitchedOff. TieToLifetime makes this power switch off whenever another one does.
 * RemoveCollidingPowerFromPlayer switches off the player's other powers of the same type, but
 * passive powers skip it.
 */
using System;
using EVDAFEN; // for ExtensionMethods
using UnityEngine;
using uFrame = EVDAFEN.uFuga;

public class Power : MonoBehaviour
{
    public PowerType PowerType;

    protected Power _tiedLifetimePower;
    
    protected GameContext _gameContext;

    public event Action SwitchedOff;


    public void RemoveCollidingPowerFromPlayer(Player pPlayer)
    {
        // Passive powers never displace other powers of the same type.
        if (PowerType == PowerType.Passive) {
            return;
        }

        // remove all other powers before adding the new power but skip power passives
        var powers = pPlayer.GetComponentsInChildren<Power>();
        foreach (var power in powers)
        {
            // skip ourselves
            if (power == this)
            {
                continue;
            }
            // skip other power types
            if (power.PowerType != this.PowerType)
            {
                continue;
            }
            if (power.gameObject != null)
            {
                power.SwitchOff();
            }
        }
    }
    
    public void TieToLifetime(Power pPower)
    {
        _tiedLifetimePower = pPower;
        // SwitchOff unsubscribes from the other power's event, so this tie fires at most once.
        // Ties can chain, because this power then raises its own SwitchedOff.
        pPower.SwitchedOff += SwitchOff;
    }

    protected void OnGameEnded()
    {
        SwitchOff();
        // The power switches off before its GameObject is destroyed, so the context and listeners
        // are updated first.
        Destroy(gameObject);
    }
    
    protected void SwitchOn(GameContext pContext)
    {
        _gameContext = pContext;
        _gameContext.OnPowerSwitchedOn(this);
        _gameContext.GameEnded += OnGameEnded;
    }

	public virtual void SwitchOff()
	{
        if (_tiedLifetimePower != null)
        {
            _tiedLifetimePower.SwitchedOff -= SwitchOff;
            _tiedLifetimePower = null;
        }

        if (_gameContext != null)
        {
            _gameContext.OnPowerSwitchedOff(this);
            _gameContext.GameEnded -= OnGameEnded;
        }

        if (SwitchedOff != null)
        {
            SwitchedOff();
        }
    }
}
