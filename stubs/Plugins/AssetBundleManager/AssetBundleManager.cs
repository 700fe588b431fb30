// Stands in for AssetBundles.AssetBundleManager of the Unity AssetBundle demo: no bundle can be downloaded here, so every lookup reports an error.
using UnityEngine;

namespace AssetBundles
{
	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
	}

	public class AssetBundleManager : MonoBehaviour
	{
		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			error = "AssetBundle " + assetBundleName + " is not loaded: no bundle can be downloaded";
			return null;
		}
	}
}
