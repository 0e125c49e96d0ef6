/*
 * At each game start, places a marker at the height of either the player's all-time highest floor
 * or their average floors per session. The marker stays hidden when that floor is zero.
 */
using EVDAFEN;
using UnityEngine;

/// <summary>
/// Draws a line that represents the player's high score.
/// </summary>
public class HiscoreLine : MonoBehaviour 
{
    public enum HiscoreLineMode
    {
        HighestFloor,
        AverageFloor
    }

    public GameContext GameContext;
    public HiscoreLineMode Mode;

    void Awake() 
    {
        // Stays hidden until a game start decides whether to show it.
        gameObject.SetActive(false);

        GameContext.GameStarting += OnGameStarting;
    }

    void OnGameStarting()
    {
        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;

        int floor = 0;
        if (Mode == HiscoreLineMode.HighestFloor)
        {
            floor = profile.AlltimeHighestFloor;
        } 
        else if (Mode == HiscoreLineMode.AverageFloor)
        {
            // The average is rounded up. It becomes 0, which hides the marker, when it equals the
            // all-time best floor.
            floor = Mathf.CeilToInt(profile.Stats.AverageFloorsPerSession);
            if (floor == profile.AlltimeHighestFloor)
            {
                floor = 0;
            }
        }

        if (floor > 0) 
        {
            // The marker sits 2.25 units above the floor's height in the tower layout.
            gameObject.transform.localPosition = new Vector3(
                0,
                GameContext.TowerLayout.GetHeightAtFloorLevel(floor) + 2.25f,
                0
                );

            gameObject.SetActive(true);
        } 
        else 
        {
            gameObject.SetActive(false);
        }
    }
}
