public static class PopupManager
{
	// ids of the bird garden popups kept in Global.popupList (PopuplistManager)
	public enum PopupType
	{
		BIRD_ZONE = 19,
		BIRD_GARDEN_HINT = 20
	}
}
