// shop categories whose items are shown in an order bag
public enum ShopCategory
{
	PROPS = Defines.Category.CATEGORY_PLANT_PRODUCT,
}
