/*
 * Builds one TowerPieceGenerator per skin manifest on the first request and returns that same
 * generator afterwards, until Purge empties the cache. The proxy overload just forwards the
 * proxy's manifest.
 */
using System.Collections.Generic;

namespace EVDAFEN
{
public class TowerPieceGeneratorCache
{
	protected Dictionary<global::TowerSkinManifest, TowerPieceGenerator> _cache = new Dictionary<global::TowerSkinManifest, TowerPieceGenerator>();

	public TowerPieceGenerator Get(global::TowerSkinManifest pSkin)
	{
		// A null manifest is logged and yields null, because a null dictionary key would throw.
		if(pSkin == null)
		{
			UnityEngine.Debug.LogError("Requested generator for null skin manifest");
			return null;
		}
		
		TowerPieceGenerator generator;
		if(!_cache.TryGetValue(pSkin, out generator))
		{
			generator = new TowerPieceGenerator(pSkin);
			_cache.Add(pSkin, generator);
		}
		
		return generator;
	}

	public TowerPieceGenerator Get(TowerSkinProxy pSkin)
	{
		return Get(pSkin.Manifest);
	}

	public void Purge()
	{
		_cache.Clear();
	}
	
	public IEnumerable<TowerPieceGenerator> CachedGenerators { get { return _cache.Values; } }
}
}
