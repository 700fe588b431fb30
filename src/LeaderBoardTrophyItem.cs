/*
 * Shows one leaderboard trophy row and lets the player claim its bonus. init only stores the
 * trophy ID and amount and clears isInit, so the row is built the next time OnEnable runs: it
 * fills the amount text, picks the sprites and creates one item clone per bonus listed in the
 * trophy constant table under key 7000 + trophyID. onClick sends the claim, grants and animates
 * the same bonus list, hides the collect button and shows a feed dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

public class LeaderBoardTrophyItem : MonoBehaviour {
	public GameObject goBtnCollect;
	public Image imgTrophyBG,imgTrophy;
	public Text txtAmount,txtName;
	public HandleMutilLanguagesItem handlelang;
	public TweenAlpha twAlpha;
	[HideInInspector]
	public int trophyID = 0;
	private long amount;
	private bool isInit = false;
	public GameObject pf_item;
	private List<GameObject> lstClone = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
	}	
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// Nothing is drawn here; resetting isInit makes the next OnEnable rebuild the row with these
	/// values.
	/// </summary>
	public void init(int trophyindex_,long amount_,int mode = 1){
		trophyID =trophyindex_;
		amount = amount_;
		isInit = false;
	}
	private void OnEnable(){
		init();
	}
	private void init(){
		if (!isInit &&trophyID > 0) {
			txtAmount.text = Utils.convertNumberToStringWithCommas(amount);
			// Integer division gives one background per 200: an amount from 1 to 200 gives level
			// 0, and 201 gives level 1.
			int level = Mathf.FloorToInt((amount - 1)/200);
			int imgidindex;
			if (trophyID <= 20) {
				imgidindex = trophyID;
			}else {
				// IDs above 20 cycle through icons 6 to 19: ID 21 gives 7, and ID 34 gives 6.
				imgidindex = (trophyID - 20) % 14 + 6;
			}
			ResourceManager.getSprite("trophy_level_" + level,ref imgTrophyBG);
			ResourceManager.getSprite("trophies_" + imgidindex,ref imgTrophy);
			List<MsgItem> lstitem = UserData.instance.dicTrophyConst[7000 + trophyID].Bonuses;
			float posx = 160;
			int amountitem = lstitem.Count;
			// This centres the row on x = 325. For 3 items the start is 325 + 80 × (−2) = 165, so
			// the items sit at 165, 325 and 485.
			float start_posx = 325 +posx/2*(1 - amountitem);
			float start_posy = -125;
			float z =  transform.position.z;
			int idx = 0;
			// Removes the clones from an earlier build, so a rebuild does not stack a second set
			// of items.
			foreach (GameObject oldclone in lstClone) Destroy(oldclone);
			lstClone.Clear();

			foreach (MsgItem item in lstitem) {
				GameObject itemclone = (GameObject)Instantiate(pf_item, Vector3.zero,Quaternion.identity);
				lstClone.Add(itemclone);
				itemclone.transform.GetComponent<RectTransform>().anchoredPosition=  new Vector2(start_posx +posx * idx,start_posy);
				itemclone.transform.SetParent(transform,false);
				itemclone.GetComponent<ItemUIControl>().init(item.Category,item.Type,(int)item.Amount,true);
				
				
				idx++;
			}
			isInit = true;
		}
	}

	public void onClick(){
		Global.UImanager.leaderboard.cur_TrophySendGet = this;
		UserData.instance.send_getTrophyBonus(trophyID);
		int t_index = trophyID + 7000;
		MsgTrophyConst t_item = UserData.instance.dicTrophyConst[t_index];
		UserData.instance.listReceivedTrophy.Add(t_index);
		List<MsgItem> listItemReceived = t_item.Bonuses;
		
		Global.SpamItem.SpamResource(listItemReceived,this.imgTrophy.transform.position);
		UserData.instance.updateItemAmount(listItemReceived,true);
		UserData.instance.refreshHUD();
		
		#region FEED LEVEL UP
		//feed level up
		goBtnCollect.SetActive(false);
		string message = ResourceManager.getText("feed_level_up", Languages.Package.INGAME);
		InteractiveDialogHandler.ShowFeed(message, ActionType.ZALO_FEED_RANKING, "feed_levelup");
		
		#endregion
		
		
	}
	
}
