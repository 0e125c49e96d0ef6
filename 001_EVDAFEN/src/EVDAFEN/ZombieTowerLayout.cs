/*
 * Arcade tower layout for the zombie theme. It maps each block of 100 floors to one of four skin
 * names and supplies five gimmick floor types with their start floors and section lengths, leaving
 * floor generation entirely to the base layout.
 */
namespace EVDAFEN
{
    public class ZombieTowerLayout : ArcadeModeTowerLayout
    {
        private readonly string[] FloorSkins = new[]{"City", "Crypt", "Lab", "Forest"};

        public override string GetSkinAtHeight(float pHeight)
        {
            var floorLevel = GetFloorLevelAtHeight(pHeight);

            // For example, floor 370 gives 3 % 4 = 3, which is "Forest", and floor 400 wraps
            // around to "City".
            return FloorSkins[(floorLevel / 100) % FloorSkins.Length];
        }

        /// <summary>
        /// Gimmicks unlock at floors 100, 150, 250, 350 and 450, and only tilt bumper floors set
        /// EndAtFloor, at 600. Every entry has weight 1, and only horizontal moving floors set
        /// MinWidth, to 4.
        /// </summary>
        private static readonly GimmickSpawnData[] _zombieGimmickSpawnDefinitions = new[]
        {
            new GimmickSpawnData
            {
				BeginAtFloor = 100,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 450,
                Weight = 1.0f,
                MinWidth = 4,
                Factory = (w) =>
                {
                    return new HorizontalMovingFloorDescription(w);
                }                
            },
            new GimmickSpawnData
            {
				BeginAtFloor = 150,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 500,
                Weight = 1.0f,
                Factory = (w) =>
                {
                    return new GhostFloorDescription(w);
                }                
            },
            	new GimmickSpawnData
            {
				BeginAtFloor = 250,
				EndAtFloor =  600,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 500,
                Weight = 1.0f,
                Factory = (w) =>
                {
                    return new TiltBumperFloorDescription(w);
                }                
            },
            new GimmickSpawnData
            {
				BeginAtFloor = 350,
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
				BeginAtFloor = 450,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 700,
                Weight = 1.0f,
                Factory = (w) =>
                {
                    return new MovingTiltBumperFloorDescription(w);
                }                
            }
                     
        };

        /// <summary>
        /// Every instance returns the same static array, so changing an entry affects all zombie
        /// layouts.
        /// </summary>
        protected override GimmickSpawnData[] GimmickSpawnDefinitions
        {
            get
            {
                return _zombieGimmickSpawnDefinitions;
            }
        }
        
        /// <summary>
        /// Unlike the temple layout, no treasure floors are inserted; this override only forwards
        /// the call to the base layout.
        /// </summary>
        public override IFloorDescription GetFloorDescription(float pHeight)
        {
            return base.GetFloorDescription(pHeight);
        }
    }
}
