/*
 * Pet item ids grouped by hundreds: 1–5 bone and food items, 101–104 bath, 201–204 play, 301–304
 * cat food, 401–404 penguin food, 501 bird, and 601–608 penguin bait and fish.
 */
namespace Defines {
	public class PetItem {
		public const int PET_ITEM_BONE				= 1;
		public const int PET_ITEM_BONE_BIG			= 2;
		public const int PET_ITEM_AUTO_SOCOLA		= 3;
		public const int PET_ITEM_BONE_1_WEEK		= 4;
		public const int PET_ITEM_FOOD_CAN			= 5;

		public const int PET_ITEM_BATH_SOAP 		= 101;
		public const int PET_ITEM_BATH_SHOWER 		= 102;
		public const int PET_ITEM_BATH_TOWEL 		= 103;
		public const int PET_ITEM_BATH_COMB 		= 104;

		public const int PET_ITEM_PLAY_BALL 		= 201;
		public const int PET_ITEM_PLAY_BALLOON 		= 202;
		public const int PET_ITEM_PLAY_MUSIC_BOX	= 203;
		public const int PET_ITEM_PLAY_BOX	 		= 204;

		/// <summary>
		/// Cat food and penguin food match each other by position; for example, CAT_FOOD_FISH_BIG
		/// is 303 and PENGUIN_FOOD_FISH_BIG is 403, exactly 100 apart.
		/// </summary>
		public const int PET_ITEM_CAT_FOOD_CAN		= 301;
		public const int PET_ITEM_CAT_FOOD_FISH_SMALL 	= 302;
		public const int PET_ITEM_CAT_FOOD_FISH_BIG	= 303;
		public const int PET_ITEM_CAT_FOOD_FISH_1_WEEK	= 304;

		public const int PET_ITEM_BIRD_EGG_SHELL	= 501;

		public const int PET_ITEM_PENGUIN_BAIT1		= 601;
		public const int PET_ITEM_PENGUIN_BAIT2		= 602;
		public const int PET_ITEM_PENGUIN_BAIT3		= 603;
		public const int PET_ITEM_PENGUIN_BAIT4		= 604;
		public const int PET_ITEM_PENGUIN_FISH1		= 605;
		public const int PET_ITEM_PENGUIN_FISH2		= 606;
		/// <summary>
		/// FISH_WEIGHT takes 607 between FISH2 and FISH3, so the fish ids 605, 606 and 608 are not
		/// contiguous.
		/// </summary>
		public const int PET_ITEM_PENGUIN_FISH_WEIGHT	= 607;
		public const int PET_ITEM_PENGUIN_FISH3		= 608;

		public const int PET_ITEM_PENGUIN_FOOD_CAN		= 401;
		public const int PET_ITEM_PENGUIN_FOOD_FISH_SMALL 	= 402;
		public const int PET_ITEM_PENGUIN_FOOD_FISH_BIG	= 403;
		public const int PET_ITEM_PENGUIN_FOOD_FISH_1_WEEK	= 404;
	}
}
