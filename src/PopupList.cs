// Ids of popups kept in Global.popupList (PopuplistManager); other popups pass their id as a number.
public static class PopupList
{
	public const int UPGRADE = 6;
	public const int indexDogHouse = 9;
	public const int indexDogFeed = 10;
	public const int DMS_POPUP = 12;
	public const int BirdNestEggPopup = 13;
}
