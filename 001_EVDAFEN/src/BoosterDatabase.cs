/*
 * Serves booster metadata from the branding manifest's booster data rather than from this asset,
 * and finds a single booster by its id.
 */
using EVDAFEN;

/// <summary>
/// Scriptable object database of boosters.
/// </summary>
public class BoosterDatabase : ScriptableDatabase<BoosterDatabase>
{
    public BoosterMetadata[] Boosters
    {
        get
        {
            return EVDAFEN.BrandingManifest<IcyTowerBranding>.Instance.BoosterData.Boosters;
        }
    }

    public BoosterMetadata GetBooster(string pId)
    {
        // This is a linear scan in which the first exact, case-sensitive Id match wins, and null
        // means no booster matched.
        foreach (var boosterMetadata in Boosters)
        {
            if (boosterMetadata.Id == pId)
            {
                return boosterMetadata;
            }
        }

        return null;
    }
}
