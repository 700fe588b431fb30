using UnityEngine;
using System.Collections;
using AssetBundles;

// Loading scene, SD mode: once logged in (the CDN address comes with the login) LoadingSceneController enables this
// component, which loads the main asset bundle from the CDN through AssetBundleManager; the controller then takes its
// sprites and animations. A failed load is tried again.
public class LoadingMainAsset : MonoBehaviour
{
	public const string assetBundleName = "mainasset_sd";
	const float RETRY_DELAY = 3f;

	public static bool s_IsLoadedMainAsset = false;
	public static float s_LoadingMainAssetProgress = 0f;

	void Start()
	{
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		s_IsLoadedMainAsset = false;
		s_LoadingMainAssetProgress = 0f;
		AssetBundleManager.SetSourceAssetBundleURL(ResourceManager.urlCDN);
		IEnumerator manifest = AssetBundleManager.Initialize();
		if (manifest != null)
		{
			yield return StartCoroutine(manifest);
		}
		s_LoadingMainAssetProgress = 0.5f;
		while (true)
		{
			AssetBundleManager.LoadAssetBundle(assetBundleName);
			string error = null;
			while (AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out error) == null && string.IsNullOrEmpty(error))
			{
				yield return null;
			}
			if (string.IsNullOrEmpty(error))
			{
				break;
			}
			Debug.LogWarning("Loading " + assetBundleName + " failed, trying again: " + error);
			yield return new WaitForSeconds(RETRY_DELAY);
		}
		s_LoadingMainAssetProgress = 1f;
		s_IsLoadedMainAsset = true;
	}
}
