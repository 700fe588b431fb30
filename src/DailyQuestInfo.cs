/// <summary>
/// Holds one quest's ID and type, with fixed slots for up to three details and four reward items.
/// Both add methods fill the first null slot. Once every slot is taken, further additions are
/// dropped without notice.
/// </summary>
public class DailyQuestInfo
{
	public const int MAX_DETAILS = 3;
	public const int MAX_REWARDS = 4;

	public DailyQuestDetail[] questDetails;
	public CommonItem[] rewards;

	public int questType;
	public int questID;

	public DailyQuestInfo(int ID, int type)
	{
		questID = ID;
		questType = type;

		questDetails = new DailyQuestDetail[MAX_DETAILS];
		rewards = new CommonItem[MAX_REWARDS];
	}

	internal void addQuestDetail(DailyQuestDetail newQuestDetail)
	{
		for (int i=0; i<MAX_DETAILS; i++) 
		{
			if(questDetails[i] == null)
			{
				questDetails[i] = newQuestDetail;
				break;
			}
		}
	}

	internal void addRewards(CommonItem rewardItem)
	{
		for (int i=0; i<MAX_REWARDS; i++) 
		{
			if(rewards[i] == null)
			{
				rewards[i] = rewardItem;
				break;
			}
		}
	}

}
