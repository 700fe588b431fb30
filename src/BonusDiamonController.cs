/*
 * Shows a diamond reward wheel for a savings event. show slides the interface out, activates the
 * panel and requests event data with -1; ReposeUpdate then reads UserData.instance.savingPayInfo.
 * On its first call it builds one item per mark around a dial, and on later calls it
 * re-initialises those items; then it turns the hand to show progress. ReposeGetDiamonBonus
 * refreshes the item whose mark was claimed, and hide moves the interface back and deactivates the
 * panel after a short delay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Farm;
using UnityEngine.UI;

public class BonusDiamonController : MonoBehaviour {
	public static BonusDiamonController instance;
	public Text txtTimeLeft, txtInfo, txtCurDiamon;
	public RectTransform hand;
	public RectTransform posItem, posDiamon;
	public ResponseSavingPayInfo eventInfo;
	public GameObject pfItem,constantsItem;
	[NonSerialized]
	public bool isShow;

	private List<ItemBonusDiamon> listItemBonus = null;

	private void Awake()
	{
		instance = this;
	}

	public void show()
	{
		Global.interfaceHandler.MoveAllOut(0.3f);
		isShow = true;
		// ShowAPopup runs only when the panel was inactive, and OnFadeOut calls HideAPopup only
		// when it is active, so the two calls stay paired.
		if (!this.gameObject.activeSelf) InterfaceHandler.ShowAPopup();
		UIManager.instance.setEnableGround(false);
		this.gameObject.SetActive(true);
		UserData.instance.sendRequestGetDiamonBonus (-1);
	}

	public void hide()
	{
		isShow = false;
		Global.interfaceHandler.MoveAllIn(0.3f);
		UIManager.instance.setEnableGround(true);
		// Deactivation is delayed 0.2s by name while the interface moves back over 0.3s.
		Invoke("OnFadeOut", 0.2f);
	}

	public void OnFadeOut()
	{
		if (this.gameObject.activeSelf) InterfaceHandler.HideAPopup();
		this.gameObject.SetActive(false);
	}

	public void ReposeUpdate()
	{
		eventInfo = UserData.instance.savingPayInfo;
		int lenght =  eventInfo.ListMark.Count;
		// n marks split the circle into n+1 gaps: with 3 marks each gap is 90°, and items sit at
		// 270°, 180° and 90°, leaving 0° for the start.
		float distanceAngle = 360f / (lenght + 1);
		float detalAngle;
		if (listItemBonus != null) {
			for(int j = 0;j < listItemBonus.Count;j++)
			{
				listItemBonus[j].Init(eventInfo.ListMark[j], j);
			}
			txtInfo.text = ResourceManager.getTextWithPara("envent_bonusdiamon_des", "" + eventInfo.CurrentExchangeTime + "/" + eventInfo.MaxExchangeTime, Languages.Package.INGAME);
		} else {
			listItemBonus = new List<ItemBonusDiamon>();
			for(int i = 0;i < lenght;i++)
			{
				detalAngle = 360f - (i + 1) * distanceAngle;
				// The hand is turned to each slot before that item is created, so setPosition
				// reads posItem and posDiamon at that slot's angle.
				hand.transform.localEulerAngles = new Vector3(hand.localRotation.x , hand.localRotation.y,detalAngle);

				GameObject temItemObj = Instantiate(pfItem) as GameObject;
				temItemObj.transform.SetParent(constantsItem.transform, false);
				temItemObj.transform.localPosition = new Vector3(0f,0f,0f);
				ItemBonusDiamon atemItem = temItemObj.GetComponent<ItemBonusDiamon>();
				atemItem.setPosition(posItem.position, posDiamon.position);
				atemItem.Init(eventInfo.ListMark[i],i);
				listItemBonus.Add(atemItem);
			}

			string strFromDate = UserData.DateTimeFromUnixTimestamp((int)(eventInfo.StartDate)).ToString("dd/MM");
        	string strToDate = UserData.DateTimeFromUnixTimestamp((int)(eventInfo.EndDate)).ToString("dd/MM");

        	txtTimeLeft.text = ResourceManager.getTextWithParas("from_to", Languages.Package.INGAME, new string[]{strFromDate, strToDate});
			txtInfo.text = ResourceManager.getTextWithPara("envent_bonusdiamon_des", "" + eventInfo.CurrentExchangeTime + "/" + eventInfo.MaxExchangeTime, Languages.Package.INGAME);
		}
		int preDimon = 0;
		int curDimon = eventInfo.CurrentDiamond;
		txtCurDiamon.text = "" + curDimon;

		// Used-up exchanges put the hand at 0°; reaching the last mark puts it at 360 - n·gap;
		// otherwise it is interpolated. Unless exchanges are used up, ListMark needs at least one
		// mark, because the last mark is read.
		if(eventInfo.CurrentExchangeTime >= eventInfo.MaxExchangeTime){
			detalAngle =  0f;
			hand.transform.localEulerAngles = new Vector3(hand.localRotation.x , hand.localRotation.y,detalAngle);
		}else if(curDimon >= eventInfo.ListMark[lenght -1].DiamondMark){
				detalAngle =  360f - (lenght) * distanceAngle;
				hand.transform.localEulerAngles = new Vector3(hand.localRotation.x , hand.localRotation.y,detalAngle);
		}else{
			for(int i = 0;i < lenght;i++)
			{			
				if(curDimon <= eventInfo.ListMark[i].DiamondMark)
				{
					// Marks must be ascending. Example with marks 100, 300, 600 and 200 diamonds:
					// at i=1, percent = 100/200 = 0.5, so the angle is 360 - 1.5·90 = 225.
					float percent = (float)(curDimon - preDimon) / (float)(eventInfo.ListMark[i].DiamondMark - preDimon);
					detalAngle = 360f - (i + percent) * distanceAngle;
					hand.transform.localEulerAngles = new Vector3(hand.localRotation.x , hand.localRotation.y,detalAngle);
					break;
				}
				preDimon = eventInfo.ListMark[i].DiamondMark;
			}
		}
	}
	public void ReposeGetDiamonBonus(int _point)
	{
		if (listItemBonus != null) {
			for(int i = 0;i < listItemBonus.Count;i++)
			{
				// Items are matched by their DiamondMark, and only the first match is updated.
				if(listItemBonus[i].info.DiamondMark == _point){
					listItemBonus[i].updatewhenrevceivegift();
					break;
				}
			}
		}

		txtInfo.text = ResourceManager.getTextWithPara("envent_bonusdiamon_des", "" + eventInfo.CurrentExchangeTime + "/" + eventInfo.MaxExchangeTime, Languages.Package.INGAME);
	}
}
