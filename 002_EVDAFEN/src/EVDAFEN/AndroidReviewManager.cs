/*
 * Forwards review requests to the EtceteraAndroid plugin with a fixed package name string and
 * false as the last argument, the only difference from AmazonReviewManager's calls. AskForReview
 * passes the launch count and hour interval with 0 in the second slot, AskForReviewNow passes only
 * title and message, and Reset calls resetAskForReview.
 */
namespace EVDAFEN
{
    public class AndroidReviewManager : ReviewManager
    {
        public AndroidReviewManager() { }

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
                                         false);
        }

        public override void AskForReviewNow(string pTitle, string pMessage)
        {
            EtceteraAndroid.askForReviewNow(pTitle, pMessage, "com.example.android.game", false);
        }

        public override void Reset()
        {
            EtceteraAndroid.resetAskForReview();
        }
    }
}
