/*
 * Fills the friend HUD from a friend-visit response and registers itself globally on Start. Reload
 * shows the friend's gold, clover, level, name, avatar and level bar, and swaps the friend
 * container with the mailbox. It hides the container when there is no response or when the
 * response is for the player's own ID. ReturnHome goes back to the player's own garden: during the
 * tutorial it rebuilds the state locally, and otherwise it requests a visit to the player's own
 * ID.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class FriendInfoHandler : MonoBehaviour {
	private ResponseFriendVisit currentFriendData;
	public GameObject mailBox;
	public Text displayName;
	public Text txtGold;
	public Text txtLike;
	public Text txtLevel;
	public Image avatar;
	public Image levelBar;
	public GameObject container;

	// Use this for initialization
	void Start () {
		Global.friendHudProperties = this;
		Global.friendHudGameObj = gameObject;
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ReturnHome()
	{
		if(TutorialManager.IsInTutorial())
		{
            // The tutorial path resets the pet-house and friend-garden flags and reloads the own
            // garden and HUD without a server round trip.
            UserData.instance.SetInPetHouse(false);
			UserData.s_isInFriendGarden = false;
            PetRoomController.instance.CloseDogfeed();
			GardenManager.instance.LoadGarden(UserData.instance.userGarden);
			Global.interfaceHandler.LoadInterface(null);
			UserData.instance.refreshHUD();
            PetController.needCheckCatData = true;
            PetController.needCheckPenguinData = true;
		}
		else
		{
			// Outside the tutorial, returning home is a visit request for the player's own ID,
			// which is handled like any other visit.
			UserData.instance.send_visitFriend(UserData.instance.userGameID, 0);
		}
	}

	public void Reload(ResponseFriendVisit response)
	{
		// A missing response or one for the player's own ID hides the friend panel and shows the
		// mailbox instead.
		bool shouldHide = (response == null || response.FriendId == UserData.instance.userGameID);
		container.SetActive(!shouldHide);

		currentFriendData = response;
		if(response != null)
		{
			txtGold.text = Utils.convertNumberToStringWithCommas(response.Indexer.Gold);
			txtLike.text = Utils.convertNumberToStringWithCommas(response.Indexer.Clover);
			txtLevel.text = response.Indexer.Level.ToString();

			// Set up name and avatar
			System.Collections.Generic.List<SNSFriendInfoDetail> snsList = SNSFriendInfo.instance.GetSnsDetailListByGameID(response.FriendId);
			if(snsList != null && snsList.Count > 0)
			{
				int index = 0;
				foreach(SNSFriendInfoDetail snsDetail in snsList)
				{
					// Both each Facebook entry and the last entry are applied, and the last one
					// applied wins. For [Facebook, Zalo], the Zalo entry ends up shown; for [Zalo,
					// Facebook], the Facebook entry is shown.
					if(index >= snsList.Count - 1 || snsDetail.m_iSnsType == (int)SnsType.FACEBOOK)
                    {
                        displayName.text = snsDetail.m_sName;
						snsDetail.userGameInfo.Level = response.Indexer.Level;
						snsDetail.userGameInfo.Exp = response.Indexer.Exp;
						snsDetail.userGameInfo.Gold = response.Indexer.Gold;
						FriendListPanel.instance.UpdateFriendInfo(snsDetail);

						SocialManagerHandler.LoadPicture(snsDetail.m_iSnsType, snsDetail.m_sSnsID, snsDetail.m_sUrl, ref avatar, 128, 128);
                    }

					index++;
				}
			}
			else if(response.Indexer.SnsFacebookDisplayName != null)
			{
				displayName.text = response.Indexer.SnsFacebookDisplayName;
				SocialManagerHandler.LoadPicture((int)SnsType.FACEBOOK, response.Indexer.SnsIdFacebook, response.Indexer.SnsFacebookAvatar, ref avatar, 128, 128);
			}
			else if(response.Indexer.SnsDisplayName != null)
			{
				displayName.text = response.Indexer.SnsDisplayName;
				SocialManagerHandler.LoadPicture((int)SnsType.ZALO, response.Indexer.SnsIdZalo, response.Indexer.SnsAvatar, ref avatar, 128, 128);
			}
			else
			{
				displayName.text = response.FriendId;
                // This one friend ID gets a fixed avatar and preset friend-list info; any other ID
                // without SNS data gets a generic sprite.
                if(response.FriendId == "KimChi")
                {
                    avatar.sprite = ResourceManager.getSprite("jenny_avatar");
					FriendListPanel.instance.UpdateFriendInfo(SNSFriendInfo.s_virtualNpcDetailInfo);
                }
                else
                {
                    avatar.sprite = ResourceManager.getSprite("farm_hud_ipad_4");
                }
			}

            // If the SNS name is empty, the friend ID is shown instead.
            if(displayName.text == null || displayName.text == string.Empty)
            {
                displayName.text = response.FriendId;
            }

			// The bar's x scale is the progress fraction; for example, 300 exp of 1200 needed
			// gives 0.25.
			float scaleFactor = (float)response.Indexer.Exp / (float)response.Indexer.ExpNextLevel;
			levelBar.transform.localScale = new Vector3(scaleFactor, 1, 1);
			UserData.instance.lastFriendName = displayName.text;
		}

		mailBox.SetActive(shouldHide);
	}
}
