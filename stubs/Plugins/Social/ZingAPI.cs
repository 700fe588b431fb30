// Stands in for the game's Zing Me sign-in wrapper ZingAPI: there is no Zing Me session, so Zalo.s_ZingID stays empty.
using UnityEngine;

public class ZingAPI
{
	public static ZingAPI instance = new ZingAPI();

	public void CheckLogin()
	{
		Debug.Log("ZingAPI: no Zing Me session on this device");
	}
}
