/*
 * Fills the fusion album panel with owned mix-type plants. The first Init instantiates ten cells
 * from a prefab, one per frame, and adds them to the scroll view. Each later call finds
 * listAlbumItem already filled, so it skips creation and only refreshes what the cells show.
 * UpdateItemInAlbum fills cells in order and returns the rest to their default look.
 */
using UnityEngine;
using System.Collections;
using Farm;
using static Languages;
using System.Collections.Generic;
using UnityEngine.UI;

public class FS_FusionSeedBotHander : MonoBehaviour {

	public const int INFO_MIX = 3; // thong tin tu processing

    private const int NUMBER_MIX_SEED = 10;

	public Text txtTitle;
	[Header("Scroll View Album")]
	public ScrollViewController scrollAlbum;
	public GameObject pf_AlbumItem;

	private List<FS_AlbumItemScript> listAlbumItem = new List<FS_AlbumItemScript>();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init() {
		ShowAlbum(true);
		StartCoroutine(AddDefaultItemToAlbum());
	}

	public IEnumerator AddDefaultItemToAlbum() {
		if (listAlbumItem.Count <= 0) {
			for (int i = 0; i < NUMBER_MIX_SEED; i++) {
				GameObject albumItem = Instantiate(pf_AlbumItem, Vector3.zero, Quaternion.identity) as GameObject;
				FS_AlbumItemScript spAlbumItem = albumItem.GetComponent<FS_AlbumItemScript>();
				spAlbumItem.SetDefault();
				listAlbumItem.Add(spAlbumItem);
				// Waiting for the end of a frame after each instantiation, and after each scroll
				// addition with its resize, spreads the setup across frames.
				yield return new WaitForEndOfFrame();
			}
			foreach (FS_AlbumItemScript item in listAlbumItem) {
				scrollAlbum.addChild(item.gameObject);
				scrollAlbum.updateSizeOfScrollRectDependOnChildCount();
				yield return new WaitForEndOfFrame();
			}
		}
		UpdateItemInAlbum();
	}

	public void UpdateItemInAlbum() {
		List<int> listInAlbum = new List<int>();
		foreach (MsgPlantConst item in UserData.instance.plantConst.Items) {
			if (item.PlantInfo == FS_FusionSeedBotHander.INFO_MIX) {
				// A plant is listed only if it has PlantInfo INFO_MIX and the user holds a
				// positive count of it under category 9.
				if (UserData.instance.getItemCount(9, item.Id) > 0) {
					listInAlbum.Add(item.Id);
				}
			}
		}

		// The loop stops at the shorter list, so with 12 owned plants only the first ten appear,
		// and with 3 owned, cells 3 to 9 go back to default.
		for (int i = 0; i < listInAlbum.Count && i < listAlbumItem.Count; i++) {
			listAlbumItem[i].Init(listInAlbum[i]);
		}
		for (int i = listInAlbum.Count; i < listAlbumItem.Count; i++) {
			listAlbumItem[i].SetDefault();
		}
	}

	public void ShowAlbum(bool flag) {
		scrollAlbum.gameObject.SetActive(flag);
		if (flag) {
			txtTitle.text = ResourceManager.getText("nursery_seed_bot_container_title_album", Package.INGAME, Lang.NONE);
		}
	}
}
