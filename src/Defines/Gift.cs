/*
 * Gift source ids 1 to 11, covering holiday gifts, a login gift, an advertising gift and a cheat
 * gift; 0 has no name, so an unset int matches none.
 */
namespace Defines {
	public class Gift {
		public const int GIFT_NEW_YEAR 				= 1;
		public const int GIFT_CHINESE_NEW_YEAR 		= 2;
		public const int GIFT_LUNA_NEW_YEAR 		= 3;
		public const int GIFT_VALENTINE 			= 4;
		public const int GIFT_BIRTH_DAY 			= 5;
		public const int GIFT_CHRISTMAS 			= 6;
		public const int GIFT_HALLOWEEN 			= 7;
		public const int GIFT_EVENT 				= 8;
		public const int GIFT_ZALO_LOGIN 			= 9;
		public const int GIFT_VIEW_ADVERTISING 	 	= 10;
		public const int GIFT_CHEAT 	 			= 11;
	}
}
