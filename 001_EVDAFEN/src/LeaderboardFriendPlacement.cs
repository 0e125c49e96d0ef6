/*
 * Shows a leaderboard rank number on its text mesh, set through SetPlacement.
 */
using UnityEngine;

public class LeaderboardFriendPlacement : MonoBehaviour
{
    public tk2dTextMesh PlacementText;

    public void SetPlacement(int placement)
    {
        PlacementText.text = string.Empty + placement;
        PlacementText.Commit();
    }
}
