/*
 * Resolves a skin id by first asking the branding's custom tower skins, then falling back to a
 * proxy cached per id. It returns null while that proxy is not ready, so a caller can simply ask
 * again later and reuse the same proxy.
 */
using System.Collections.Generic;

namespace EVDAFEN
{
public class TowerSkinLoader
{
	protected Dictionary<string, TowerSkinProxy> _cachedProxies = new Dictionary<string, TowerSkinProxy>();
	
	public global::TowerSkinManifest GetSkin(string pId)
	{
		if(BrandingManifest<global::IcyTowerBranding>.Instance.TowerSkins != null)
		{
			var customSkin = BrandingManifest<global::IcyTowerBranding>.Instance.TowerSkins.GetSkin(pId);
			if(customSkin != null)
				return customSkin;
		}
		
		TowerSkinProxy skinProxy;
		if(!_cachedProxies.TryGetValue(pId, out skinProxy))
		{
			skinProxy = new TowerSkinProxy(pId);
			_cachedProxies.Add(pId, skinProxy);
		}
		
		return skinProxy.IsReady ? skinProxy.Manifest : null;
	}
}
}
