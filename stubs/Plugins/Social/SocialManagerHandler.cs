// Stands in for the game's SNS picture loader SocialManagerHandler and its channel numbers eMsgSocialChannel.
using UnityEngine.UI;

public static class eMsgSocialChannel
{
	public const int ZALO = 0;
	public const int FACEBOOK = 1;
}

public static class SocialManagerHandler
{
	public static void LoadPicture(int snsType, string snsId, string url, ref Image image, int width = 128, int height = 128, string cacheGroup = null)
	{
		// avatars come from the SNS picture services, which cannot be reached: the image keeps the sprite it has
		UnityEngine.Debug.Log("SocialManagerHandler: no picture for " + snsType + "/" + snsId);
	}
}
