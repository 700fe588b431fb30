/*
 * Handles the mailbox, social account mapping, friend info, feed posting and invite traffic of the
 * UserData component. Each public send or request method builds a request message and passes it to
 * sendRequest with a CommandId. The matching private handler deserializes the server's reply from
 * a MemoryStream and updates s_mailManager, the HUD, notification popups or the friend list panel.
 * Several replies chain into further calls: mail accept, read and send replies reload new mail,
 * and successful Zalo feeds and invites feed their mails into send_MailBoxAsk or requestSendMails.
 * Fields such as acceptMailItemPos, the stored SNS ids and isJennyInfoLoaded carry state from a
 * request to its later reply.
 */
using System.Collections.Generic;
using Farm;
using static Languages;
using System;
using System.IO;
using UnityEngine;

public partial class UserData : MonoBehaviour
{
	/// <summary>
	/// Hands the whole deserialized mailbox reply to s_mailManager.loadMails without checking any
	/// status.
	/// </summary>
	private void handle_MailBoxInfo(MemoryStream data)
	{
		Utils.debug("handle_MailBoxInfo");
		ResponseUserMailBox response=new ResponseUserMailBox();
		ResponseUserMailBox.Deserialize(data,response);

		s_mailManager.loadMails(response);
	}

	/// <summary>
	/// Wraps the given mails in a help request sent as ASK_HELP, whose reply arrives in
	/// handle_MailBoxAsk. The Zalo feed and invite replies and requestAskHelpFacebook also route
	/// their collected mails through here.
	/// </summary>
	public void send_MailBoxAsk(List<MsgMail> mails)
	{
		Utils.debug("send_MailBoxAsk");

		RequestHelpFromFriend request=new RequestHelpFromFriend();
		request.Mail=mails;

		this.sendRequest(CommandId.ASK_HELP,request);
	}

	private void handle_MailBoxAsk(MemoryStream data)
	{
		Utils.debug("handle_MailBoxAsk");
		RequestHelpFromFriend response=new RequestHelpFromFriend();
		RequestHelpFromFriend.Deserialize(data,response);
		// Status 5 is the only value that shows the success text; any other status shows the
		// failure text. The friend list panel closes in both cases.
		if(response.Status==5)
		{
			NotifyController.print(ResourceManager.getText("send_request_success",Package.INGAME));
		}
		else
		{
			NotifyController.print(ResourceManager.getText("send_request_fail",Package.INGAME));	
		}
		
		FriendListHandler.instance.closePanel();
		Utils.debug("DONE handle_MailBoxAsk "+response.Status);
	}

	public void send_MailBoxRead(List<string> mailsIDs)
	{
		// Only a non-empty id list is sent. A null or empty list just clears
		// s_mailManager.isLoaded, so no MAIL_READ reply comes back and no reload follows.
		if(mailsIDs!=null && mailsIDs.Count>0)
		{
			RequestUserMail request=new RequestUserMail();
			request.ListMailId=mailsIDs;

			this.sendRequest(CommandId.MAIL_READ,request);
		}
		else
		{
			s_mailManager.isLoaded=false;
		}
	}

	/// <summary>
	/// The status is only logged, and new mail is reloaded whatever the server answered.
	/// </summary>
	private void handle_MailBoxRead(MemoryStream data)
	{
		Utils.debug("handle_MailBoxRead");

		ResponseUserMail response=new ResponseUserMail();
		ResponseUserMail.Deserialize(data,response);
		Utils.debug("DONE handle_MailBoxRead response.Status:"+response.Status);
		
		s_mailManager.loadNewMails();	
	}

	/// <summary>
	/// Unlike send_MailBoxRead, this sends the list as given, even when it is null or empty.
	/// </summary>
	public void send_MailBoxSend(List<string> mailsIDs)
	{
		RequestUserMail request=new RequestUserMail();
		request.ListMailId=mailsIDs;

		this.sendRequest(CommandId.MAIL_SEND,request);
	}

	private void handle_MailBoxSend(MemoryStream data)
	{
		Utils.debug("handle_MailBoxSend");

		ResponseUserMail response=new ResponseUserMail();
		ResponseUserMail.Deserialize(data,response);
		Utils.debug("DONE handle_MailBoxSend response.Status:"+response.Status);

		s_mailManager.loadNewMails();	
	}

	/// <summary>
	/// Before sending, stores the clicked object's position pushed 1000 units back on z in
	/// acceptMailItemPos, so the accept reply can spawn reward effects from that spot. For example,
	/// an object at (2, 3, 0) gives (2, 3, -1000). obj is dereferenced, so it must not be null.
	/// </summary>
	public void send_MailBoxAccept(List<string> mailsIDs,GameObject obj)
	{
		RequestUserMail request=new RequestUserMail();
		request.ListMailId=mailsIDs;

		acceptMailItemPos = new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z - 1000);
		this.sendRequest(CommandId.MAIL_ACCEPT,request);
	}

	/// <summary>
	/// Spawns items at whatever position the most recent send_MailBoxAccept stored. New mail is
	/// reloaded even when the reply holds no items.
	/// </summary>
	private void handle_MailBoxAccept(MemoryStream data)
	{
		Utils.debug("handle_MailBoxAccept");

		ResponseUserMail response=new ResponseUserMail();
		ResponseUserMail.Deserialize(data,response);

		if(response.ListItem!=null && response.ListItem.Count>0)
		{
			foreach(MsgItem item in response.ListItem)
			{
				// Category 19 items raise the event collection counter and spawn as a resource
				// effect, and they skip updateItemAmount. Every other item spawns as an object and
				// is added through updateItemAmount. Amounts are cast from the message type to int
				// in both paths.
				if(item.Category==19)
				{
					EventCollectController.instance.IncreaseEventItem(item.Type, (int)item.Amount);
					Global.SpamItem.SpamResource(item.Category,item.Type,(int)item.Amount,acceptMailItemPos);	
				}
				else
				{
					Global.SpamItem.SpamObject(item,acceptMailItemPos);	
					updateItemAmount(item);
				}
			}
		}
		
		Utils.debug("DONE handle_MailBoxAccept");
		s_mailManager.loadNewMails();	
	}

	/// <summary>
	/// Dispatches on the server's NotifyType code. Code 6 refreshes gift boxes, 2 and 3 reload new
	/// mail, 4 and 5 show mailbox error texts, 14 refreshes both friend lists, and 15 shows a
	/// dialog whose button starts a Zalo relogin. Any other code is only logged.
	/// </summary>
	private void handle_MailBoxNotify(MemoryStream data)
	{
		Utils.debug("handle_MailBoxNotify");
		ResponseMailNotify response=new ResponseMailNotify();
		ResponseMailNotify.Deserialize(data,response);
		Utils.debug ("response.NotifyType " + response.NotifyType);

		if(response.NotifyType == 6)
		{
			requestUserGiftboxesInfo();
		}
		else if(response.NotifyType == 3)
		{
			s_mailManager.loadNewMails();	
		}
		else if(response.NotifyType== 2)
		{
			s_mailManager.loadNewMails();	
		}
		else if(response.NotifyType==4)
		{
			NotifyController.print(ResourceManager.getText("error_mailbox_full",Package.INGAME));
		}
		else if(response.NotifyType==5)
		{
			NotifyController.print(ResourceManager.getText("error_mailbox_max_request",Package.INGAME));
		}
		else if(response.NotifyType==14)
		{
			// Both networks' friend lists are refreshed, whichever account the player is using.
			Zalo.getInstance().UpdateFriendsList();
			FBManager.getInstance().UpdateFriendsList();
		}
		else if(response.NotifyType==15)
		{
			// The button callback is OnRelogZaloSimple, which starts the relogin cycle.
			InteractiveDialogHandler.ShowForceOkDialog(ResourceManager.getText("notice",Package.INGAME),
				                                       ResourceManager.getText("oathcode_expire",Package.INGAME),
				                                       ResourceManager.getText("log_zalo",Package.INGAME),new CallbackNonParam(this.OnRelogZaloSimple));
		}

		Utils.debug("DONE handle_MailBoxNotify");
	}

	/// <summary>
	/// Starts a Zalo login whose result arrives in OnLoginZaloSimpleCallback.
	/// </summary>
	public void OnRelogZaloSimple()
	{
		Zalo.getInstance().Login(new CallbackBooleanParam(OnLoginZaloSimpleCallback));
	}

	/// <summary>
	/// After a successful login, a Zalo user id that differs from the stored userZaloID disconnects
	/// from the server, while the same id leaves the session as it is. A failed login shows the
	/// same dialog again, and its button comes back here.
	/// </summary>
	private void OnLoginZaloSimpleCallback(bool result)
	{
		Utils.debug("USERDATA OnLoginZaloSimpleCallback " +result);
		if(result)
		{
			if(userZaloID!=Zalo.s_UserID)
			{
				DisconnectFromServer();
			}
		}
		else
		{
			InteractiveDialogHandler.ShowForceOkDialog(ResourceManager.getText("notice",Package.INGAME),
				                                       ResourceManager.getText("oathcode_expire",Package.INGAME),
				                                       ResourceManager.getText("log_zalo",Package.INGAME),
				                                       new CallbackNonParam(this.OnRelogZaloSimple));
		}
	}
	
	/// <summary>
	/// Logs out of Facebook and Zalo where logged in and clears friend data. It then calls
	/// RestartGame, clears Global.isLoadingDone, destroys the UserData object immediately and loads
	/// LoadingScene.
	/// </summary>
	public void clearSnSInfo()
	{
		if(FBManager.IsLogined())
		{
			SNSFriendInfo.instance.ClearAllFriendsData();
			FBManager.getInstance().Logout();
		}
		
		if(Zalo.IsLogined())
		{
			Zalo.getInstance().Logout();
		}

		SNSFriendInfo.instance.ClearAllFriendsData();

		RestartGame();
		Global.isLoadingDone=false;
		DestroyImmediate(UserData.instance.gameObject);
		Application.LoadLevel("LoadingScene");
	}

	private void handleClearSnsInfo(MemoryStream Data)
	{
	}

	/// <summary>
	/// Sends a mapping request only when no id is stored yet for the given network, and shows the
	/// pending login status. If a different Facebook or Zalo id is already stored, the player is
	/// told which account is linked and the status shows failure. The &lt;name&gt; placeholder is
	/// replaced by the stored display name, and Facebook is also logged out. In every other case
	/// the status simply shows success, for example the same id already stored, or a Zing id
	/// already present.
	/// </summary>
	public void SendSnsMap(AccountType SnsType, string SnsId, string avatar, string displayName,string oathCode,string birthday,string gender)
	{
		Utils.debug("@@@ SendSnsMap SnsId:"+SnsId+" SnsType:"+SnsType+" avatar:"+avatar+" displayName:"+displayName+" gender:"+gender);
		Utils.debug("----- SendSnsMap userFacebookID:"+userFacebookID);
		Utils.debug("----- SendSnsMap userZaloID:"+userZaloID);
		Utils.debug("----- SendSnsMap userZingID:"+userZingID);
		Utils.debug("----- SendSnsMap Zalo.s_UserID:"+Zalo.s_UserID);
		Utils.debug("----- SendSnsMap FBManager.s_UserID:"+FBManager.s_UserID);
		Utils.debug("----- SendSnsMap Zalo.s_ZingID:"+Zalo.s_ZingID);

		if( (SnsType==AccountType.FACEBOOK
		     && (userFacebookID==null || userFacebookID==string.Empty))
		   ||(SnsType==AccountType.ZALO
		      && (userZaloID==null || userZaloID==string.Empty))
		   ||(SnsType==AccountType.ZING_ME
		      && (userZingID==null || userZingID==string.Empty)))
		{
			RequestSnsMapAccount request=new RequestSnsMapAccount();
			request.AccountType=SnsType;
			request.SnsId=SnsId;
			request.Avatar=avatar;
			request.DisplayName=displayName;
			request.ZaloVerifierCodeCode=oathCode;
			request.Birthday=birthday;
			// TryParse always overwrites _gender. A numeric string such as "2" gives 2, while null
			// or non-numeric text gives 0.
			int _gender=1;
			Utils.debug("gender:"+gender);
			Int32.TryParse(gender,out _gender);
			request.Gender=_gender;
			request.Phonenumber=string.Empty;

			
			Utils.debug("----- SendSnsMap SnsId:"+SnsId+" SnsType"+SnsType+" avatar"+avatar+" displayName"+displayName);
			this.sendRequest(CommandId.SNS_MAP_ACCOUNT,request);
			if(ConnectSocialPanel.instance!=null)
			{
				ConnectSocialPanel.instance.showLoginStatus(true);
			} 
		}
		else if(SnsType==AccountType.FACEBOOK
				&& userFacebookID!=null 
				&& userFacebookID!=string.Empty
		        && userFacebookID!=FBManager.s_UserID)
		{
			Facebook.Unity.FB.LogOut();
			NotifyController.print(ResourceManager.getText("facebook_diff",Package.INGAME).Replace("<name>",userFacebookDisplayName));
			if(ConnectSocialPanel.instance!=null)
			{
				ConnectSocialPanel.instance.showLoginStatus(false);
			}
		}
		else if(SnsType==AccountType.ZALO
				&& userZaloID!=null
				&& userZaloID!=string.Empty
		        && userZaloID!=Zalo.s_UserID)
		{
			NotifyController.print(ResourceManager.getText("zalo_diff",Package.INGAME).Replace("<name>",userZaloDisplayName));
			if(ConnectSocialPanel.instance!=null)
			{
				ConnectSocialPanel.instance.showLoginStatus(false);
			}
		}
		else
		{
			if(ConnectSocialPanel.instance!=null)
			{
				ConnectSocialPanel.instance.showLoginStatus(true);
			}
		}
	}

	/// <summary>
	/// On success, the reply's account type becomes userAccountType only while its int value is 0.
	/// The returned SNS id is then stored for its network both in memory and in PlayerPrefs. On
	/// ERROR_SNS_ID_MAPPED, a reply naming a previous account opens the change-account panel if one
	/// exists; otherwise it requests a change with REJECT_PREVIOUS_ACCOUNT. Any other result is
	/// ignored.
	/// </summary>
	public void HandleSnsMap(MemoryStream Data)
	{
		ResponseSnsMapAccount response=ResponseSnsMapAccount.Deserialize(Data);
		if(response.Result==ResponseCode.SUCCESS)
		{
			Utils.debug("----- HandleSnsMap SUCCESS response.AccountType:"+response.AccountType);

			if((int)userAccountType==0)
			{
				userAccountType=response.AccountType;
				PlayerPrefs.SetInt(KEY_USER_ACC_TYPE, (int)userAccountType);
			}
			if(response.AccountType==AccountType.ZALO)
			{
				userZaloID=response.SnsId;
				PlayerPrefs.SetString(KEY_USER_ZALOID, response.SnsId);
			}
			else if(response.AccountType==AccountType.FACEBOOK)
			{
				userFacebookID=response.SnsId;
				PlayerPrefs.SetString(KEY_USER_FBID, response.SnsId);
			}
			else if(response.AccountType==AccountType.ZING_ME)
			{
				userZingID=response.SnsId;
				PlayerPrefs.SetString(KEY_USER_ZINGID, response.SnsId);
			}
			// Flushes the PlayerPrefs writes to disk before the follow-up calls. Those calls flag
			// both networks to notify friends once loaded, fetch Facebook game requests, mark mail
			// loaded and reset the last-added neighbour indexes to -1.
			PlayerPrefs.Save();
		
			Zalo.s_bSendNotifyToFriendsIfLoaded=true;
			FBManager.s_bSendNotifyToFriendsIfLoaded=true;
			FBManager.getInstance().GetGameRequestList();
			s_mailManager.isLoaded=true;

			SNSFriendInfo.LastAddedNeighborIndexFLPanel=-1;
			SNSFriendInfo.LastAddedNeighborIndexAskPanel=-1;
			SNSFriendInfo.LastAddedNotIngameIndexFLPanel=-1;
		}
		else if(response.Result==ResponseCode.ERROR_SNS_ID_MAPPED)
		{
			Utils.debug("----- HandleSnsMap ERROR response.PreviousIndexer: "+response.PreviousIndexer);
			if(response.PreviousIndexer!=null)
			{
				if(ChangeAccountHandler.instance!=null)
				{
					ChangeAccountHandler.instance.Show(response.AccountType,response.PreviousIndexer);
				}
			}
			else
				requestChangeAccount(response.AccountType, ActionType.REJECT_PREVIOUS_ACCOUNT);
		}
	}

	/// <summary>
	/// Maps each SNS id to a game id through SNSFriendInfo for the given snsType, dropping ids that
	/// map to an empty string. Once the input is non-empty, the request goes out even if every id
	/// was dropped. A null or empty input sends nothing.
	/// </summary>
	public void SendNofityToFriends(List<string> listFriendsSnsId, int snsType=0)
	{
		Utils.debug("----- SendNofityToFriends listFriendsSnsId:"+(listFriendsSnsId!=null ? listFriendsSnsId.Count : 0));
		if(listFriendsSnsId == null || listFriendsSnsId.Count == 0)
			return;
		//check id
		RequestNotifyFriend request=new RequestNotifyFriend();
		List<string> friendGameIdList=new List<string>();
		string gameId;
		foreach(string SnsId in listFriendsSnsId)
		{
			gameId=SNSFriendInfo.instance.GetGameID(SnsId,snsType);
			if(gameId!=string.Empty)
				friendGameIdList.Add(gameId);
			Utils.debug("----- SendNofityToFriends SnsId:"+SnsId);
			Utils.debug("----- SendNofityToFriends GameId:"+gameId);
		}
		request.FriendId=friendGameIdList;
		this.sendRequest(CommandId.NOTIFY_FRIEND,request);
	}

	public void HandleNofityToFriends(MemoryStream Data)
	{
		Utils.debug("----- HandleNofityToFriends");
	}

	/// <summary>
	/// Sends a REWARD request tagged with the current userGameID and the given action.
	/// </summary>
	public void requestSingleReward(ActionType action)
	{
		RequestReward request=new RequestReward();
		request.UserId=userGameID;
		request.Action=action;
		this.sendRequest(CommandId.REWARD,request);
	}


	/// <summary>
	/// Fills only the Facebook fields of the request, while sendUpdateZaloInfo fills only the Zalo
	/// fields. Both are sent under GET_SNS_INFO.
	/// </summary>
	public void sendUpdateFacebookInfo()
	{
		RequestGetSnsInfo request=new RequestGetSnsInfo();
		request.FacebookDisplayname=FBManager.s_UserDisplayName;
		request.FacebookAvatar=FBManager.s_UserAvatarURL;
		
		this.sendRequest(CommandId.GET_SNS_INFO,request);
	}

	public void sendUpdateZaloInfo()
	{
		RequestGetSnsInfo request=new RequestGetSnsInfo();
		request.ZaloDisplayname=Zalo.s_UserDisplayName;
		request.ZaloAvatar=Zalo.s_UserAvatarURL;
		
		this.sendRequest(CommandId.GET_SNS_INFO,request);
	}

	private void handleUpdateSNSInfo(MemoryStream data)
	{
		ResponseGetSnsInfo response=ResponseGetSnsInfo.Deserialize(data);
		if(response.Result==ResponseCode.SUCCESS)
		{

		}
	}

	/// <summary>
	/// On success, refreshes both networks' friend lists.
	/// </summary>
	private void HandleUpdateSNS(MemoryStream data)
	{
		ResponseSnsUpdate response=ResponseSnsUpdate.Deserialize(data);
		Utils.debug("----- HandleUpdateSNS "+response.Result);
		if(response.Result==ResponseCode.SUCCESS)
		{
			Zalo.getInstance().UpdateFriendsList();
			FBManager.getInstance().UpdateFriendsList();
		}
	}

	/**
	 * Friends info
	 */
	public void send_RequestJennyInfo()
	{
		// Asks for one GUEST entry with the fixed user id "KimChi". isJennyInfoLoaded is cleared
		// and lastRequestJennyTime is stamped with realtime since startup.
		// handle_RequestFriendsInfo sets them back to true and 0 once that entry returns.
		isJennyInfoLoaded = false;
		List<MsgUserAvatar> friends=new List<MsgUserAvatar>();
		MsgUserAvatar friend=new MsgUserAvatar();
		friend.AccountType=AccountType.GUEST;
		friend.UserId="KimChi";
		friends.Add(friend);

		lastRequestJennyTime=Time.realtimeSinceStartup;
		send_RequestFriendsInfo(friends,false);
	}

	/// <summary>
	/// Sends only a non-empty list. It raises s_isGettingFriendsInfo, which the reply handler
	/// lowers, and passes finish through as the request's Finish flag.
	/// </summary>
	public void send_RequestFriendsInfo(List<MsgUserAvatar> friendsInfo, bool finish)
	{
		if(friendsInfo!=null && friendsInfo.Count>0)
		{
			s_isGettingFriendsInfo=true;
			Utils.debug("send_RequestFriendsInfo "+friendsInfo.Count);
			RequestGetFriendInfo request=new RequestGetFriendInfo();
			request.Friends=friendsInfo;
			request.Finish=finish;
			this.sendRequest(CommandId.GET_FRIEND_INFO,request);
		}
	}

	private void handle_RequestFriendsInfo(MemoryStream data)
	{
		Utils.debug("handle_RequestFriendsInfo");
		ResponseGetFriendInfo response=new ResponseGetFriendInfo();
		ResponseGetFriendInfo.Deserialize(data,response);
		Utils.debug("response.Friends.Count "+response.Friends.Count);

		// Only a reply holding exactly one friend with the id "KimChi" counts as the NPC answer.
		// Any other reply, including an ordinary single friend, goes to
		// SNSFriendInfo.UpdateFriendsInfo.
		if(response.Friends.Count==1
		   && response.Friends[0].UserId=="KimChi")
		{
			isJennyInfoLoaded=true;
			lastRequestJennyTime=0;
			Utils.debug("response.Friends[0].UserId "+response.Friends[0].UserId);
			// Builds a fresh NPC detail record, then copies the game data from the reply into it.
			SNSFriendInfo.s_virtualNpcDetailInfo = new SNSFriendInfoDetail (0, response.Friends [0].UserId, "KimChi", null, true, null, null);
			SNSFriendInfo.s_virtualNpcDetailInfo.updateGameInfo (response.Friends [0]);
		}
		else
		{
			Utils.debug("UpdateFriendsInfo");
			SNSFriendInfo.UpdateFriendsInfo(response);
		}

		s_isGettingFriendsInfo=false;
	}

	/**
	 * ZALO Social
	 */
	public void requestFeedZalo(string message,ActionType aType,string iconID)
	{
		// Posts to the player's own wall by making the current Zalo user id the sole target.
		requestPushWallZalo(Zalo.s_UserID,aType,message,iconID);
	}

	/// <summary>
	/// Wraps one target id into a list with no mails and forwards it, then hides the feed dialog
	/// after the request is sent.
	/// </summary>
	public void requestPushWallZalo(string snsID, ActionType aType, string message,string iconID)
	{
		List<string> snsIDs=new List<string>();
		snsIDs.Add(snsID);
		List<MsgMail> lstMail = new List<MsgMail>();
		requestPushWallZalo(snsIDs,lstMail,message,aType,iconID);
		InteractiveDialogHandler.HideFeed();
	}

	/// <summary>
	/// Records the action as feed achievement progress first, then sends ZALO_PUSH_FEED with the
	/// player's Zalo id and verifier code. mails must not be null, because the log line reads its
	/// Count.
	/// </summary>
	public void requestPushWallZalo( List<string> snsIDs,List<MsgMail> mails, string message,ActionType action,string imageName="")
	{
		requestCompleteAchievement (action,AccountType.ZALO);
		RequestZaloPushFeed request=new RequestZaloPushFeed();
		request.UserZaloId=Zalo.s_UserID;
		request.ZaloVerifierCode=Zalo.s_UserOathCode;
		request.FriendZaloId=snsIDs;
		request.Message=message;
		request.UserGameId=userGameID;
		request.ListMail=mails;
		request.Action=action;
		request.ImageName=imageName;
		
		this.sendRequest(CommandId.ZALO_PUSH_FEED,request);
		Utils.debug("ZALO requestSNSFeed request.UserZaloId:"+request.UserZaloId
		            +" request.FriendZaloId:"+request.FriendZaloId
		            +" request.Message:"+request.Message
		            +" request.UserGameId:"+request.UserGameId
		            +" request.ListMail.Count:"+request.ListMail.Count
		            +" request.ListMail.Action:"+request.Action
		            +" request.ImageName:"+request.ImageName);


	}
	
	/// <summary>
	/// Any reward items in the reply are spawned at the origin, added to the inventory, and the HUD
	/// is refreshed. For a level-up feed the per-friend results are only logged and the friend list
	/// closes. The panel is not closed on the other path.
	/// </summary>
	private void responsePushWallZalo(MemoryStream data)
	{
		Utils.debug("ZALO responseSNSFeed");
		ResponseZaloPushFeed response=ResponseZaloPushFeed.Deserialize(data);
		
		List<MsgMail> mails=new List<MsgMail>();
		
		Utils.debug("ZALO response.Result.Count : "+response.Result.Count);

		if(response.ListItem!=null && response.ListItem.Count>0)
		{
			Global.SpamItem.SpamResource(response.ListItem,Vector3.zero,0);
			updateItemAmount(response.ListItem,true);
			refreshHUD();
		}
		
		//if post success, mail item will be used to ask or send
		if(response.Result.Count>0)
		{
			if(response.Action == ActionType.ZALO_FEED_LEVEL_UP)
			{
				for( int i = 0; i < response.Result.Count; i++)
				{
					Utils.debug("ZALO ZALO_FEED_LEVEL_UP response.Result["+i+"]:"+response.Result[i]);
				}

				if(response.Result[0] == ResponseCode.SUCCESS)
				{
				}

				FriendListHandler.instance.closePanel();
			}
			else
			{
				// A result at index i collects mail i only if it is SUCCESS and the mail list
				// reaches that index. For example, results [SUCCESS, fail, SUCCESS] with two mails
				// collect only mail 0. Results must line up with FriendZaloId, which the log reads
				// at the same index.
				for( int i=0;i<response.Result.Count;i++)
				{
					Utils.debug("ZALO response.Result["+i+"]:"+response.Result[i]+" zaloid:"+response.FriendZaloId[i]);
					if(response.Result[i]!=ResponseCode.SUCCESS)
						continue;
					Utils.debug("ZALO mailitemcout:"+response.ListMail.Count);
					Utils.debug("i "+i);
					if(response.ListMail.Count>i)
					{
						Utils.debug("ZALO mailitemcout:"+response.ListMail[i].MList.Count);
						mails.Add(response.ListMail[i]);
					}
				}
				if(mails.Count>0)
				{
					send_MailBoxAsk(mails);
				}
			}
		}
	}

	/**
	 * FaceBook Social
	 */
	public void requestInviteFriendsFacebook(List<MsgMail> listMails, List<AccountType> types, List<string> snsIDs, string message, ActionType action)
	{
		// Only the first mail's item list is sent, shared by every recipient, and with no mails an
		// empty list goes. The success text shows right after sending, with a separate text for
		// rescue-pet invites.
		Utils.debug("requestInviteFriendsFacebook:"+snsIDs.Count);
		List<MsgItem> items = new List<MsgItem>();
		if (listMails != null && listMails.Count > 0) {
			items = listMails[0].MList;
		}
		requestSendMails(types,snsIDs,message,string.Empty,action,items);	

		if(action == ActionType.INVITE_FRIEND_RESCUE_PET)
		{
			NotifyController.print(ResourceManager.getText("invite_friend_rescue_dog_success", Package.INGAME));
		}
		else
		{
			NotifyController.print(ResourceManager.getText("send_request_success",Package.INGAME));
		}
	}
	
	//social help
	public void requestAskHelpFacebook(List<MsgMail> mails,bool sendMails=false)
	{
		// Sends the mails as a help request only when sendMails is true; the friend list closes
		// either way. mails must not be null.
		Utils.debug("requestAskHelpFacebook:"+mails.Count);
		if(sendMails)
			send_MailBoxAsk(mails);
		FriendListHandler.instance.closePanel();

	}
	
	/// <summary>
	/// With publish permission granted, records achievement progress and sends FACEBOOK_FEED at
	/// once. Otherwise it appends one entry each to the three parallel feed lists and starts a
	/// publish-permission login. FBManager's permission callback receives that login's result.
	/// </summary>
	public void requestFeedFacebook(string message, ActionType action, string imageName)
	{

		if(FBManager.isPublishPermissionGranted)
		{
			requestCompleteAchievement (action, AccountType.FACEBOOK);

			RequestFaceBookPushFeed request=new RequestFaceBookPushFeed();
			request.AccessToken=FBManager.s_UserOathCode;
			request.Action=action;
			request.FacebookId=FBManager.s_UserID;
			request.ImageName=imageName;
			request.Message=message;

			this.sendRequest(CommandId.FACEBOOK_FEED,request);
			Utils.debug("FACEBOOK requestFeedFacebook"
			            +" request.Action"+request.Action
			            +" request.FriendZaloId:"+request.FacebookId
			            +" request.ImageName:"+request.ImageName
			            +" request.Message:"+request.Message);
		}
		else
		{
			feedMessages.Add(message);
			feedActionTypes.Add(action);
			feedImageNames.Add(imageName);
			Utils.debug("Get permission feed");

			Facebook.Unity.FB.LogInWithPublishPermissions(FBManager.getInstance().m_oEnumPermissionFeed,
			                                    FBManager.getInstance().onGetPermissionReturn);

		}
	}

	/// <summary>
	/// Handles reward items the same way as the Zalo feed reply, and closes the friend list whether
	/// or not items came back.
	/// </summary>
	private void responseFeedFacebook(MemoryStream data)
	{
		ResponseFaceBookPushFeed response=ResponseFaceBookPushFeed.Deserialize(data);
		
		if(response.ListItem!=null && response.ListItem.Count>0)
		{
			Global.SpamItem.SpamResource(response.ListItem,Vector3.zero,0);
			updateItemAmount(response.ListItem,true);
			
			refreshHUD();
		}

		FriendListHandler.instance.closePanel();

	}

	/**
	 * Achievement
	 */
	public void requestCompleteAchievement(ActionType acionType, AccountType aType = AccountType.GUEST)
	{
		// Maps seven Zalo feed and invite actions to feed types 1 through 7. Any other action
		// stays at 0 and sends nothing, which includes Facebook feeds using other actions. For
		// example, ZALO_FEED_RANKING gives 5 and sends UPDATE_FEED_ACTION with FeedType 5 and the
		// given SNS type.
		int typeAchievement = 0;

		if(acionType == ActionType.ZALO_FEED_LEVEL_UP)
		{
			typeAchievement = 1;
		}
		else if(acionType == ActionType.ZALO_FEED_LUCKY_GIFT)
		{
			typeAchievement = 2;
		}
		else if(acionType == ActionType.ZALO_FEED_QUEST_DONE)
		{
			typeAchievement = 3;
		}
		else if(acionType == ActionType.ZALO_FEED_ACHIEVEMENT)
		{
			typeAchievement = 4;
		}
		else if(acionType == ActionType.ZALO_FEED_RANKING)
		{
			typeAchievement = 5;
		}
		else if(acionType == ActionType.ZALO_FEED_UPGRADE_POT)
		{
			typeAchievement = 6;
		}
		else if(acionType == ActionType.ZALO_INIVTE)
		{
			typeAchievement = 7;
		}


		if(typeAchievement > 0)
		{	
			RequestUpdateFeedAction request=new RequestUpdateFeedAction();
			request.FeedType = typeAchievement;
			request.SnsType = aType;
			this.sendRequest(CommandId.UPDATE_FEED_ACTION,request);
		}
	}
	
	private void responseCompleteAchievement(MemoryStream data)
	{
		ResponseUpdateFeedAction response=ResponseUpdateFeedAction.Deserialize(data);
		if(response.Result==ResponseCode.SUCCESS)
		{

		}
	}

	/// <summary>
	/// items must not be null, because the log line reads its Count.
	/// </summary>
	public void requestRewardFacebookInvite(ActionType aType, string friendFBID, string fbRequestID, List<MsgItem> items)
	{
		Utils.debug("requestRewardFacebookInvite aType:"+aType
		            +" friendFBID:"+friendFBID
		            +" fbRequestID:"+fbRequestID
		            +" items:"+items.Count);

		RequestRewardFaceBookInvite request=new RequestRewardFaceBookInvite();
		request.Action = aType;
		request.FriendFacebookId = friendFBID;
		request.FacebookRequestId = fbRequestID;
		request.ListItem = items;
		
		this.sendRequest(CommandId.REWARD_FACEBOOK_INVITE,request);
	}
	
	/// <summary>
	/// On success, deletes the Facebook game request whose id the server echoed in the reply.
	/// </summary>
	private void handleRewardFacebookInvite(MemoryStream data)
	{
		Utils.debug("handleRewardFacebookInvite");
		ResponseRewardFaceBookInvite response=ResponseRewardFaceBookInvite.Deserialize(data);
		if(response.Result==ResponseCode.SUCCESS)
		{
			FBManager.DeleteGameRequest(response.FacebookRequestId);
		}
	}
	/**
	 * New unity message style
	 **/
	public void requestInviteFriends( List<MsgMail> mails, List<string> snsIDs, string message,ActionType action,string imageName,Boolean IsInGame)
	{
		// Sends ZALO_INVITE_FRIEND with IsNotify always true and the player's Zalo id and verifier
		// code. mails must not be null, because the log reads its Count.
		RequestInviteFriend request=new RequestInviteFriend();
		request.UserZaloId=Zalo.s_UserID;
		request.ZaloVerifierCode=Zalo.s_UserOathCode;
		request.FriendZaloId=snsIDs;
		request.Message=message;
		request.IsNotify=true;
		request.ListMail=mails;
		request.Action=action;
		request.ImageName=imageName;
		request.IsInGame = IsInGame;
		
		this.sendRequest(CommandId.ZALO_INVITE_FRIEND,request);
		Utils.debug("ZALO requestInviteMoreFriends request.UserZaloId:"+request.UserZaloId
		            +" request.FriendZaloId:"+request.FriendZaloId
		            +" request.Message:"+request.Message
		            +" request.ListMail.Count:"+request.ListMail.Count
		            +" request.Action:"+request.Action);

		Utils.debug(message);
	}
	
	private void responseInviteFriends(MemoryStream data)
	{
		Utils.debug("ZALO responseInviteMoreFriends");
		ResponseInviteFriend response=ResponseInviteFriend.Deserialize(data);
		
		List<MsgMail> mails=new List<MsgMail>();
		
		Utils.debug("ZALO response.Result.Count "+response.Result.Count);
		Utils.debug("ZALO response.FriendZaloId.Count "+response.FriendZaloId.Count);
		Utils.debug("ZALO response.ListMail.Count "+response.ListMail.Count);
		
		// Walks only up to the shorter of the result and friend id lists, so extra entries in
		// either are ignored. For example, 3 results and 2 ids give a count of 2.
		int count=Mathf.Min(response.Result.Count,response.FriendZaloId.Count);


		if(response.ListItem!=null && response.ListItem.Count>0)
		{
			Global.SpamItem.SpamResource(response.ListItem,Vector3.zero,0);
			updateItemAmount(response.ListItem,true);
			refreshHUD();
		}
		
		for( int i=0;i<count;i++)
		{
			Utils.debug("ZALO response.Result["+i+"]:"+response.Result[i]+" zaloid:"+response.FriendZaloId[i]);
			if(response.Result[i]!=ResponseCode.SUCCESS)
				continue;
			
			if(response.ListMail.Count>i)
			{
				Utils.debug("ZALO mailitemcout:"+response.ListMail[i].MList.Count);
				mails.Add(response.ListMail[i]);
			}
		}

		// The first returned mail's action picks the follow-up. For rescue-pet or event invites,
		// the collected mails' SNS ids and types go to requestSendMails as a rescue-pet action
		// with no items, and the rescue text is shown. Otherwise the collected mails go to
		// send_MailBoxAsk. With no mails in the reply neither runs, and the friend list closes in
		// every case.
		if(response.ListMail.Count > 0){
			if(response.ListMail[0].Action == ActionType.INVITE_FRIEND_RESCUE_PET || response.ListMail[0].Action == ActionType.EVENT_INVITE_GET_ITEM)
			{	
				List<string> listSnsId = new List<string>();	
				List<AccountType> listSnsType = new List<AccountType> ();
				foreach(MsgMail mail in mails)
				{
					listSnsId.Add(mail.SnsId);
					listSnsType.Add (mail.SnsType);
				}
				requestSendMails(listSnsType ,listSnsId, response.ListMail[0].MailText,Zalo.s_UserOathCode, ActionType.INVITE_FRIEND_RESCUE_PET, null);
				
				NotifyController.print(ResourceManager.getText("invite_friend_rescue_dog_success",Package.INGAME));
			}
			else
			{
				send_MailBoxAsk(mails);
			}	
		}
		FriendListHandler.instance.closePanel();
	}
}
