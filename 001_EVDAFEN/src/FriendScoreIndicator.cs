/*
 * Displays one friend's best floor and portrait. Assigning Entry refreshes the text and texture at
 * once, and uses the default portrait when the entry has no picture.
 */
using EVDAFEN;
using UnityEngine;

public class FriendScoreIndicator : MonoBehaviour
{
    public MeshRenderer Portrait;
    public tk2dTextMesh ScoreText;
    public Texture2D DefaultPortrait;

    FacebookScoresManager.Entry _entry;
    public FacebookScoresManager.Entry Entry
    {
        get { return _entry; }
        set
        {
            // The assigned entry must not be null, because its fields are read immediately.
            _entry = value;
            ScoreText.text = _entry.HighestFloor.ToString();
            ScoreText.Commit();
            if (_entry.ProfilePicture != null)
            {
                Portrait.material.mainTexture = _entry.ProfilePicture;
            }
            else
            {
                Portrait.material.mainTexture = DefaultPortrait;
            }
        }
    }
}
