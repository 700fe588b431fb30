// Stands in for the game's Facebook wrapper FBManager over the Facebook SDK: not logged in unless a test has set a profile with SetTestProfile.
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FBManager
{
	static readonly FBManager instance = new FBManager();
	static string testId, testName, testToken;

	public static string s_UserID = string.Empty;
	public static string s_UserDisplayName = string.Empty;
	public static string s_UserAvatarURL = string.Empty;
	public static string s_UserBirthDate = string.Empty;
	public static string s_UserGender = string.Empty;
	public static string s_UserOathCode = string.Empty;
	public static bool isPublishPermissionGranted;
	public static bool s_bSendNotifyToFriendsIfLoaded;

	public List<string> m_oEnumPermissionFeed = new List<string> { "publish_actions" };

	public static FBManager getInstance()
	{
		return instance;
	}

	// The Facebook account that Login signs in with; null id removes it, so Login is cancelled again.
	public static void SetTestProfile(string id, string name, string token)
	{
		testId = id;
		testName = name;
		testToken = token;
	}

	// signed in while the Facebook SDK holds a session (FB.LogOut ends it)
	public static bool IsLogined()
	{
		return AccessToken.CurrentAccessToken != null;
	}

	public static bool IsProfileLoaded()
	{
		return IsLogined() && !string.IsNullOrEmpty(s_UserID);
	}

	public static bool IsFacebookUserValid()
	{
		return IsProfileLoaded();
	}

	public void Login(CallbackBooleanParam callback)
	{
		if (testId != null)
		{
			AccessToken.CurrentAccessToken = new AccessToken(testToken, testId);
			s_UserID = testId;
			s_UserDisplayName = testName;
			s_UserOathCode = testToken;
		}
		bool result = IsLogined();
		if (callback != null)
			SdkCallbacks.Later(() => callback(result));
	}

	public void Logout()
	{
		FB.LogOut();
		isPublishPermissionGranted = false;
		s_UserID = s_UserDisplayName = s_UserOathCode = string.Empty;
	}

	public void onGetPermissionReturn(ILoginResult result)
	{
		isPublishPermissionGranted = !result.Cancelled && string.IsNullOrEmpty(result.Error) && result.AccessToken != null;
		// the feeds that waited for the permission are posted now
		UserData user = UserData.instance;
		for (int i = 0; isPublishPermissionGranted && i < user.feedMessages.Count; i++)
			user.requestFeedFacebook(user.feedMessages[i], user.feedActionTypes[i], user.feedImageNames[i]);
		user.feedMessages.Clear();
		user.feedActionTypes.Clear();
		user.feedImageNames.Clear();
	}

	public void UpdateFriendsList()
	{
		Debug.Log("FBManager: no Facebook friends can be fetched");
	}

	public void GetGameRequestList()
	{
		Debug.Log("FBManager: no game requests can be fetched");
	}

	public static void DeleteGameRequest(string requestId)
	{
		Debug.Log("FBManager: delete game request " + requestId);
	}

	public static void LogBuyEventItem(long amount)
	{
		Debug.Log("FBManager app event: buy event item " + amount);
	}

	public static void LogFeedCat(int foodId)
	{
		Debug.Log("FBManager app event: feed cat " + foodId);
	}

	public static void LogFeedDog(int foodId)
	{
		Debug.Log("FBManager app event: feed dog " + foodId);
	}

	public static void LogFeedPenguin(int foodId)
	{
		Debug.Log("FBManager app event: feed penguin " + foodId);
	}

	public static void BuyDailyQuest()
	{
		Debug.Log("FBManager app event: buy daily quest");
	}
}
