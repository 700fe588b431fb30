/// <summary>
/// Holds the integer ids shared with the server: the global PetType constants and, in namespace
/// Farm, enums and constant classes for pets, item categories, entities, quests and similar.
/// Several names share a number; for example, ItemCategory.SPECIAL_POT, Kind.POT,
/// EntityCategory.POT2 and CategoryType.POT are all 5. The global PetType and Farm.PetType share a
/// name, and inside namespace Farm the enum is found first.
/// </summary>
public static class PetType
{
	public const int PET_DOG = 0;
	public const int PET_CAT = 1;
	public const int PET_PENGUIN = 2;
	/// <summary>
	/// These are aliases: CAT and PENGUIN are 1 and 2, the same as PET_CAT and PET_PENGUIN.
	/// </summary>
	public const int CAT = PET_CAT;
	public const int PENGUIN = PET_PENGUIN;
}

namespace Farm
{
	public enum PetType
	{
		PET_TYPE_DOG = 0,
		PET_TYPE_CAT = 1,
		PET_TYPE_PENGUIN = 2,
		CAT = PET_TYPE_CAT,
		PENGUIN = PET_TYPE_PENGUIN,
	}

	public enum PetName
	{
		DOG = 0,
		CAT = 1,
	}

	public enum Gender
	{
		MALE = 1,
		FEMALE = 2,
	}

	public enum ItemCategory
	{
		GOLD = 2,
		DIAMOND = 3,
		USER_EXP = 4,
		SPECIAL_POT = 5,
		STUFF = 7,
		DOG_FOOD = 11,
		TREASURE_BOX = 13,
		LADYBOSS = 14,
		PET_TOOL = 17,
		/// <summary>
		/// PET_TOOL and BIRD_SHOP are both 17, so they compare equal, and ToString of 17 may give
		/// either name.
		/// </summary>
		BIRD_SHOP = 17,
		EVENT_ITEM = 19,
		ITEM_STATIC = 22,
		PET_COLLECT_EXP = 23,
		CAT_FOOD = 24,
		PENGUIN_FOOD = 27,
	}

	public enum EnumItemCat
	{
		CAT_CURRENCY = 1,
		CAT_POT = 5,
		CAT_SEED = 9,
		CAT_SUPPORT = 13,
	}

	public enum Kind
	{
		POT = 5,
		FOOD = 17,
	}

	public enum EntityCategory
	{
		POT2 = 5,
		STUFF_GLASS = 7,
		POT1 = 9,
		SPECIAL_ITEM = 14,
	}

	public enum CategoryEntity
	{
		MULTI_HOUSE_OBJECT = 11,
		PETHOUSE = 18,
		CAT = 24,
		PAYMENT_BOARD_BOOST = 26,
		POT_MUG = 109,
		POT_GEMINI = 202,
		POT_PISCES = 211,
	}

	public enum UserDataType
	{
		/// <summary>
		/// These are the same numbers as ItemCategory's DOG_FOOD, CAT_FOOD and PENGUIN_FOOD (11,
		/// 24, 27).
		/// </summary>
		DOG_DATA = 11,
		CAT_DATA = 24,
		PENGUIN_DATA = 27,
	}

	public enum SpecialItem
	{
		INVISIBLE_GIRL = 1,
	}

	public enum TreasureBoxCategory
	{
		TREASURE_BOX_SEED = 15,
	}

	public enum BIRD_SHOP_TYPE
	{
		EGG_SHELL = 501,
	}

	public enum FoodId
	{
		ROD_1 = 601,
		ROD_2 = 602,
	}

	public enum UpgradePotId
	{
		POT_CLASSIC_1 = 1,
		POT_LANTERN = 6,
		POT_NEW_LANTERN = 7,
		POT_NEW_CLASSIC_3 = 9,
	}

	public enum PotCombo
	{
		COMBO_ZODIAC = 3,
		COMBO_HOLY_TUXEDOCAT = 4,
		COMBO_BUTTERFLY = 6,
		COMBO_SUMMER = 11,
		COMBO_EGG_TRIANGLE = 12,
		COMBO_AUTUMN = 13,
	}

	public enum TextGroup
	{
		INFORMATION = 1,
		EXTRA = 2,
	}

	public enum SnsType
	{
		FACEBOOK = 1,
		ZALO = 5,
	}

	public enum EnumSubQuestAction
	{
		REQUEST = 0,
		GIVE = 1,
	}

	public enum FunctionType
	{
		PLANTBAG_COLLECTION = 1,
		EGG_COLLECTION = 2,
		SEEDBAG_COLLECTION = 3,
	}

	public enum QuestStatus
	{
		QUEST_READY_TO_START = 0,
		QUEST_PROGRESSING = 1,
		QUEST_READY_TO_COMPLETE = 2,
		QUEST_COMPLETE = 3,
		QUEST_DONE = 4,
		QUEST_FINISH_SCREENSHOT = 5,
	}

	public enum EnumQuestState
	{
		/// <summary>
		/// DONE is 3, the value of QuestStatus.QUEST_COMPLETE, not of QUEST_DONE (4).
		/// </summary>
		DONE = 3,
	}

	public enum EnumQuestType
	{
		/// <summary>
		/// Only the first member is set, and each later one counts up by one: QUEST_LEVEL is 2 and
		/// QUEST_ADD_FRIEND is 27. Inserting a member shifts every member after it.
		/// </summary>
		QUEST_SHOP = 1,
		QUEST_LEVEL,
		QUEST_FERTILIZED,
		QUEST_SEED,
		QUEST_PLANT_STATE,
		QUEST_FISH_BREED,
		QUEST_FISH_EATTING,
		QUEST_FISH_EMPLOY,
		QUEST_PEST_REMOVE,
		QUEST_FISH_HARVEST,
		QUEST_FISH_GIVE,
		QUEST_FARM_EXP,
		QUEST_PET_EVOLVE,
		QUEST_PLANT_BUY,
		QUEST_PLANT_HARVEST,
		QUEST_FRIEND_VISIT,
		QUEST_FRIEND_INVITE,
		QUEST_PET_FEED,
		QUEST_PLANT_GIVE,
		QUEST_GAIN_EXP,
		QUEST_PLANT_EAT,
		QUEST_FRIEND_GIVE,
		QUEST_FRIEND_HELP,
		QUEST_POST_FEED,
		QUEST_PLANT_HAVEST,
		QUEST_COMPLETE_QUEST_GROUP,
		QUEST_ADD_FRIEND,
	}

	public static class ItemTypeId
	{
		/// <summary>
		/// These are taken from ItemCategory, so they are 2 and 3; as consts they can stand in
		/// switch cases and attribute arguments.
		/// </summary>
		public const int ITEM_INGAME_CURRENCY1 = (int)ItemCategory.GOLD;
		public const int ITEM_INGAME_CURRENCY2 = (int)ItemCategory.DIAMOND;
		public const int ITEM_BONIUS_STAMP = 7;
		public const int ITEM_FEED_DOMESTIC_BIRD = 17;
	}

	public enum ItemIdStamp
	{
		FILL_STAMP_DOG = 7,
	}

	public static class CategoryType
	{
		public const int POT = 5;
		public const int SOURCE_LM_FEED = 9;
	}

	public static class PlantConstConfig
	{
		public const int LUCKY_POT_REQUIRE_AMOUNT_GLASS = 1;
		public const int LUCKY_POT_REQUIRE_AMOUNT_INVISIBLE_GIRL = 1;
	}

	public static class BASE_GROUP
	{
		public const int BASE = 1;
	}

	public static class BASE_GROUP_BASE
	{
		public const int BASE_STEP_LEVEL_UP = 47;
	}

	public static class CmdButtonAction
	{
		public const int BUY_EVENT_ITEM_PANEL = 100;
	}
}
