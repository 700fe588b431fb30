/*
 * One tier of the diamond-saving rewards. Init stores the tier, shows its diamond mark and either
 * one reward with its amount or several reward icons with a hint, then sets the claim state.
 * UpdateMarkPoint reads the shared savingPayInfo: while exchanges remain, a received tier shows
 * the mark and a reached one the button. onRevceiveClick requests the reward by mark, and
 * updatewhenrevceivegift marks it received and scatters the rewards.
 */
using UnityEngine;
using Farm;
using System;
using UnityEngine.UI;

public class ItemBonusDiamon : MonoBehaviour {
	public GameObject MarkPoint;
	public EvenGiftboxHintController hintGift;
	public GameObject	btnRevceive;

	public GameObject singleObject,mutilObject;
	public Image imgSingle;
	public Text itemAmount;
	public Text txtPoint;
	public Image[] imgMutil;
	public RectTransform rectItem, rectDiamon;
	[HideInInspector]
	public MsgSavingPayItem info = null;
	private int Index;

	public void Init(MsgSavingPayItem tlinfo, int idx)
	{
		btnRevceive.SetActive(false);
		MarkPoint.SetActive(false);
		singleObject.SetActive(false);
		mutilObject.SetActive(false);
		itemAmount.gameObject.SetActive (false);
		info = tlinfo;
		Index = idx;

		txtPoint.text = "" + info.DiamondMark;

		// More than one reward uses the multi layout; rewards beyond imgMutil.Length get no icon.
		if (info.ListReward.Count > 1) {
			mutilObject.SetActive(true);
			hintGift.init_tichluyGift(info.ListReward);

			for (int i = 0; i < info.ListReward.Count; i++) {
				if (imgMutil.Length > i) {
					MsgItem temItem = info.ListReward[i];
					imgMutil[i].gameObject.SetActive(true);
					ResourceManager.getSprite (temItem.Category, temItem.Type, ref imgMutil [i],false,1);
				}
			}
		} else {
			singleObject.SetActive(true);
			itemAmount.gameObject.SetActive (true);
			MsgItem temItem = info.ListReward[0];
			ResourceManager.getSprite (temItem.Category, temItem.Type, ref imgSingle,false,1);
			itemAmount.text = "" + temItem.Amount;
		}

		UpdateMarkPoint();
	}

	public void setPosition(Vector3 _posItem, Vector3 _posDiamon)
	{
		rectItem.position = _posItem;
		rectDiamon.position = _posDiamon;
	}

	public void UpdateMarkPoint()
	{
		// Reached means mark at or below current diamonds: mark 100 with 120 diamonds shows the
		// button. Once CurrentExchangeTime reaches MaxExchangeTime, every tier shows the mark and
		// no button.
		if (UserData.instance.savingPayInfo.CurrentExchangeTime < UserData.instance.savingPayInfo.MaxExchangeTime) {
			btnRevceive.gameObject.SetActive(false);
			MarkPoint.gameObject.SetActive(false);
			if (info.IsReceived) {
				MarkPoint.gameObject.SetActive(true);
			} else if(info.DiamondMark <= UserData.instance.savingPayInfo.CurrentDiamond){
				btnRevceive.gameObject.SetActive(true);
			}
		} else {
			btnRevceive.gameObject.SetActive(false);
			MarkPoint.gameObject.SetActive(true);
		}
	}

	public void updatewhenrevceivegift()
	{
		info.IsReceived = true;
		UpdateMarkPoint();
		// Rewards scatter from the reward icon's position, not from the item root.
		Global.SpamItem.SpamObject(info.ListReward, this.rectItem.position);
	}

	public void onRevceiveClick()
	{
		// The request names the tier by its DiamondMark, not by Index.
		UserData.instance.sendRequestGetDiamonBonus(info.DiamondMark);
	}

	public Vector3 Getpos()
	{
		return this.gameObject.transform.position;
	}
}
