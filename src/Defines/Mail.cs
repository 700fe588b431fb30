/*
 * Mail types (1, 2, 7) and statuses and send results (3 to 6) share one range, and no two of them
 * collide.
 */
namespace Defines {
	public class Mail {
		public const int MAIL_TYPE_REQUEST	 			= 1;
		public const int MAIL_TYPE_GIFT					= 2;
		
		public const int MAIL_STATUS_NEW				= 3;
		public const int MAIL_STATUS_READ				= 4;
		public const int MAIL_SEND_SUCCESS				= 5;
		public const int MAIL_SEND_FAIL					= 6;
		
		public const int MAIL_TYPE_INVITE 				= 7;
	}
}
