// Stands in for the engine's AssetBundle and the download's assetBundle: a bundle is a folder laid out
// as the resources folder (assets as data files), named by a file:// address.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		private readonly string _folder;

		private AssetBundle(string pFolder)
		{
			_folder = pFolder;
			name = Path.GetFileName(pFolder);
		}

		internal static AssetBundle FromUrl(string pUrl)
		{
			string folder = pUrl.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(pUrl).LocalPath : null;
			if (folder == null || !Directory.Exists(folder))
			{
				Debug.LogError("The asset bundle '" + pUrl + "' can't be loaded.");
				return null;
			}
			return new AssetBundle(folder);
		}

		/// <summary>Loads the named asset at once; the request is done when it is returned.</summary>
		public AssetBundleRequest LoadAsync(string pName, Type pType)
		{
			return new AssetBundleRequest(Resources.LoadFromBundle(_folder, pName, pType));
		}
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		private readonly Object _asset;

		internal AssetBundleRequest(Object pAsset)
		{
			_asset = pAsset;
		}

		public Object asset
		{
			get { return _asset; }
		}
	}

	public sealed partial class WWW
	{
		private AssetBundle _assetBundle;

		/// <summary>The bundle at this address, the same one on each read.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (_assetBundle == null)
					_assetBundle = AssetBundle.FromUrl(url);
				return _assetBundle;
			}
		}
	}
}
