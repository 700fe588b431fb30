/*
 * Enumerates quest kinds with explicit codes zero through eight; QUEST_DEFAULT, being zero, is
 * also the enum's default value.
 */
using SilentOrbit.ProtocolBuffers;

namespace Farm
{
	public enum QuestType
	{
		QUEST_DEFAULT = 0,
		QUEST_ORDER = 1,
		QUEST_ORDER_SHORT = 2,
		QUEST_ORDER_LONG = 3,
		QUEST_DAILY = 4,
		QUEST_TUTORIAL = 5,
		QUEST_TROPHY_GOLD = 6,
		QUEST_TROPHY_LEVEL = 7,
		QUEST_ACHIEVEMENT = 8,
	}
}
