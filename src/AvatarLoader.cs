/*
 * Downloads an image from a URL and shows it on this object's SpriteRenderer or, failing that, its
 * UI Image. load starts the download coroutine at once if the object is active in the hierarchy;
 * otherwise it stores the URL and sets isWait, and Update starts it later. After one success,
 * later calls are ignored unless forced.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AvatarLoader : MonoBehaviour {

	private bool isLoad = false;
	private string curLink = string.Empty;
	private bool isWait = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Update runs only while the component is enabled and the object is active, so a deferred
		// load begins once the object becomes active.
		if(isWait) {
			this.enabled = true;
			isWait = false;
			StartCoroutine (Load(curLink));
		}
	}

	public void load(string url, bool isForce_ = false) {
		if(url == string.Empty) {
			return;
		}
		this.enabled = true;
		if(isLoad && !isForce_) {
			this.enabled = false;
			return;
		}
		if(this.gameObject.activeInHierarchy) {
			StartCoroutine (Load(url));
		} else {
			curLink = url;
			isWait = true;
		}

	}

	IEnumerator Load(string url ) 
	{
		WWW www = new WWW (url);
		yield return www;
		curLink = string.Empty;
		if (www.error != null) {

			yield break;
		}

		Texture2D tex = www.texture;
		if (tex != null) {
			if (this.GetComponent<SpriteRenderer> () != null) {
				SpriteRenderer sprrender = this.GetComponent<SpriteRenderer> ();
				// The target size is twice the old sprite's pixel rect, and the scale fits the new
				// texture to it: an old width of 64 and a texture width of 256 give a scale of
				// 128/256 = 0.5.
				float width = sprrender.sprite.rect.width * 2;
				float height = sprrender.sprite.rect.height * 2;
				sprrender.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.one * 0.5f);
				this.transform.localScale = new Vector3 (width / tex.width, height / tex.height, 1);
				isLoad = true;
				this.enabled = false;
			} else if (this.GetComponent<Image> () != null) {
				Image image = this.GetComponent<Image> ();
				image.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.one * 0.5f);;
				isLoad = true;
				this.enabled = false;
			}
		}
	}

}
