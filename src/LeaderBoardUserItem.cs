/*
 * Fills one leaderboard row from a friend-info record and loads its avatar picture. init copies
 * the record's game fields into private fields, then calls refeshAvatar, which loads either the
 * current player's own social picture or the friend's stored picture at 128x128.
 */
using UnityEngine;
using Farm;
using UnityEngine.UI;

public class LeaderBoardUserItem : MonoBehaviour {
	public Image imgAvatar;
	public Image imgFrame;
	public Sprite sprFrameUser;
	private int gold;
	private int level;
	private long exp;
	private string id;
	private string name;
	private string avatar;
	private bool b;
	private SNSFriendInfoDetail info;
	
	// Use this for initialization
	void Start () {	}	
	// Update is called once per frame
	void Update () {}
	
	/// <summary>
	/// info_ and its userGameInfo must be non-null, because every field is read from them before
	/// refeshAvatar runs. Gold is narrowed to int by a cast.
	/// </summary>
	public void init(SNSFriendInfoDetail info_ ,bool isUser = false){
		info = info_;
		gold = (int)info.userGameInfo.Gold;
		id = info.userGameInfo.UserId;
		name = info.userGameInfo.DisplayName;
		avatar = info.userGameInfo.Avatar;
		level = info.userGameInfo.Level;
		exp = info.userGameInfo.Exp;	
		refeshAvatar(isUser);
	}
	/// <summary>
	/// For the main user, the frame sprite is swapped once per item, guarded by b, and the picture
	/// comes from the signed-in account. If neither account check passes, no picture loads. Other
	/// rows use the SNS type, id and URL kept by init, so init must run first.
	/// </summary>
	public void refeshAvatar(bool isMainUser = false){
		if(isMainUser){
			if(!b){
				imgFrame.sprite = sprFrameUser;
				b = true;
			}
			if(UserData.instance.userAccountType == AccountType.ZALO &&  Zalo.IsZaloUserValid()){
				SocialManagerHandler.LoadPicture(0,Zalo.s_UserID,Zalo.s_UserAvatarURL,ref imgAvatar,128,128);
			}else 
				if(UserData.instance.userAccountType == AccountType.FACEBOOK && FBManager.IsFacebookUserValid()){
					SocialManagerHandler.LoadPicture(1,FBManager.s_UserID,FBManager.s_UserAvatarURL,ref imgAvatar,128,128);
				}
		}else{
			SocialManagerHandler.LoadPicture(info.m_iSnsType,info.m_sSnsID,info.m_sUrl,ref imgAvatar,128,128);
		}
	}
}
