using UnityEngine;

namespace EVDAFEN
{
    public interface IBackgroundGenerator
    {
        BackgroundPiece GenerateBackground();
        BackgroundPiece GenerateBackgroundTransitionUp();
        BackgroundPiece GenerateBackgroundTransitionDown();
        /// <summary>
        /// Takes back a piece from any Generate call, transitions included, for reuse.
        /// </summary>
        void RecycleBackground(BackgroundPiece pBackgroundObject);

        /// <summary>
        /// may be called by reseting the game, when the game scene gets reloaded
        /// </summary>
        void ClearBackgrounds();
    }
}
