/*
 * Keeps the player's friends in two list and dictionary pairs keyed by social id (neighbors who
 * play, and friends not in the game), plus a stranger list. UpdateFriendsInfo moves each friend
 * the server matched to a game account into the neighbor pair, taking it out of the not-in-game
 * pair. Counts of invites, asks and gifts sent to each friend are kept in PlayerPrefs under one
 * key per social type and id, and are read back only on the day they were saved. The static panel
 * indexes are set to -1 whenever a list changes, so that the panels build their rows again from
 * the start.
 */
using System;
using System.Collections.Generic;
using Farm;
using UnityEngine;

// the player's friends: those who play (neighbors), those who do not yet, and strangers found to visit
public class SNSFriendInfo
{
	public const int SNS_ZALO = 0;
	public const int SNS_FACEBOOK = 1;
	/// <summary>
	/// The full key is this prefix, the social type, "_" and the social id, e.g.
	/// "SNS_INTERACT_1_abc".
	/// </summary>
	const string KEY_INTERACT = "SNS_INTERACT_";

	/// <summary>
	/// Created once for the whole game; the static methods change this one object.
	/// </summary>
	public static SNSFriendInfo instance = new SNSFriendInfo();
	public static SNSFriendInfoDetail s_virtualNpcDetailInfo;

	// how far each friend list panel has filled itself (-1: start again)
	public static int LastAddedNeighborIndexFLPanel = -1;
	public static int LastAddedNeighborIndexAskPanel = -1;
	public static int LastAddedNotIngameIndexFLPanel = -1;
	public static int LastAddedStrangerIndexFLPanel = -1;

	public List<SNSFriendInfoDetail> NeighborList = new List<SNSFriendInfoDetail>();
	public Dictionary<string, SNSFriendInfoDetail> NeighborDict = new Dictionary<string, SNSFriendInfoDetail>();
	public List<SNSFriendInfoDetail> NotIngameFriendList = new List<SNSFriendInfoDetail>();
	public Dictionary<string, SNSFriendInfoDetail> NotIngameFriendDict = new Dictionary<string, SNSFriendInfoDetail>();
	public List<SNSFriendInfoDetail> NeighborStrangerList = new List<SNSFriendInfoDetail>();
	public List<MsgPriceQuickBuy> quickBuyInfo = new List<MsgPriceQuickBuy>();

	// the game accounts of friends, as the server matched them to their social ids
	public static void UpdateFriendsInfo(ResponseGetFriendInfo response)
	{
		foreach (MsgUserAvatar avatar in response.Friends)
		{
			// Any account type other than FACEBOOK is counted as Zalo.
			int snsType = avatar.AccountType == AccountType.FACEBOOK ? SNS_FACEBOOK : SNS_ZALO;
			// An avatar without a social id is stored under its game user id.
			string snsId = string.IsNullOrEmpty(avatar.SnsId) ? avatar.UserId : avatar.SnsId;
			// A friend seen for the first time gets a new entry and the counts saved today; an
			// entry found already keeps its counters.
			SNSFriendInfoDetail detail = instance.GetSnsDetail(snsType, snsId);
			if (detail == null)
			{
				detail = new SNSFriendInfoDetail(snsType, snsId, avatar.DisplayName, avatar.Avatar, true);
				instance.LoadInteractData(detail);
			}
			detail.updateGameInfo(avatar);
			// Remove returns true only when the friend was in the list, and the dictionary entry
			// goes with it, so the pair stays in step.
			if (instance.NotIngameFriendList.Remove(detail))
			{
				instance.NotIngameFriendDict.Remove(detail.m_sSnsID);
			}
			// The Contains check keeps the same friend from being added twice when the server
			// lists them again.
			if (!instance.NeighborList.Contains(detail))
			{
				instance.NeighborList.Add(detail);
			}
			instance.NeighborDict[detail.m_sSnsID] = detail;
		}
		LastAddedNeighborIndexFLPanel = -1;
		LastAddedNeighborIndexAskPanel = -1;
	}

	/// <summary>
	/// Only the friend lists and panel indexes are cleared; quickBuyInfo and the virtual NPC detail
	/// are kept.
	/// </summary>
	public void ClearAllFriendsData()
	{
		NeighborList.Clear();
		NeighborDict.Clear();
		NotIngameFriendList.Clear();
		NotIngameFriendDict.Clear();
		NeighborStrangerList.Clear();
		LastAddedNeighborIndexFLPanel = -1;
		LastAddedNeighborIndexAskPanel = -1;
		LastAddedNotIngameIndexFLPanel = -1;
		LastAddedStrangerIndexFLPanel = -1;
	}

	/// <summary>
	/// A linear search of neighbors first, then of friends not in the game; strangers are not
	/// searched. Returns null when nothing matches.
	/// </summary>
	public SNSFriendInfoDetail GetSnsDetail(int snsType, string snsId)
	{
		foreach (SNSFriendInfoDetail detail in NeighborList)
		{
			if (detail.m_iSnsType == snsType && detail.m_sSnsID == snsId)
			{
				return detail;
			}
		}
		foreach (SNSFriendInfoDetail detail in NotIngameFriendList)
		{
			if (detail.m_iSnsType == snsType && detail.m_sSnsID == snsId)
			{
				return detail;
			}
		}
		return null;
	}

	// a friend known on several social networks has one entry for each
	public List<SNSFriendInfoDetail> GetSnsDetailListByGameID(string gameId)
	{
		// Only neighbors with game info are checked; the list is empty when none match.
		List<SNSFriendInfoDetail> list = new List<SNSFriendInfoDetail>();
		foreach (SNSFriendInfoDetail detail in NeighborList)
		{
			if (detail.userGameInfo != null && detail.userGameInfo.UserId == gameId)
			{
				list.Add(detail);
			}
		}
		return list;
	}

	public string GetGameID(string snsId, int snsType)
	{
		SNSFriendInfoDetail detail = GetSnsDetail(snsType, snsId);
		if (detail == null || detail.userGameInfo == null)
		{
			// Empty for a friend who is not known or has no game account.
			return string.Empty;
		}
		return detail.userGameInfo.UserId;
	}

	public MsgPriceQuickBuy GetQuickBuyInfo(int cat, int type)
	{
		if (quickBuyInfo != null)
		{
			foreach (MsgPriceQuickBuy info in quickBuyInfo)
			{
				if (info.Category == cat && info.Type == type)
				{
					return info;
				}
			}
		}
		return null;
	}

	#region interactions of the day
	// "day|invite|ask fert|ask spray|fert|spray" for each friend
	public void SaveFriendsInteractData()
	{
		// The local date as eight digits (yyyyMMdd) is stored with each record; LoadInteractData
		// drops records from any other day.
		string today = DateTime.Now.ToString("yyyyMMdd");
		foreach (SNSFriendInfoDetail detail in NeighborList)
		{
			SaveInteractData(detail, today);
		}
		foreach (SNSFriendInfoDetail detail in NotIngameFriendList)
		{
			SaveInteractData(detail, today);
		}
		// PlayerPrefs.Save writes everything to disk once, after all the keys are set.
		PlayerPrefs.Save();
	}

	void SaveInteractData(SNSFriendInfoDetail detail, string today)
	{
		// Example: invite 1, ask fert 0, ask spray 2, fert 0 and spray 1 are saved as
		// "<day>|1|0|2|0|1".
		PlayerPrefs.SetString(KEY_INTERACT + detail.m_iSnsType + "_" + detail.m_sSnsID, string.Join("|", today,
			detail.m_iSendInvite, detail.m_iSendAskFert, detail.m_iSendAskSpray, detail.m_iSendFert, detail.m_iSendSpray));
	}

	void LoadInteractData(SNSFriendInfoDetail detail)
	{
		string[] parts = PlayerPrefs.GetString(KEY_INTERACT + detail.m_iSnsType + "_" + detail.m_sSnsID, string.Empty).Split('|');
		// A record with other than six parts, or from another day, leaves the counters untouched.
		if (parts.Length != 6 || parts[0] != DateTime.Now.ToString("yyyyMMdd"))
		{
			return;
		}
		// int.TryParse sets the counter to 0 when its part is not a number.
		int.TryParse(parts[1], out detail.m_iSendInvite);
		int.TryParse(parts[2], out detail.m_iSendAskFert);
		int.TryParse(parts[3], out detail.m_iSendAskSpray);
		int.TryParse(parts[4], out detail.m_iSendFert);
		int.TryParse(parts[5], out detail.m_iSendSpray);
	}
	#endregion
}
