// Stands in for the game's Zalo SDK wrapper (Zalo of Farm_ZaloSDKPackage): not logged in unless a test has set a profile with SetTestProfile.
using UnityEngine;

public class Zalo
{
	static readonly Zalo instance = new Zalo();
	static string testId, testName, testOauthCode;
	static bool logined;

	public static bool b_ZingLoginEnable;
	public static string s_ZingID = string.Empty;
	public static string s_ZingAccessToken = string.Empty;
	public static long l_ZingAccessTokenExpire;
	public static string s_UserID = string.Empty;
	public static string s_UserDisplayName = string.Empty;
	public static string s_UserAvatarURL = string.Empty;
	public static string s_UserBirthDate = string.Empty;
	public static string s_UserGender = string.Empty;
	public static string s_UserOathCode = string.Empty;
	public static bool s_bSendNotifyToFriendsIfLoaded;

	public static Zalo getInstance()
	{
		return instance;
	}

	// The Zalo account that Login signs in with; null id removes it, so Login is cancelled again.
	public static void SetTestProfile(string id, string name, string oauthCode)
	{
		testId = id;
		testName = name;
		testOauthCode = oauthCode;
	}

	public static bool IsLogined()
	{
		return logined;
	}

	public static bool IsProfileLoaded()
	{
		return logined;
	}

	public static bool IsZaloUserValid()
	{
		return logined && !string.IsNullOrEmpty(s_UserID);
	}

	public void Login(CallbackBooleanParam callback)
	{
		if (testId != null)
		{
			s_UserID = testId;
			s_UserDisplayName = testName;
			s_UserOathCode = testOauthCode;
			logined = true;
		}
		bool result = logined;
		if (callback != null)
			SdkCallbacks.Later(() => callback(result));
	}

	public void Logout()
	{
		logined = false;
		s_UserID = s_UserDisplayName = s_UserOathCode = string.Empty;
	}

	public void CallZalo(string method)
	{
		Debug.Log("Zalo: " + method + (logined ? " (signed in as " + s_UserID + ")" : " (not signed in)"));
	}

	public void ZaloSetGameId(string gameId)
	{
		Debug.Log("Zalo: game id " + gameId);
	}

	public void UpdateFriendsList()
	{
		Debug.Log("Zalo: no Zalo friends can be fetched");
	}
}
