/*
 * Ids 1 to 7 for feed actions, from a level-up to inviting a friend; none is 0, so an unset int
 * matches no action.
 */
namespace Defines {
	public class FeedAction {
		public const int FEED_ACTION_LEVEL_UP = 1;
		public const int FEED_ACTION_RECEIVE_DAILY_QUEST_LUCKY_BONUS = 2;
		public const int FEED_ACTION_COMPLETE_ALL_DAILY_QUEST = 3;
		public const int FEED_ACTION_COMPLETE_ACHIEVEMENT = 4;
		public const int FEED_ACTION_COMPLETE_TROPHY = 5;
		public const int FEED_ACTION_UPGRADE_POT_SUCCESS = 6;
		public const int FEED_ACTION_INVITE_FRIEND = 7;
	}
}
