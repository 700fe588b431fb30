using Defines;

namespace Defines
{
	public class Category
	{
		public const int CATEGORY_NONE = 0 ;
		public const int CATEGORY_GOLD = 2 ;	
		public const int CATEGORY_DIAMOND = 3 ;
		public const int CATEGORY_EXP = 4 ;
		public const int CATEGORY_POT = 5 ;
		public const int CATEGORY_PLANT = 9 ;
		public const int CATEGORY_COLLECTION_ITEM = 7 ;
		public const int CATEGORY_SEED = 9 ;
		public const int CATEGORY_DECORATION = 10 ;
		public const int CATEGORY_PET = 11 ;	
		public const int CATEGORY_BOOST = 13 ;
		public const int CATEGORY_BUG = 14 ;
		public const int CATEGORY_WORM = 15 ;
		public const int CATEGORY_GIFT = 16 ;
		public const int CATEGORY_PET_ITEM = 17 ;
		public const int CATEGORY_PET_HOUSE = 18 ;
		public const int CLIENT_VERSION = 7 ;
		public const int CATEGORY_EVENT = 19 ;
		public const int CATEGORY_PLANT_PRODUCT = 20 ;
		public const int CATEGORY_PET_WEAR = 21 ;
		public const int CATEGORY_PET_HEART = 22 ;
		public const int CATEGORY_PET_EXP = 23 ;
		public const int CATEGORY_PET_CAT = 24 ;
		public const int CATEGORY_PET_BIRD = 25 ;
		public const int CATEGORY_GARDEN_BOOST = 26 ;
		public const int CATEGORY_PET_PENGUIN = 27 ;
	}

	public class Bug
	{
		public const int ID_INVALID = 0 ;
		public const int BUG_INVALID = 0 ;
		public const int BUG_LADY = 1 ;
	}

	public class Boost
	{
		public const int BOOST_INVALID = 0 ;
		public const int BOOST_FERTILIZER = 1 ;
		public const int BOOST_FERTILIZER_VIP = 2 ;
		public const int BOOST_SPRAY = 3 ;
		public const int BOOST_BUG_NET = 4 ;
		public const int BOOST_PINK_ROPE = 5 ;
		public const int BOOST_PINK_ROPE_VIP = 6 ;
		public const int BOOST_GARDEN_1 = 7 ;
		public const int BOOST_GARDEN_2 = 8 ;
		public const int BOOST_GARDEN_3 = 9 ;
		public const int BOOST_GARDEN_4 = 10 ;
		public const int BOOST_GARDEN_5 = 11 ;
		public const int BOOST_GARDEN_6 = 12 ;
		public const int BOOST_GARDEN_7 = 13 ;
		public const int BOOST_GARDEN_8 = 14 ;		
		public const int BOOST_CLOVER = 15 ;
		public const int BOOST_LUCKY_CHARM = 16 ;
	}

	public class Bird
	{
		public const int ID_INVALID = 0 ;
		public const int BIRD_INVALID = 0 ;
		public const int BIRD_CHICKEN = 1 ;
		public const int BIRD_PEACOOK = 2 ;
		public const int BIRD_SWAN = 3 ;
		public const int BIRD_PHOENIX = 4 ;
	}

	public class CollectionItem
	{
		public const int NAIL = 1 ;
		public const int PLANK = 2 ;
		public const int BOLT = 3 ;
		public const int SCREW = 4 ;
		public const int WOOD = 5 ;
		public const int STEEL_NUT = 6 ;
		public const int BONUS_STAMP = 7 ;
		public const int GOLDEN_GLOVES = 8 ;
		public const int YELLOW_CHIP = 9 ;
		public const int PURPLE_CHIP = 10 ;
		public const int YELLOW_GIFT_BOX = 11 ;
		public const int PURPLE_GIFT_BOX = 12 ;
	}

	public class Decoration
	{
		public const int ID_INVALID = 0 ;
		public const int DECORATION_BACKGROUND_1 = 1 ;
		public const int DECORATION_BACKGROUND_2 = 2 ;
		public const int DECORATION_BACKGROUND_3 = 3 ;
		public const int DECORATION_BACKGROUND_4 = 4 ;
		public const int DECORATION_BACKGROUND_5 = 5 ;
		public const int DECORATION_BACKGROUND_6 = 6 ;
		public const int DECORATION_BACKGROUND_7 = 7 ;
		public const int DECORATION_BACKGROUND_8 = 8 ;
		public const int DECORATION_BACKGROUND_9 = 9 ;
		public const int DECORATION_BACKGROUND_10 = 10 ;
		public const int DECORATION_BACKGROUND_11 = 11 ;
		public const int DECORATION_BACKGROUND_12 = 12 ;
		public const int DECORATION_BACKGROUND_13 = 13 ;
		public const int DECORATION_BACKGROUND_14 = 14 ;
		public const int DECORATION_BACKGROUND_15 = 15 ;
		public const int DECORATION_BACKGROUND_16 = 16 ;
		public const int DECORATION_BACKGROUND_17 = 17 ;
		public const int DECORATION_BACKGROUND_18 = 18 ;
		public const int DECORATION_BACKGROUND_19 = 19 ;
		public const int DECORATION_BACKGROUND_20 = 20 ;
		public const int DECORATION_BACKGROUND_21 = 21 ;
		public const int DECORATION_BACKGROUND_22 = 22 ;
		public const int DECORATION_BACKGROUND_23 = 23 ;
		public const int DECORATION_BACKGROUND_24 = 24 ; //! 묘비
		public const int DECORATION_BACKGROUND_25 = 25 ; //! 동반자 신사
		public const int DECORATION_BACKGROUND_26 = 26 ; //! 거울 연못
		public const int DECORATION_BACKGROUND_27 = 27 ;
	}
	
	public class DailyAllBonus
	{
		public const int DAILY_ALL_BONUS_INVALID = 0;
		public const int DAILY_ALL_BONUS_1 = 1;
		public const int DAILY_ALL_BONUS_2 = 2;
		public const int DAILY_ALL_BONUS_3 = 3;
		public const int DAILY_ALL_BONUS_4 = 4;
		public const int DAILY_ALL_BONUS_5 = 5;
		public const int DAILY_ALL_BONUS_6 = 6;
		public const int DAILY_ALL_BONUS_7 = 7;
		public const int DAILY_ALL_BONUS_8 = 8;
		public const int DAILY_ALL_BONUS_9 = 9;
		public const int DAILY_ALL_BONUS_10 = 10;

		public const int BENEFIT_TYPE_INVALID = 0;
		public const int BENEFIT_TYPE_HARVESTEXPGAIN = 1;
		public const int BENEFIT_TYPE_HARVESTGOLDGAIN = 2;
		public const int BENEFIT_TYPE_GIFTDAILYQUEST = 3;
		public const int BENEFIT_TYPE_GIFTOPENFRIENDCHEST = 4;
		public const int BENEFIT_TYPE_GIFTDAILYGIFT = 5;
		public const int BENEFIT_TYPE_FRIENDSPRAYPESEXPGAIN = 6;
		public const int BENEFIT_TYPE_REDUCEFERTVIPTIME = 7;
		public const int BENEFIT_TYPE_BONUSRATEUPGRADEPOT = 8;
	}
	
	public class DMSChannel
	{
		public const int	ZAC_ACCOUNTTYPE_UNKNOWN		= 0 ; // Unknown

		public const int	ZAC_ACCOUNTTYPE_ZG_C			= 100 ; // Zing Client 
		public const int ZAC_ACCOUNTTYPE_ZG_W			= 101 ; // Zing Web (deprecated)

		public const int	ZAC_ACCOUNTTYPE_VN_C			= 121 ; // Vinaphone Client 
		public const int	ZAC_ACCOUNTTYPE_MB_C			= 122 ; // MobiPhone Client 
		public const int	ZAC_ACCOUNTTYPE_VT_C			= 123 ; // ViettelPhone Client 

		public const int	ZAC_ACCOUNTTYPE_DC_VN		= 141 ; // Direct Carrier - Vinaphone 
		public const int	ZAC_ACCOUNTTYPE_DC_MB		= 142 ; // Direct Carrier - Mobiphone 
		public const int	ZAC_ACCOUNTTYPE_DC_VT		= 143 ; // Direct Carrier - Viettel 

		public const int	ZAC_ACCOUNTTYPE_SMS			= 160 ; // SMS Deposit (Service Provider) 
		public const int	ZAC_ACCOUNTTYPE_SSVN			= 161 ; // SMS Deposit (Preferred Self Service Only - Vinaphone) 
		public const int	ZAC_ACCOUNTTYPE_SSMB			= 162 ; // SMS Deposit (Preferred Self Service Only - Mobiphone) 
		public const int	ZAC_ACCOUNTTYPE_SSVT			= 163 ; // SMS Deposit (Preferred Self Service Only - Viettel) 

		public const int	ZAC_ACCOUNTTYPE_ATMS			= 181 ; // ATMs 

		public const int	ZAC_ACCOUNTTYPE_CC			= 191 ; // Credit Cards / International Credit Cards 

		public const int	ZAC_ACCOUNTTYPE_RC			= 200 ; // Reseller Cards 

		public const int	ZAC_ACCOUNTTYPE_GW			= 220 ; // Generic Web Payments 
		public const int	ZAC_ACCOUNTTYPE_AP			= 221 ; // Generic Web Payment for App Store

		//! Channel type enum values
		public const int ZC = 18; //(Used by Easypay direct or through Partner such as Zing, Vinaphone, Mobifone, Viettel, Mobi, Mobibank, etc.. ), 
		public const int TLC = 25; //(Used by Easypay indirect through Partner such as Mobile Card Officer), 
		public const int ATMS = 28; //(Used by Easypay indirect through Partner such as Paygate ATM), 
		public const int SS = 31; //(Used by Easypay indirect through Partner such as Paygate Mobines (SMS Banking), SMS Deposit with Preferred Partner) 
		public const int ZX = 34; //(Used by Easypay indirect through Partner such as Zing, Facebook…).
		public const int GW = 37; //(Used by Easypay indirect through Partner such as Zing, Facebook…).
		public const int RC = 40; //(Used by Easypay indirect through Partner such as Chap Fame, Boom Plaza, …).
	}
}   
