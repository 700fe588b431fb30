// Ids of popups kept in Global.popupList (PopuplistManager).
public static class POPUPNAME
{
	public const int HotDeal = 22;
}
