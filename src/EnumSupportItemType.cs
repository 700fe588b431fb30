// item types of the support category (EnumItemCat.CAT_SUPPORT)
public enum EnumSupportItemType
{
	Item_Clover = Defines.Boost.BOOST_CLOVER
}
