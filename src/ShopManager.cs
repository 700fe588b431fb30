public class ShopManager
{
	// the item categories of the pets sold in the pet shop
	public const int CAT_TYPE = Defines.Category.CATEGORY_PET_CAT;
	public const int PENGUIN_TYPE = Defines.Category.CATEGORY_PET_PENGUIN;
}
