/*
 * Exposes coin pickups and other pickups as two separate linked lists.
 */
using UnityEngine;

using System.Collections.Generic;

namespace EVDAFEN
{
    public interface IPickupProvider
    {
        LinkedList<CoinPickup> CoinPickups { get; }
        LinkedList<Pickup> Pickups { get; }
    }
}
