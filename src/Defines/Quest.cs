/*
 * Quest constants: action ids 1–7, status ids 0–7, daily order ids and limits, and timing values
 * in seconds.
 */
namespace Defines {
	public class Quest {
		public const int QUEST_ACTION_SELL_PLANT 	= 1;
		public const int QUEST_ACTION_COMPLETE_ORDER 	= 2;
		public const int QUEST_ACTION_ADD_FRIEND 	= 3;
		public const int QUEST_ACTION_WATER 		= 4;
		public const int QUEST_ACTION_GIVE_MUSIC 	= 5;
		public const int QUEST_ACTION_HARVEST_PLANT = 6;
		public const int QUEST_ACTION_GROW_PLANT	= 7;
	
		/// <summary>
		/// Statuses are a separate set from actions even where the numbers overlap; for example, 2
		/// is both QUEST_ACTION_COMPLETE_ORDER and QUEST_STATUS_STARTED.
		/// </summary>
		public const int QUEST_STATUS_NONE 		= 0;
		public const int QUEST_STATUS_LOCKED 	= 1;
		public const int QUEST_STATUS_STARTED 	= 2;
		public const int QUEST_STATUS_COMPLETED = 3;
		public const int QUEST_STATUS_GOT_BONUS = 4;
		public const int QUEST_STATUS_EXPIRED 	= 5;
		public const int QUEST_STATUS_WAITING 	= 6;
		public const int QUEST_STATUS_PAUSE 	= 7;
	
		public const int QUEST_EXPIRATION_NONE 	= 0;
	
		public const int DAILY_ORDER_TOTAL  = 4;	// Daily quest orders  
		/// <summary>
		/// The daily order ids 100, 101 and 201 sit far above the action and status ranges.
		/// </summary>
		public const int DAILY_ORDER_SHORT_ID	= 100;
		public const int DAILY_ORDER_LONG_ID	= 101;
		public const int DAILY_ORDER_VIP_ID		= 201;
	 
		public const int DAILY_QUEST_INVALID_ID		= 0;
		public const int PRICE_INVALID 				= 0;
		public const int DEFAULT_QUEST_COUNT 		= 1;
		
		public const int SEC_QUEST_CANCEL_WAIT		= 300;			// 5 mins
		public const int SEC_QUEST_ORDER_CANCEL_WAIT		= 300;			// 5 mins
		public const int DAILY_QUEST_TOTAL			= 10;
		public const int TOTAL_QUEST_ORDER_SHORT_DAILY		= 6;
	
		/// <summary>
		/// For example, 1500 seconds corresponds to 3 diamonds at this rate.
		/// </summary>
		public const int PASS_SEC_PER_DIAMOND = 500;	// 500 seconds pass is counted as 1 diamond
	}
}
