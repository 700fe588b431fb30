using Farm;

// one friend of a social network (type 0 Zalo, 1 Facebook) and, once known, the friend's game account
public class SNSFriendInfoDetail
{
	public int m_iSnsType;
	public string m_sSnsID;
	public string m_sName;
	public string m_sUrl;
	public bool m_bIsInGame;
	public string m_sFacebookFriendAccessToken;
	public MsgUserAvatar userGameInfo;

	// today's interactions with this friend (kept by SNSFriendInfo.SaveFriendsInteractData)
	public int m_iSendInvite;
	public int m_iSendAskFert;
	public int m_iSendAskSpray;
	public int m_iSendFert;
	public int m_iSendSpray;

	public SNSFriendInfoDetail(int snsType, string snsId, string name, string url, bool isInGame, string facebookFriendAccessToken = null, MsgUserAvatar gameInfo = null)
	{
		m_iSnsType = snsType;
		m_sSnsID = snsId;
		m_sName = name;
		m_sUrl = url;
		m_bIsInGame = isInGame;
		m_sFacebookFriendAccessToken = facebookFriendAccessToken;
		userGameInfo = gameInfo;
	}

	public void updateGameInfo(MsgUserAvatar gameInfo)
	{
		userGameInfo = gameInfo;
		m_bIsInGame = gameInfo != null;
		if (gameInfo != null && string.IsNullOrEmpty(m_sName))
		{
			m_sName = gameInfo.DisplayName;
		}
		if (gameInfo != null && string.IsNullOrEmpty(m_sUrl))
		{
			m_sUrl = gameInfo.Avatar;
		}
	}
}
