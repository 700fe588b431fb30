/*
 * Runs the giftbox screen for the player's own boxes and for a friend's boxes, and lets the player
 * drag an inventory item onto a friend's box to send it. SetCursor starts a drag by splitting the
 * item into a dragged copy and a clone that stays in the slot. ReleaseCursor then either sends a
 * gift request or tweens the item back. onServerResponse settles the result and OnItemMoveBack
 * merges the two copies again. The drag fields are shared by these methods, so at most one drag is
 * live at a time. A per-session dictionary hides the gift zone for friends who were already sent a
 * gift.
 */
using UnityEngine;
using System.Collections.Generic;
using Farm;
using UnityEngine.UI;
using GameFarm2DCommon;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class FriendGiftboxesHandler : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component has started; the pointer handler
	/// and HideSilence reach the screen through it.
	/// </summary>
	public static FriendGiftboxesHandler instance;
	public GameObject userObj;
	public GameObject friendObj;
	public GameObject prefabItem;
	public ScrollViewController scrollView;
	public GameObject popUpHireBox;
	public GameObject TextAlreadyGift;
	public GameObject GiftZone;
	public GameObject[] giftBoxes;
	public GameObject[] friendGiftBoxes;
	public Text[] opTimes;
	public Text[] opPrice;
	public Image[] opPriceType;

    /// <summary>
    /// Keyed by friend game ID; an entry means a gift was sent to that friend since the last
    /// ResetListSent.
    /// </summary>
    private Dictionary<string, bool> DictAlreadySentGift = new Dictionary<string, bool>();

	private List<Farm.MsgGiftVisitConst> listGift;
	/// <summary>
	/// Null when no drag is in progress; while dragging, the item is parented under this object so
	/// it draws above the list.
	/// </summary>
	private GameObject draggingGameObj;
	/// <summary>
	/// Clone left in the original slot, holding the amount that was not taken into the drag.
	/// </summary>
	private GameObject remainingGameObj;
	/// <summary>
	/// Together with the next two fields, this records where the dragged item came from, so it can
	/// be put back or tweened back there.
	/// </summary>
	private Vector2 preAnchorPos;
	private Vector3 preWorldPos;
	private Transform preParent;
	/// <summary>
	/// Box chosen in ShowPopUpHire; OnHire reads it.
	/// </summary>
	private MsgGift currentAboutToHireBox;
	/// <summary>
	/// This and currentMsgGift describe the pending send request and are read when the server
	/// answers.
	/// </summary>
	private GiftboxHandler currentBoxhandler;
	private MsgGift currentMsgGift;

	void Start()
	{
		instance = this;
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void ResetListSent()
	{
		DictAlreadySentGift.Clear();
	}

	public void ShowEmptyGiftText()
	{
		NotifyController.print(ResourceManager.getText("you_dont_have_gift", Languages.Package.INGAME, Languages.Lang.NONE));
	}

	public void ShowPopUpHire(MsgGift gift)
	{
		currentAboutToHireBox = gift;
		// Row i is filled from hire option i, so userHireGiftInfo must have at least
		// opTimes.Length entries.
		for (int i = 0; i < opTimes.Length; i++)
		{
			opTimes[i].text = Utils.ConvertSecondToString((int)BGObjectsHandler.instance.userHireGiftInfo[i].TimeSec, TIME_FORMAT.DAY) + " " + ResourceManager.getText("day", Languages.Package.INGAME, Languages.Lang.NONE);
			opPrice[i].text = BGObjectsHandler.instance.userHireGiftInfo[i].Currency.Amount.ToString();
			ResourceManager.getSprite(BGObjectsHandler.instance.userHireGiftInfo[i].Currency, ref opPriceType[i], false);
		}

		popUpHireBox.SetActive(true);
		// The same popup id is removed in OnClosePopUpHire.
		Global.popupList.AddPopup(25);
	}

	public void OnClosePopUpHire()
	{
		popUpHireBox.SetActive(false);
		Global.sound.play (enumSound.SFX_popup_close);
		Global.popupList.RemovePopup(25);
	}

	public void OnHire(int optionIndex)
	{
		if (currentAboutToHireBox != null)
		{
			Utils.debug("On Hire id:" + currentAboutToHireBox.GiftId + " op:" + optionIndex);
			// An out-of-range option or one the player cannot afford is ignored with no message.
			if (optionIndex < BGObjectsHandler.instance.userHireGiftInfo.Count)
			{
				if (UserData.instance.isEnoughItem(BGObjectsHandler.instance.userHireGiftInfo[optionIndex].Currency))
				{
					UserData.instance.requestHireGiftbox((int)currentAboutToHireBox.GiftId, BGObjectsHandler.instance.userHireGiftInfo[optionIndex]);
				}
			}
		}
	}

	public void SetCursor(GameObject gObj)
	{
		// A drag that was never released is restored first, so its clone is destroyed and its
		// amounts are merged back.
		if (draggingGameObj != null)
		{
			OnItemMoveBack();
		}
		draggingGameObj = gObj;
		preParent = gObj.transform.parent;

		RectTransform rectInfo = (RectTransform)gObj.GetComponent<RectTransform>();

		// The clone takes the item's old place and anchored position, so the list layout does not
		// shift during the drag.
		remainingGameObj = (GameObject)Instantiate(gObj);
		remainingGameObj.transform.position = Vector3.zero;
		remainingGameObj.transform.SetParent(preParent, true);

		RectTransform rect = (RectTransform)remainingGameObj.GetComponent<RectTransform>();
		rect.anchoredPosition = rectInfo.anchoredPosition;
		rect.localScale = Vector3.one;

		preAnchorPos = new Vector2(rectInfo.anchoredPosition.x, rectInfo.anchoredPosition.y);

		draggingGameObj.transform.SetParent(transform, true);
		draggingGameObj.transform.SetAsLastSibling();
		preWorldPos = new Vector3(gObj.transform.position.x, gObj.transform.position.y, gObj.transform.position.z);

		ItemHandler tmp = draggingGameObj.GetComponent<ItemHandler>();
		// The drag carries at most maxGiftAmount. For example, 7 items with a max of 5 put 5 on
		// the dragged copy and lower the clone by 5.
		long amountGoToDragObj = (tmp.itemAmount < tmp.maxGiftAmount ? tmp.itemAmount : tmp.maxGiftAmount);

		tmp.SetAmount(amountGoToDragObj);
		tmp = remainingGameObj.GetComponent<ItemHandler>();
		tmp.UpdateAmount(-(int)amountGoToDragObj);
	}

	private void OnItemMoveBack()
	{
		// With no drag, this does nothing, so calling it twice is harmless.
		if (draggingGameObj != null && preParent != null)
		{
			ItemHandler tmp = remainingGameObj.GetComponent<ItemHandler>();
			// The clone's leftover is added back onto the dragged item, which then replaces the
			// clone in the slot.
			long amountGoToDragObj = tmp.itemAmount;

			tmp = draggingGameObj.GetComponent<ItemHandler>();
			tmp.UpdateAmount(amountGoToDragObj);

			draggingGameObj.transform.SetParent(preParent);
			draggingGameObj.GetComponent<RectTransform>().anchoredPosition = preAnchorPos;
			Destroy(remainingGameObj);

			tmp = draggingGameObj.GetComponent<ItemHandler>();
			tmp.isMoving = false;

			// Clearing these ends the drag; ReleaseCursor and a second OnItemMoveBack then see no
			// drag.
			draggingGameObj = null;
			remainingGameObj = null;
			preParent = null;
		}
	}

	public void ReleaseCursor()
	{

		// A pointer-up with no drag in progress does nothing.
		if (draggingGameObj != null && remainingGameObj != null)
		{
			bool isReturnFlag = true;
			// The id is incremented for every box, including ones that refuse drops, so it equals
			// the box's 1-based position in friendGiftBoxes.
			long giftId = 1;
			// The screen point is converted through the first camera, and the hit test below is
			// done in world space.
			Vector3 pointerScreen = Camera.allCameras [0].ScreenToWorldPoint (Input.mousePosition);
			Vector2 point = new Vector2 (pointerScreen.x, pointerScreen.y);
			foreach (GameObject gift in friendGiftBoxes) {
				GiftboxHandler handler = gift.GetComponent<GiftboxHandler> ();
				if (handler.CanDropGift())
                {
					BoxCollider2D boxCol = gift.GetComponent<BoxCollider2D> ();
					Vector2 boxSize = boxCol.size;
					Vector3 posInSp = gift.transform.TransformPoint (boxCol.offset);
					// The hit area is a rectangle of the collider's size, centered on the collider
					// offset moved into world space.
					Rect hitBox = new Rect (0, 0, boxSize.x, boxSize.y);
					hitBox.center = new Vector2 (posInSp.x, posInSp.y);

					if (hitBox.Contains (point)) {
						Utils.debug ("Drop on " + gift.name);

						List<MsgGiftVisitConst> gifts = new List<MsgGiftVisitConst>();
						MsgGiftVisitConst it = new MsgGiftVisitConst();
						ItemHandler handlerItem = draggingGameObj.GetComponent<ItemHandler>();
                        MsgItem msgItem = new MsgItem()
                        {
                            Category = handlerItem.itemCat,
                            Type = handlerItem.itemType,
                            Amount = handlerItem.itemAmount
                        };
						it.Gift = msgItem;
						// The request carries the whole dragged amount as a single gift for the
						// hit box.
						it.IsReturn = true;
						it.GiftId = giftId;
						gifts.Add (it);

						currentBoxhandler = handler;
						// The sender avatar comes from whichever social account is valid;
						// otherwise it is left empty.
						if (UserData.instance.userAccountType == AccountType.ZALO && Zalo.IsZaloUserValid())
						{
							currentBoxhandler.currentBoxInfo.SenderAvatar = Zalo.s_UserAvatarURL;
						}
						else if (UserData.instance.userAccountType == AccountType.FACEBOOK && FBManager.IsFacebookUserValid())
						{
							currentBoxhandler.currentBoxInfo.SenderAvatar = FBManager.s_UserAvatarURL;
						}
						else
						{
							currentBoxhandler.currentBoxInfo.SenderAvatar = string.Empty;
						}

						currentMsgGift = new MsgGift ();
						currentMsgGift.MGift = msgItem;
						// A hit clears this flag, so the item is not tweened back; it stays out
						// until the server answers.
						isReturnFlag = false;
						UserData.instance.sendRequestGiftToFriend (gifts);
						Global.sound.play(enumSound.SFX_PickUp);

						// The friend is marked at send time, before any response, and the gift
						// zone closes right away.
						if (!DictAlreadySentGift.ContainsKey(UserData.instance.currentFriendGameID))
						{
							DictAlreadySentGift.Add(UserData.instance.currentFriendGameID, true);
						}
						TextAlreadyGift.SetActive(true);
						GiftZone.SetActive(false);

						// Only the first box containing the point receives the gift.
						break;
					}
				}
				giftId++;
			}

			if (isReturnFlag) {
				ReturnItem ();
			}
		}
	}

	public void onServerResponse(ResponseGiftFriend response)
	{
		bool isSuccess = false;
        if (response.Result == ResponseCode.SUCCESS)
		{
			isSuccess = true;
		}

		if (isSuccess)
		{
			// On success the item is snapped to its origin instead of tweened. Setting its amount
			// to 0 and then merging leaves only the clone's leftover. For example, sending 5 of 7
			// shows 2.
			draggingGameObj.transform.position = preWorldPos;
            if (currentBoxhandler != null && currentMsgGift != null)
            {
                currentBoxhandler.LoadContentBox(currentMsgGift.MGift);
            }

			ItemHandler tmp = draggingGameObj.GetComponent<ItemHandler>();
			tmp.SetAmount(0);

			OnItemMoveBack();
		}
		else
		{
			//get item back
			ReturnItem();	
		}

		// Only the box handler is cleared here; currentMsgGift keeps the last sent gift until the
		// next drop.
		currentBoxhandler = null;
	}

	private void ReturnItem()
	{
		ItemHandler tmp = draggingGameObj.GetComponent<ItemHandler>();
		// isMoving stays true until OnItemMoveBack sets it false when the tween finishes.
		tmp.isMoving = true;

		TweenPosition tween = draggingGameObj.GetComponent<TweenPosition>();
		RectTransform rect = draggingGameObj.GetComponent<RectTransform>();

		tween.from = draggingGameObj.transform.position;
		tween.to = preWorldPos;
		// The drag state is cleared only when the tween finishes, so a new SetCursor during the
		// tween first restores this item.
		tween.SetOnFinished(OnItemMoveBack);
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public void LoadListGift(List<Farm.MsgGiftVisitConst> list)
	{
		listGift = list;
		UpdateGiftList();
	}

	public void Show()
	{
        if (!UserData.s_isInPetHouse)
        {
            InterfaceHandler.ShowAPopup();
            Global.UImanager.hideAllThings();
            userObj.SetActive(!UserData.s_isInFriendGarden);
            friendObj.SetActive(UserData.s_isInFriendGarden);
            UpdateGifts();
            popUpHireBox.SetActive(false);

            Global.sound.play(enumSound.SFX_click_open);
            UIManager.instance.setEnableGround(false);
            Global.popupList.AddPopup(24);
        }
	}

	public void UpdateGiftList()
	{
		if (listGift != null) {
			// Existing entries are cleared before the list is rebuilt from listGift.
			scrollView.reset (false);
	
			foreach (Farm.MsgGiftVisitConst msgGift in listGift) {
				GameObject obj = Instantiate (prefabItem) as GameObject;
				ItemHandler handler = obj.GetComponent<ItemHandler> ();
				// Category 19 entries below the player's level are skipped. Their counts come from
				// the event collection instead of the normal inventory.
				if (msgGift.Gift.Category == 19 && UserData.instance.level < msgGift.Level)
					continue;

				long count = 0;
				if (msgGift.Gift.Category == 19)
					count = EventCollectController.instance.GetEvenItemCount (msgGift.Gift.Type);
				else
					count = UserData.instance.getItemCount (msgGift.Gift.Category, msgGift.Gift.Type);
				handler.Set (msgGift.Gift.Category, msgGift.Gift.Type, count, (int)msgGift.Gift.Amount, msgGift.Level);
				scrollView.addChild (obj, false);
			}

			scrollView.updateSizeOfScrollRectLGVersion();
		}

        // A friend with no entry counts as not yet gifted, so the gift zone is shown.
        bool alreadySent;
        if (!DictAlreadySentGift.TryGetValue(UserData.instance.currentFriendGameID.ToString(), out alreadySent))
        {
            alreadySent = false;
        }
        TextAlreadyGift.SetActive(alreadySent);
        GiftZone.SetActive(!alreadySent);
	}

	public void UpdateGifts()
	{
		if (UserData.s_isInFriendGarden)
		{
			UserData.instance.sendRequestListGift();
			List<MsgGift> gifts = BGObjectsHandler.instance.friendGiftboxInfo.GBox;
			foreach (MsgGift gift in gifts)
			{
				// GiftId is 1-based, so box 1 maps to array index 0.
				GameObject obj = friendGiftBoxes[gift.GiftId - 1];

				LoadGift(gift, ref obj);
			}

			UpdateGiftList();
		}
		else
		{
			// Own boxes get ids 1..Length by position before the server data is applied.
			for (int i = 0; i < giftBoxes.Length; i++) giftBoxes[i].GetComponent<GiftboxHandler>().giftId = i + 1;
			List<MsgGift> gifts = BGObjectsHandler.instance.userGiftboxInfo.GBox;
			foreach (MsgGift gift in gifts)
			{
				GameObject obj = giftBoxes[gift.GiftId - 1];

				LoadGift(gift, ref obj);
			}
		}
	}

	private void LoadGift(MsgGift item, ref GameObject gameObj)
	{
		GiftboxHandler handler = (GiftboxHandler)gameObj.GetComponent<GiftboxHandler> ();
		handler.LoadBoxInfo (item);
	}

	public void OnClickBG()
	{
		if (popUpHireBox.activeSelf)
		{
			OnClosePopUpHire();
		}
	}

	public void OnClose()
	{
		if(instance.userObj.activeSelf || instance.friendObj.activeSelf) InterfaceHandler.HideAPopup();
		userObj.SetActive(false);
		friendObj.SetActive(false);

		Global.sound.play (enumSound.SFX_popup_close);
		UIManager.instance.setEnableGround(true);
        InterfaceHandler.HideAPopup();
		Global.popupList.RemovePopup(24);
	}

	/// <summary>
	/// Hides and Doesn't play sound or block the ground touch'
	/// </summary>
	public static void HideSilence()
	{
		// Does nothing before Start has set the instance.
		if(instance != null)
		{
			if(instance.userObj.activeSelf || instance.friendObj.activeSelf) InterfaceHandler.HideAPopup();
			instance.userObj.SetActive(false);
			instance.friendObj.SetActive(false);

			UIManager.instance.setEnableGround(true);
		}
	}


}
