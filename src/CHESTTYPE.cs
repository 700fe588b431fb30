// the mystery chest types with their own chest animation (chest_gift_2, chest_gift_3); other types use chest_gift_1
public enum CHESTTYPE
{
	GOLD = 2,
	DIAMON = 3
}
