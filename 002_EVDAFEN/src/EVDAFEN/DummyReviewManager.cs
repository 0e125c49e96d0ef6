/*
 * Review manager that shows no prompts and only writes each call to the Unity log, with title and
 * message and, for AskForReview, the launch count and hour interval as count/hours, so 5 and 24
 * log "(5/24)". Reset logs a fixed line.
 */
namespace EVDAFEN
{
    public class DummyReviewManager : ReviewManager
    {
        public DummyReviewManager() { }

        public override void AskForReview(int pLaunchCount,
                                          int pHoursBetweenPrompts,
                                          string pTitle,
                                          string pMessage)
        {
            UnityEngine.Debug.Log("ReviewManager: AskForReview: " + pTitle + " - " + pMessage + " (" + pLaunchCount + "/" + pHoursBetweenPrompts + ")");
        }

        public override void AskForReviewNow(string pTitle, string pMessage)
        {
            UnityEngine.Debug.Log("ReviewManager: AskForReviewNow: " + pTitle + " - " + pMessage);
        }

        public override void Reset()
        {
            UnityEngine.Debug.Log("ReviewManager: Reset");
        }
    }
}
