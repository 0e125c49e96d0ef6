/*
 * Describes a floor's segment width, skin name and width-extension rule, plus a post-creation
 * hook.
 */
using UnityEngine;

namespace EVDAFEN
{
    public interface IFloorDescription
    {
        int WidthInSegments { get; }
        string Skin { get; }
        bool AllowWidthExtension { get; }

        void PostCreate(Floor pFloor);
    }
}
