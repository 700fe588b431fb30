/*
 * Notification ids: 1 to 15 cover mail, gift box and friend events, and QUEST_COMPLETE stands
 * apart at 100.
 */
namespace Defines {
	public class Notify {
		public const int NOTIFY_MAIL_SYSTEM_GIFT 		= 1;
		public const int NOTIFY_MAIL_FRIEND_GIFT		= 2;
		public const int NOTIFY_MAIL_HELP_REQUEST		= 3;
		public const int NOTIFY_MAIL_BOX_FULL			= 4; 
		public const int NOTIFY_MAX_REQUEST				= 5; 
		public const int NOTIFY_GIFT_BOX_NEW			= 6; 
		public const int NOTIFY_GIFT_BOX_FULL			= 7; 
		public const int NOTIFY_FRIEND_SPRAY_PEST		= 8; 
		public const int NOTIFY_FRIEND_COLLECT_GOLD		= 9; 
		public const int NOTIFY_GET_REWARD				= 10; 
		public const int NOTIFY_GIFT_RETURN				= 11; 
		public const int NOTIFY_FRIEND_ASK_HELP			= 12; 
		public const int NOTIFY_FRIEND_RESCUE_PET		= 13; 
		public const int NOTIFY_FRIEND_PLAY_GAME		= 14; 
		public const int NOTIFY_ZALO_CODE_INVALID		= 15;
		/// <summary>
		/// Values 16 to 99 are unused, so new ids can go there without renumbering QUEST_COMPLETE.
		/// </summary>
		public const int NOTIFY_QUEST_COMPLETE			= 100; // done quests
	}
}
