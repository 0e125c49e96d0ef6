/*
 * Spawns reward token pickups during a run after a random countdown. This happens only when the
 * active profile has reached MinimumPlayerLevel and the player is at or above the height of
 * MinimumFloor. Each token is created 20 units below the tracking camera at a random x and
 * registered with the pickup generator. The next countdown is then drawn from the double-spawn
 * range or the normal range.
 */
using UnityEngine;

public class RewardTokenGenerator : MonoBehaviour
{
    public RewardTokenPickup PickupPrefab;

    public GameContext GameContext;

    public int MinimumPlayerLevel = 0;
    public int MinimumFloor = 0;

    public float MinimumTimeInterval;
    public float MaximumTimeInterval;
    public float ChanceToDoubleSpawn;

    public float MinimumDoubleSpawnTimeInterval;
    public float MaximumDoubleSpawnTimeInterval;

    private float _spawnTimer = 0;
    /// <summary>
    /// Set to 1 on each game start. It divides both normal interval bounds.
    /// </summary>
    private float _frequencyModifier;

    private void Awake()
    {
        this.GameContext.GameStarted += OnGameStarted;
    }

    /// <summary>
    /// Gives a 0 countdown, which spawns on the first eligible frame.
    /// </summary>
    private void OnGameStarted()
    {
        _frequencyModifier = 1;

        // 15% chance to appear right away, otherwise wait the usual interval.
        if (Random.value < 0.15f)
        {
            ResetSpawnTimer(0, 0);
        }
        else
        {
            ResetSpawnTimer(MinimumTimeInterval / _frequencyModifier, MaximumTimeInterval / _frequencyModifier);
        }
    }

    private void ResetSpawnTimer(float pMinimumInterval, float pMaximumInterval)
    {
        _spawnTimer = Random.Range(pMinimumInterval, pMaximumInterval);
    }
    
    private void Update()
    {
        var profile = EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile;

        if (profile.PlayerLevel < MinimumPlayerLevel)
            return;

        if (this.GameContext.IsGameRunning)
        {
            // The countdown is frozen while the player is below the floor threshold or the game is
            // not running.
            if (this.GameContext.Player.Movement.Position.y >= this.GameContext.TowerLayout.GetHeightAtFloorLevel(MinimumFloor, true))
            {
                _spawnTimer -= Time.deltaTime;
                if (_spawnTimer <= 0)
                {
                    var newPickup = (RewardTokenPickup)Instantiate(PickupPrefab);

                    // Leaves room for the sideways sway. With Amplitude 2 the start x is within
                    // ±6, and the sway keeps it within ±8.
                    float horizontalRange = 8.0f - newPickup.GetComponent<RewardTokenMovement>().Amplitude;

                    newPickup.ResetAndPlace(this.GameContext, new Vector2((Random.value * 2.0f - 1.0f) * horizontalRange, GameContext.TrackingCamera.transform.position.y - 20.0f), null);
					
                    this.GameContext.PickupGenerator.RegisterPickup(newPickup);

                    // A successful roll uses the separate double-spawn interval range, so a second
                    // token can follow soon after.
                    if(Random.value < ChanceToDoubleSpawn)
                    {
                        ResetSpawnTimer(MinimumDoubleSpawnTimeInterval, MaximumDoubleSpawnTimeInterval);
                    }
                    else
                    {
                        ResetSpawnTimer(MinimumTimeInterval / _frequencyModifier, MaximumTimeInterval / _frequencyModifier);
                    }
                }
            }
        }
    }
}
