using UnityEngine;

namespace EVDAFEN
{
    public interface IFloorGenerator
    {
        /// <summary>
        /// pSegmentWidth is a count of segments, not a world-space width.
        /// </summary>
        Floor GenerateFloor(int pSegmentWidth, string pLabel);
        void RecycleFloor(Floor pFloor);
        /// <summary>
        /// may get called by reseting the game, when the scene gets reloaded
        /// </summary>
        void ClearFloors();

        FloorSkin FloorSkin { get; }
    }
}
