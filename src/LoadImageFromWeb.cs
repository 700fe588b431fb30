/*
 * Downloads an asset bundle when the object starts, loads a sprite from it asynchronously and puts
 * it on this object's SpriteRenderer. It then ensures an imgs folder exists under the persistent
 * data path.
 */
using System.Collections;
using UnityEngine;

public class LoadImageFromWeb : MonoBehaviour {
	private string url = "http://127.0.0.1:8999/trophies_1";
    void Update()
    {
    }
	
	IEnumerator Start() {
       

        using (WWW www = new WWW(url)) {
			yield return www;
			
			// A download error throws, ending the coroutine before any bundle use.
			if(www.error != null)
				throw new System.Exception("WWW download had an error:" + www.error);

            AssetBundle bundle = www.assetBundle;
			
			AssetBundleRequest rq = bundle.LoadAssetAsync("trophies_1", typeof(Sprite));
			yield return rq;
			
			GetComponent<SpriteRenderer>().sprite = rq.asset as Sprite;
			Utils.debug(Application.persistentDataPath,false);
			var foldername = Application.persistentDataPath + "/imgs";
			if (!System.IO.Directory.Exists(foldername)) //whether dir exist
			{
				System.IO.Directory.CreateDirectory(foldername);
			}
			
		}
	}
}
