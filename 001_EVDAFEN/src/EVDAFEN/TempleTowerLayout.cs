/*
 * Arcade tower layout for the temple theme. It chooses a skin name for each block of 100 floors,
 * supplies four gimmick floor types with the floors where they start, and inserts treasure floors
 * at random gaps that widen over time before handing other floors to the base layout. The treasure
 * schedule is kept in instance fields, so each layout instance tracks its own spacing across
 * calls.
 */
using System;
using UnityEngine;

namespace EVDAFEN
{
    public class TempleTowerLayout : ArcadeModeTowerLayout
    {
        private readonly string[] FloorSkins = new[]{"Jungle", "Shrine", "Canopy", "Garden"};

        public override string GetSkinAtHeight(float pHeight)
        {
            var floorLevel = GetFloorLevelAtHeight(pHeight);

            // Skins cycle every 100 floors: floor 250 gives 250/100 = 2, which is "Canopy", and
            // floor 420 gives 4 % 4 = 0, which wraps back to "Jungle".
            return FloorSkins[(floorLevel / 100) % FloorSkins.Length];
        }
        
        /// <summary>
        /// These static entries are shared by every temple layout. Gimmicks begin at floors 150,
        /// 200, 300 and 400, and only the two bumper types set EndAtFloor.
        /// </summary>
        private static readonly GimmickSpawnData[] _templeGimmickSpawnDefinitions = new[]
        {
            new GimmickSpawnData
            {
				BeginAtFloor = 150,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 450,
                Weight = 1.0f,
                MinWidth = 4,
                Factory = (w) =>
                {
                    return new OnewayMovingFloorDescription(w);
                }                
            },
            new GimmickSpawnData
            {
				BeginAtFloor = 200,
				EndAtFloor =  600,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 500,
                Weight = 1.0f,
                Factory = (w) =>
                {
                    return new BumperFloorDescription(w);
                }                
            },
            new GimmickSpawnData
            {
				BeginAtFloor = 300,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 600,
                Weight = 1.0f,
                Factory = (w) =>
                {
                    return new BreakableFloorDescription(w);
                }                
            },
			new GimmickSpawnData
            {
				BeginAtFloor = 400,
				EndAtFloor = 1000,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 700,
                Weight = 1.0f,
                Factory = (w) =>
                {
                    return new MovingBumperFloorDescription(w);
                }                
            }
        };
        
        protected override GimmickSpawnData[] GimmickSpawnDefinitions
        {
            get
            {
                return _templeGimmickSpawnDefinitions;
            }
        }
        
        /// <summary>
        /// A value of zero marks the treasure schedule as not yet seeded; the first call to
        /// GetFloorDescription seeds it relative to StartFloor.
        /// </summary>
        private int _treasureInterval= 0;
        private int _treasureRandomGrowth = 0;        
        public override IFloorDescription GetFloorDescription(float pHeight)
        {
            var floorLevel = GetFloorLevelAtHeight(pHeight);
            var isMilestone = IsMilestoneFloor(floorLevel);
            
            if (_treasureInterval == 0)
            {
                // Unity's integer Range excludes its maximum, so the first treasure lands 10 to 24
                // floors above StartFloor.
                _treasureInterval = StartFloor + UnityEngine.Random.Range(10, 25);
                _treasureRandomGrowth = 0;
            }
            
            // Milestone floors never become treasure, so a due treasure moves to the next
            // non-milestone floor at or above the target.
            if (!isMilestone && floorLevel >= _treasureInterval)
            {
                // With growth g, the next target is floor + Range(5, 10+g) + g, so g=0 gives a gap
                // of 5 to 9 floors and g=12 gives 17 to 33; g then rises by one per treasure,
                // capped at 12.
                _treasureInterval = floorLevel + UnityEngine.Random.Range(5,10+_treasureRandomGrowth) + _treasureRandomGrowth;
                _treasureRandomGrowth = UnityEngine.Mathf.Min(_treasureRandomGrowth + 1, 12);
                return new TreasureFloorDescription(0);                
            }
            
            return base.GetFloorDescription(pHeight);
        }
    }
}
