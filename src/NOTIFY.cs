// Ids of popups kept in Global.popupList (PopuplistManager).
public enum NOTIFY
{
	HintBoardControl = 7
}
