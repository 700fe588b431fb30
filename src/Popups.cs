// Ids of popups kept in Global.popupList (PopuplistManager).
public enum Popups
{
	BIRDHARM_SHOP = 18
}
