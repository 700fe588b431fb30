/// <summary>
/// Plain data holder for one quest task: two IDs, the required and current counts, a flag and a
/// price.
/// </summary>
public class DailyQuestDetail
{
	private const int QUEST_PLANT = 0;
	private const int QUEST_WATER = 1;

	public int questTypeID;
	public int questItemID;
	public int questRequireNum;
	public int questCurrentNum;
	public bool canAskFriends;
	public int price;
	public int priceType;
}
