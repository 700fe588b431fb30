/*
 * Builds and shows a three-tab pot album: a normal upgrade tree, a zodiac set and an event set,
 * each in its own ScrollViewController. Other code raises the static s_bIsAlbumReady flag, and the
 * next Update consumes it by calling LoadAlbum. LoadAlbum reads pot definitions from
 * GardenManager, follows their upgrade links into line lists and instantiates single or paired row
 * prefabs. The tab handlers set currentAlbum, mark their button as selected and call Show, which
 * activates only the matching view. Hide reverses the open tweens and deactivates the container
 * once they finish.
 */
using UnityEngine;
using System.Collections.Generic;
using Farm;
using UnityEngine.UI;
using Facebook.MiniJSON;
public class PotAlbumManager : MonoBehaviour
{
	/// <summary>
	/// These values are stored in currentAlbum, and Show treats any value other than ALBUM_NORMAL
	/// and ALBUM_ZODIAC as the event tab.
	/// </summary>
	public const int ALBUM_NORMAL = 0;
	public const int ALBUM_ZODIAC = 1;
	public const int ALBUM_EVENT = 2;
	public static PotAlbumManager instance;
	public ScrollViewController viewHandler;
	public ScrollViewController viewZodiacHandler;
	public ScrollViewController viewEventHandler;
	
	public GameObject prefabPotAlbumItem;
	public GameObject prefabPotAlbumItemSplit;
	
	public TweenScale tweenscale;
	public TweenAlpha tweenalpha;
	public TweenAlpha tweenalphablackbg;
	public GameObject albumContainer;
	public Button btnPot;
	public Button btnPotZodiac;
	public Button btnPotEvent;
	private List<MsgPotConst> singleLineItems;
	private List<MsgPotConst> goldLineItems;
	private List<MsgPotConst> diamondLineItems;
	private List<MsgPotConst> zodiacLineItems;
	private List<MsgPotConst> eventLineItems;
	
	private int currentAlbum;
	
	/// <summary>
	/// Holds the language the item texts were last drawn in; Update compares it each frame with the
	/// global setting.
	/// </summary>
	private Languages.Lang currentLang = Languages.s_currentLang;
	
	/// <summary>
	/// This is a one-shot request. Update builds the album and clears the flag, so several raises
	/// before the next frame collapse into one rebuild.
	/// </summary>
	public static bool s_bIsAlbumReady = false;
	void Start ()
	{
		instance = this;
	}
	void Update ()
	{
		if(s_bIsAlbumReady) {
			LoadAlbum ();
			s_bIsAlbumReady = false;
		}
		
		// On a language switch, existing rows only re-read their texts and are not rebuilt.
		if(currentLang != Languages.s_currentLang) {
			currentLang = Languages.s_currentLang;
			ReloadPots();
		} 
	}
	
	/// <summary>
	/// Checks the paired-row component first and falls back to the single-row one; rows with
	/// neither are skipped.
	/// </summary>
	private void ReloadPots() {
		foreach(RectTransform item in viewHandler.Allchilds) {
			PotAlbumDoubleItemHandler eachDoubleChild = item.gameObject.GetComponent<PotAlbumDoubleItemHandler>();
			PotAlbumItemHandler eachSingleChild = item.gameObject.GetComponent<PotAlbumItemHandler>();
			if(eachDoubleChild != null) {
				eachDoubleChild.ReloadText();
			} else if(eachSingleChild != null) {
				eachSingleChild.ReloadText();
			}
		}
		foreach(RectTransform item in viewZodiacHandler.Allchilds) {
			PotAlbumDoubleItemHandler eachDoubleChild = item.gameObject.GetComponent<PotAlbumDoubleItemHandler>();
			PotAlbumItemHandler eachSingleChild = item.gameObject.GetComponent<PotAlbumItemHandler>();
			if(eachDoubleChild != null) {
				eachDoubleChild.ReloadText();
			} else if(eachSingleChild != null) {
				eachSingleChild.ReloadText();
			}
		}
	}
	/// <summary>
	/// Static, so it is shared by every instance. Show and Hide use it to play the open and close
	/// tweens only once per transition.
	/// </summary>
	public static bool isShow = false;
	/// <summary>
	/// Runs on every tab click. When the album is already open, both guards below are skipped and
	/// only the visible view changes.
	/// </summary>
	public void Show ()
	{
		if (albumContainer.activeSelf == false) {
			InterfaceHandler.ShowAPopup ();
			albumContainer.SetActive (true);
		}
		if (isShow == false) {
			tweenscale.PlayForward ();
			tweenalpha.PlayForward ();
			tweenalphablackbg.PlayForward ();
			Global.sound.play_popup_open ();
			Global.popupList.AddPopup (2);
			isShow = true;
		}
		
		if(currentAlbum == ALBUM_NORMAL){
			viewHandler.gameObject.SetActive(true);
			viewZodiacHandler.gameObject.SetActive(false);
			viewEventHandler.gameObject.SetActive(false);
		} else if(currentAlbum == ALBUM_ZODIAC){
			viewHandler.gameObject.SetActive(false);
			viewZodiacHandler.gameObject.SetActive(true);
			viewEventHandler.gameObject.SetActive(false);
		} else {
			viewHandler.gameObject.SetActive(false);
			viewZodiacHandler.gameObject.SetActive(false);
			viewEventHandler.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Runs by Invoke after the close tweens, so the container stays visible while it fades; it
	/// then hands control back to the shop.
	/// </summary>
	private void deactive() {
		if (albumContainer.activeSelf == true) {
			InterfaceHandler.HideAPopup ();
			albumContainer.SetActive (false);
		}
		Global.shopControl.BackFromAlbum ();
	}

	private void resetAllBtn () {
		setActiveBtn(btnPotZodiac);
		setActiveBtn(btnPot);
		setActiveBtn(btnPotEvent);
	}

	private void setActiveBtn(Button btn) {
		btn.enabled = true;
		btn.image.enabled = true;
		btn.transform.FindChild ("ImageDisable").gameObject.SetActive (false);
		btn.GetComponentsInChildren<Text> (true) [0].gameObject.SetActive (false);
	}

	/// <summary>
	/// Marks a tab as the current one: the button stops taking clicks, its image is swapped for the
	/// ImageDisable child, and its first Text child, found even if inactive, is shown.
	/// </summary>
	private void setDeActiveBtn(Button btn) {
		btn.enabled = false;
		btn.image.enabled = false;
		btn.transform.FindChild ("ImageDisable").gameObject.SetActive (true);
		btn.GetComponentsInChildren<Text> (true) [0].gameObject.SetActive (true);
	}

	public void onClick_Pot() {
		currentAlbum = ALBUM_NORMAL;
		
		resetAllBtn ();
		setDeActiveBtn (btnPot);
		Global.sound.play_click_open ();
		Show ();
	}

	/// <summary>
	/// Fixed pot ids for the zodiac and event tabs. Array order is display order, and ids that
	/// GardenManager does not return are skipped.
	/// </summary>
	public static int[] ZODIAC_POTS = new int[]{200,201,202,203,204,205,206,207,208,209,210,211};
	public static int[] EVENT_POTS = new int[]{300,301,302,303,304,400,401,402,305,306};

	public void onClick_PotZodiac() {
		currentAlbum = ALBUM_ZODIAC;
		resetAllBtn ();
		setDeActiveBtn (btnPotZodiac);
		Global.sound.play_click_open ();
		Show ();
	}
	public void onClick_PotEvent() {
		currentAlbum = ALBUM_EVENT;
		resetAllBtn ();
		setDeActiveBtn (btnPotEvent);
		Global.sound.play_click_open ();
		Show ();
	}
	public void Hide ()
	{
		if (isShow) {
			tweenscale.PlayReverse ();
			tweenalpha.PlayReverse ();
			tweenalphablackbg.PlayReverse ();
			Global.sound.play_popup_close ();
			isShow = false;
			// Deactivation waits for the black background fade plus 0.1 s, and the string must
			// match the deactive method name.
			Invoke ("deactive", tweenalphablackbg.duration + 0.1f);
			Global.popupList.RemovePopup (2);
		}
	}
	
	/// <summary>
	/// Every call resets all three views and recreates their rows from GardenManager's current pot
	/// data.
	/// </summary>
	private void LoadAlbum ()
	{
		singleLineItems = new List<MsgPotConst> ();
		goldLineItems = new List<MsgPotConst> ();
		diamondLineItems = new List<MsgPotConst> ();
		// Walks the gold upgrade chain from pot 1 while the next pot has no extra upgrade; the
		// first pot that has one becomes the branch point. For example, with 1 to 2 to 3 and pot 3
		// offering an extra upgrade to 10, the single line is 1, 2, 3.
		MsgPotConst self = GardenManager.instance.getPotConst (1);
		if (self != null) {
			MsgPotConst temp = self;
			do {
				singleLineItems.Add (temp);
				temp = GardenManager.instance.getPotConst (temp.UpgradeCostGold.UpgradeToPot);
			} while (temp != null && (temp.UpgradeCostExtra == null || temp.UpgradeCostExtra.UpgradeToPot <= 0));
			// The branch pot closes the single line. If the chain runs out without one, middle
			// stays null and both split lines stay empty.
			MsgPotConst middle = null;
			if (temp != null) {
				middle = temp;
				singleLineItems.Add (temp);
			}
			if (middle != null) {
				// The gold line starts at the branch pot's gold upgrade target and follows gold
				// upgrades from there.
				temp = GardenManager.instance.getPotConst (middle.UpgradeCostGold.UpgradeToPot);
				
				if (temp != null) {
					do {
						goldLineItems.Add (temp);
						temp = GardenManager.instance.getPotConst (temp.UpgradeCostGold.UpgradeToPot);
					} while (temp != null);
				}
				// The diamond line starts at the branch pot's extra upgrade target, then follows
				// diamond upgrades instead of gold ones.
				temp = GardenManager.instance.getPotConst (middle.UpgradeCostExtra.UpgradeToPot);
				if (temp != null) {
					do {
						diamondLineItems.Add (temp);
						temp = GardenManager.instance.getPotConst (temp.UpgradeCostDiamond.UpgradeToPot);
					} while (temp != null);
				}
			}
		}
		zodiacLineItems = new List<MsgPotConst> ();
		foreach (int potId in ZODIAC_POTS) {
			MsgPotConst pot = GardenManager.instance.getPotConst (potId);
			if (pot != null) {
				zodiacLineItems.Add (pot);
			}
		}
		
		eventLineItems = new List<MsgPotConst> ();
		foreach (int potId in EVENT_POTS) {
			MsgPotConst pot = GardenManager.instance.getPotConst (potId);
			if (pot != null) {
				eventLineItems.Add (pot);
			}
		}
		
		viewHandler.reset ();
		foreach (MsgPotConst item in singleLineItems) {
			GameObject go = Instantiate (prefabPotAlbumItem) as GameObject;
			PotAlbumItemHandler potAlbumItemHandler = go.GetComponent<PotAlbumItemHandler> ();
			// Pot 1 heads the list, so its incoming arrow is hidden.
			if (item.Id == 1) {
				potAlbumItemHandler.arrow.SetActive (false);
			}
			potAlbumItemHandler.LoadSlot (item.Id);
			viewHandler.addChild (go, false);
		}
		
		// load pot has at least 2 df type.
		int countMin = 0;
		// Takes the larger of the two counts so every gold and diamond pot gets a row. For
		// example, 4 gold and 2 diamond pots give 4 rows, with slot 2 hidden in the last two.
		if (goldLineItems.Count > diamondLineItems.Count) {
			countMin = goldLineItems.Count;
		} else {
			countMin = diamondLineItems.Count;
		}
		bool firstTime = true;
		for (int i = 0; i< countMin; i++) {
			MsgPotConst itemGold;
			MsgPotConst itemDiamond;
			if (i < goldLineItems.Count) {
				itemGold = goldLineItems [i];
			} else {
				itemGold = null;
			}
			if (i < diamondLineItems.Count) {
				itemDiamond = diamondLineItems [i];
			} else {
				itemDiamond = null;
			}
			GameObject go = Instantiate (prefabPotAlbumItemSplit) as GameObject;
			PotAlbumDoubleItemHandler potAlbumItemHandler = go.GetComponent<PotAlbumDoubleItemHandler> ();
			if (itemGold != null) {
				bool isEnabled = itemGold.Enable;
				if (isEnabled) {
					potAlbumItemHandler.arrow1.SetActive(true);
					potAlbumItemHandler.ShowRequirementHint1(true);
				} else {
					potAlbumItemHandler.ShowRequirementHint1(false);
					potAlbumItemHandler.FadeArrow1();
					potAlbumItemHandler.arrow1.SetActive(false);
				}
				
				potAlbumItemHandler.LoadSlot1 (itemGold.Id);
			} else {
				potAlbumItemHandler.HideSlot1 ();
			}

			if(itemDiamond != null) {
				bool isEnabled = itemDiamond.Enable;
				if (isEnabled) {
					potAlbumItemHandler.arrow2.SetActive(true);
					potAlbumItemHandler.ShowRequirementHint2(true);
				} else {
					potAlbumItemHandler.FadeArrow2();
					potAlbumItemHandler.arrow2.SetActive(false);
					potAlbumItemHandler.ShowRequirementHint2(false);
				}
				
				potAlbumItemHandler.LoadSlot2 (itemDiamond.Id);
			} else {
				potAlbumItemHandler.HideSlot2 ();
			}
			// The first split row sits directly under the branch pot, so it shows the fork arrows
			// instead of the straight per-slot arrows.
			if (firstTime) {
				if(itemGold != null) {
					potAlbumItemHandler.arrow1.SetActive (false);
				}
				if(itemDiamond != null) {
					potAlbumItemHandler.arrow2.SetActive (false);
				}
				potAlbumItemHandler.arrowSplitTop.SetActive (true);
				potAlbumItemHandler.arrowSplitBottom.SetActive (true);
				firstTime = false;
			} else {
				potAlbumItemHandler.arrowSplitTop.SetActive (false);
				potAlbumItemHandler.arrowSplitBottom.SetActive (false);
			}
			viewHandler.addChild (go, false);
		}

		viewHandler.updateSizeOfScrollRectDependOnChildCount (false);
		
		viewZodiacHandler.reset ();
		bool isFirstItem = true;
		PotAlbumDoubleItemHandler potItemZodiacHandler = null;
		GameObject goTemp = null;
		// Packs two pots per row: odd positions create a row and fill slot 1, and even positions
		// fill slot 2 and attach the row. With all 12 zodiac ids present, this gives 6 rows.
		foreach (MsgPotConst item in zodiacLineItems) {
			if (isFirstItem) {
				goTemp = Instantiate (prefabPotAlbumItemSplit) as GameObject;
				potItemZodiacHandler = goTemp.GetComponent<PotAlbumDoubleItemHandler> ();
				potItemZodiacHandler.arrowSplitTop.SetActive (false);
				potItemZodiacHandler.arrowSplitBottom.SetActive (false);
				potItemZodiacHandler.arrow1.SetActive(false);
				potItemZodiacHandler.arrow2.SetActive(false);
				potItemZodiacHandler.LoadSlot1 (item.Id);
			} else {
				potItemZodiacHandler.LoadSlot2 (item.Id);
				viewZodiacHandler.addChild (goTemp, false);
				potItemZodiacHandler = null;
			}
			isFirstItem = !isFirstItem;
		}

		viewZodiacHandler.updateSizeOfScrollRectDependOnChildCount (false);
		
		viewEventHandler.reset ();
		isFirstItem = true;
		potItemZodiacHandler = null;
		goTemp = null;
		// Uses the same pairing, but the row is attached as soon as slot 1 is filled and slot 2
		// starts hidden until a following pot fills it.
		foreach (MsgPotConst item in eventLineItems) {
			if (isFirstItem) {
				goTemp = Instantiate (prefabPotAlbumItemSplit) as GameObject;
				potItemZodiacHandler = goTemp.GetComponent<PotAlbumDoubleItemHandler> ();
				potItemZodiacHandler.arrowSplitTop.SetActive (false);
				potItemZodiacHandler.arrowSplitBottom.SetActive (false);
				potItemZodiacHandler.arrow1.SetActive(false);
				potItemZodiacHandler.arrow2.SetActive(false);
				potItemZodiacHandler.LoadSlot1 (item.Id);
				potItemZodiacHandler.HideSlot2();
				viewEventHandler.addChild (goTemp, false);
			} else {
				potItemZodiacHandler.LoadSlot2 (item.Id);
				potItemZodiacHandler = null;
			}
			isFirstItem = !isFirstItem;
		}
		
		viewEventHandler.updateSizeOfScrollRectDependOnChildCount (false);
	}
}
