/*
 * Forwards review requests to the EtceteraAndroid plugin, always with the same fixed package name
 * string and true as the last argument, which is the only difference from AndroidReviewManager.
 * AskForReview passes the launch count and hour interval with 0 in the second slot,
 * AskForReviewNow passes only title and message, and Reset calls resetAskForReview.
 */
namespace EVDAFEN
{
    public class AmazonReviewManager : ReviewManager
    {
        public AmazonReviewManager() { }

        public override void AskForReview(int pLaunchCount,
                                          int pHoursBetweenPrompts,
                                          string pTitle,
                                          string pMessage)
        {
            EtceteraAndroid.askForReview(pLaunchCount,
                                         0,
                                         pHoursBetweenPrompts,
                                         pTitle,
                                         pMessage,
                                         "com.example.android.game",
                                        true);
        }

        public override void AskForReviewNow(string pTitle, string pMessage)
        {
            EtceteraAndroid.askForReviewNow(pTitle, pMessage, "com.example.android.game", true);
        }

        public override void Reset()
        {
            EtceteraAndroid.resetAskForReview();
        }
    }
}
