/// <summary>
/// Groups enums whose members take their values from Defines constants, so casting a member to int
/// gives the id the rest of the code compares. BorsType has one member per Defines.DailyAllBonus
/// constant. IngameItemCategory names the pot category, and IngameItemType names the birds and the
/// two pot eggs.
/// </summary>
public class Enums
{
	// the daily all-bonus ids (MsgDailyAllBonusInfo.Id, Defines.DailyAllBonus)
	public enum BorsType
	{
		EXPERIENCE_POINT_DOUBLE = Defines.DailyAllBonus.DAILY_ALL_BONUS_1,
		EXPERIENCE_POINT_LARGE = Defines.DailyAllBonus.DAILY_ALL_BONUS_2,
		GOLD_DOUBLE = Defines.DailyAllBonus.DAILY_ALL_BONUS_3,
		GOLD_LARGE = Defines.DailyAllBonus.DAILY_ALL_BONUS_4,
		DOUBLE_REWARD_DAILY_QUEST = Defines.DailyAllBonus.DAILY_ALL_BONUS_5,
		DOUBLE_OPEN_FRIEND_CHEST = Defines.DailyAllBonus.DAILY_ALL_BONUS_6,
		DOUBLE_REWARD_CHECKIN = Defines.DailyAllBonus.DAILY_ALL_BONUS_7,
		RATE_CAPTURE_FRIEND_PEST = Defines.DailyAllBonus.DAILY_ALL_BONUS_8,
		RATE_TIME_PLANT_GROWING = Defines.DailyAllBonus.DAILY_ALL_BONUS_9,
		RATE_UPGRADE_POT = Defines.DailyAllBonus.DAILY_ALL_BONUS_10
	}

	// the pot eggs a bird egg gives are pots
	public enum IngameItemCategory
	{
		ANIMAL = Defines.Category.CATEGORY_POT
	}

	public enum IngameItemType
	{
		CHICKEN = Defines.Bird.BIRD_CHICKEN,
		PEACOCK = Defines.Bird.BIRD_PEACOOK,
		SWAN = Defines.Bird.BIRD_SWAN,
		PHOENIX = Defines.Bird.BIRD_PHOENIX,
		POT_EGG_400 = Defines.Pot.POT_EGG_GREEN,
		POT_EGG_401 = Defines.Pot.POT_EGG_RED
	}
}
