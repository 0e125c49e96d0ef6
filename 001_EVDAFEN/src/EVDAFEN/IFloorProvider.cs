/*
 * Exposes the floors as a LinkedList so callers can walk them in order.
 */
using UnityEngine;

using System.Collections.Generic;

namespace EVDAFEN
{
    public interface IFloorProvider
    {
        LinkedList<Floor> Floors { get; }
    }
}
