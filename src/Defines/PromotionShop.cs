/*
 * Promotion ids, each naming one sale or bonus offer; the values run from 1 to 31, and one value
 * is used twice.
 */
namespace Defines {
	public class PromotionShop {
		/// <summary>
		/// Unlike the other classes in Defines, the invalid id here is 1, and 0 has no name, so an
		/// unset int matches no promotion.
		/// </summary>
		public const int INVALID_ID			= 1;
		public const int SALE_ALL_SHOP_ITEMS = 2;
		public const int SALE_N_ITEMS		 = 3;
		public const int SALE_N_CAT_ITEMS	 = 4;
		public const int BUY_ITEMS_GET_BONUS = 5; 
		public const int USE_DM_GET_BONUS	 = 6; 
		public const int SALE_CAT_BOOST_ITEMS_50_PERCENT = 7; 
		public const int SALE_CAT_SEED_ITEMS_50_PERCENT	= 8;
		public const int SALE_ALL_SHOP_ITEMS_50_PERCENT	= 9;
		public const int BUY_BONE_BIG_10_GET_CLOVER	= 10;
		public const int SALE_ALL_PET_50_PERCENT = 11;
		public const int SALE_FERTILIZER_VIP_50_PERCENT = 12;
		public const int SALE_FERTILIZER_VIP_10_50_PERCENT = 13;
		/// <summary>
		/// This has the same value, 12, as SALE_FERTILIZER_VIP_50_PERCENT, so the two compare equal
		/// and a switch cannot use both as case labels.
		/// </summary>
		public const int SALE_FERTILIZER_VIP_1_50_PERCENT = 12;
		public const int SALE_PET_2_OFF_50_PERCENT = 14;
		public const int SALE_PET_3_OFF_50_PERCENT = 15;
		public const int SALE_PET_4_OFF_50_PERCENT = 16;
		public const int SALE_PET_5_OFF_50_PERCENT = 17;
		public const int SALE_PET_6_OFF_50_PERCENT = 18;
		public const int SALE_PET_7_OFF_50_PERCENT = 19;
		public const int SALE_ALL_PET_HOUSE_OFF_50_PERCENT = 20;
		public const int SALE_POT_RUBY_15_DIAMOND = 21;
		public const int SALE_ALL_SHOP_ITEMS_30_PERCENT = 22;
		public const int SALE_ALL_PET_10_PERCENT  = 23;
		public const int SALE_ALL_PET_HOUSE_OFF_10_PERCENT = 24;
		/// <summary>
		/// Three entries with the same sale name but different suffixes hold the separate ids 25,
		/// 26 and 27.
		/// </summary>
		public const int SALE_ALL_SHOP_ITEMS_30_PERCENT_AND_ALL_PET_ITEM_10_PERCENT_20160314 = 25;
		public const int SALE_ALL_SHOP_ITEMS_30_PERCENT_AND_ALL_PET_ITEM_10_PERCENT_20160319 = 26;
		public const int SALE_ALL_SHOP_ITEMS_30_PERCENT_AND_ALL_PET_ITEM_10_PERCENT_20160326 = 27;
		public const int SALE_ALL_SHOP_ITEMS_10_PERCENT = 28;

		public const int SALE_ALL_SHOP_PETS_30_PERCENT = 29;
		public const int SALE_ALL_SHOP_PETS_20_PERCENT = 30;
		public const int SALE_ALL_SHOP_ITEMS_20_PERCENT = 31;
	}
}
