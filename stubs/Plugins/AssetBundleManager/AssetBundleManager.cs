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
		static string baseDownloadingURL;

		public static void SetSourceAssetBundleURL(string url)
		{
			baseDownloadingURL = url;
		}

		// no manifest can be downloaded: nothing to wait for
		public static System.Collections.IEnumerator Initialize()
		{
			return null;
		}

		public static void LoadAssetBundle(string assetBundleName)
		{
			Debug.Log("AssetBundle " + assetBundleName + " from " + baseDownloadingURL + " cannot be downloaded");
		}

		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			error = "AssetBundle " + assetBundleName + " is not loaded: no bundle can be downloaded";
			return null;
		}
	}
}
