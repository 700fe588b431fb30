using UnityEngine;
using System.Collections;
using AssetBundles;

// Loading scene, when the Zalo payments are on (DmsZaloOn in the login reply): LoadingSceneController enables this
// component, which loads the asset bundle of the payment screens from the CDN through AssetBundleManager.
// s_IsLoadedOtherAsset tells that the load has ended; if the bundle could not be had the controller goes on without
// its sprites (their places stay blank).
public class LoadingOtherAsset : MonoBehaviour
{
	public const string assetBundleName = "otherasset";
	const int MAX_TRY = 3;
	const float RETRY_DELAY = 1f;

	public static bool s_IsLoadedOtherAsset = false;

	void Start()
	{
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		s_IsLoadedOtherAsset = false;
		AssetBundleManager.SetSourceAssetBundleURL(ResourceManager.urlCDN);
		IEnumerator manifest = AssetBundleManager.Initialize();
		if (manifest != null)
		{
			yield return StartCoroutine(manifest);
		}
		for (int tryCount = 1; tryCount <= MAX_TRY; tryCount++)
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
			Debug.LogWarning("Loading " + assetBundleName + " failed (" + tryCount + "/" + MAX_TRY + "): " + error);
			if (tryCount < MAX_TRY)
			{
				yield return new WaitForSeconds(RETRY_DELAY);
			}
		}
		s_IsLoadedOtherAsset = true;
	}
}
