/*
 * Review manager whose three methods have empty bodies, so asking for a review or resetting has no
 * effect.
 */
namespace EVDAFEN
{
    public class iOSReviewManager : ReviewManager
    {
        public iOSReviewManager() { }

        public override void AskForReview(int pLaunchCount,
                                          int pHoursBetweenPrompts,
                                          string pTitle,
                                          string pMessage)
        {}

        public override void AskForReviewNow(string pTitle, string pMessage)
        {}

        public override void Reset()
        {}
    }
}
