public class ItemType
{
	// a quick buy of an order is paid in diamonds: its icon is the diamond's
	public static class QuickBuy
	{
		public const int Category = Defines.Category.CATEGORY_DIAMOND;
		public const int Type = 0;
	}
}
