/*
 * Two scopes for a personal promotion, 1 and 2: every shop item or every boost item.
 */
namespace Defines {
	public class PersonalPromotionShop {
		public const int ALL_SHOP_ITEMS = 1;
		public const int ALL_BOOST_ITEMS = 2;
	}
}
