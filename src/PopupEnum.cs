// Ids of popups kept in Global.popupList (PopuplistManager).
public enum PopupEnum
{
	SNSCONNECT = 14,
	CHOOSESNSTYPE = 15,
	COMBOPOTHINT = 17
}
