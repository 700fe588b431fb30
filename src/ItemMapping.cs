public class ItemMapping
{
	// item categories of the event screens: the lucky chips are collection items, the event shop sells event items
	public enum Category
	{
		CHIP = Defines.Category.CATEGORY_COLLECTION_ITEM,
		ITEM = Defines.Category.CATEGORY_EVENT
	}
}
