/*
 * Defines the protobuf-net wire contracts for quests, daily orders, achievements, trophies,
 * level-up pots and rewards. Shared building blocks (requirement, action, progress, bonus) nest
 * inside the Request and Response messages, so one MsgQuestProgress shape travels alone, in user
 * quest lists, in responses and in update notifications. Every Request and Response class wraps
 * protobuf-net's Serializer in three static helpers: write an instance, read a new instance, and
 * merge a stream into an existing instance. On the wire a field is identified only by its
 * ProtoMember number, not by its property name or position, so renumbering a member breaks data
 * already written by either side.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// A requirement is a list of int parameters plus a target amount. Params starts as an empty
	/// list, and an absent tag 1 leaves it empty rather than null.
	/// </summary>
	[ProtoContract]
	public class MsgQuestRequirement
	{
		[ProtoMember(1)] public List<int> Params { get; set; } = new List<int>();
		[ProtoMember(2)] public long Value { get; set; }
		/// <summary>
		/// The cast returns Value alone and drops Params, so a requirement with Params [5, 2] and
		/// Value 30 casts to 30. Casting a null requirement throws NullReferenceException because
		/// the body reads requirement.Value.
		/// </summary>
		public static explicit operator long(MsgQuestRequirement requirement) { return requirement.Value; }
	}

	/// <summary>
	/// Requirement has no initializer and is null when tag 1 is missing from the stream, so check
	/// it before casting. Complete and the requirement's Value are both long, so
	/// (long)action.Requirement compares with Complete without any conversion.
	/// </summary>
	[ProtoContract]
	public class MsgQuestAction
	{
		[ProtoMember(1)] public MsgQuestRequirement Requirement { get; set; }
		[ProtoMember(2)] public long Complete { get; set; }
	}

	[ProtoContract]
	public class MsgLuckyBonus
	{
		/// <summary>
		/// Holds MsgLuckyItem elements, a different element type from the MsgItem lists used for
		/// ordinary bonuses.
		/// </summary>
		[ProtoMember(1)] public List<MsgLuckyItem> Bonus { get; set; } = new List<MsgLuckyItem>();
	}

	[ProtoContract]
	public class MsgQuestProgress
	{
		/// <summary>
		/// STATUS_CREATED equals the int default. A new instance, or one read from a stream without
		/// tag 4, therefore reports the created status.
		/// </summary>
		public const int STATUS_CREATED = 0;
		/// <summary>
		/// Only these two status values are named here. Status itself is a plain int and accepts
		/// any value, including ones between these two.
		/// </summary>
		public const int STATUS_REDEEMED = 3;
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public QuestType Type { get; set; }
		[ProtoMember(3)] public int Level { get; set; }
		[ProtoMember(4)] public int Status { get; set; }
		/// <summary>
		/// Actions and Bonus start as empty lists. Merging a stream into an instance that already
		/// has entries appends to them rather than replacing them.
		/// </summary>
		[ProtoMember(5)] public List<MsgQuestAction> Actions { get; set; } = new List<MsgQuestAction>();
		[ProtoMember(6)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		/// <summary>
		/// LuckyBonus has no initializer and stays null when tag 7 is absent, unlike the list
		/// fields beside it.
		/// </summary>
		[ProtoMember(7)] public MsgLuckyBonus LuckyBonus { get; set; }
		[ProtoMember(8)] public long Expire { get; set; }
		/// <summary>
		/// The gold price is a long while the diamond prices below are ints. Widening a diamond
		/// price to long is lossless, but narrowing a gold price to int can overflow.
		/// </summary>
		[ProtoMember(9)] public long PriceUnlockGold { get; set; }
		[ProtoMember(10)] public int PriceUnlockDiamond { get; set; }
		[ProtoMember(11)] public int PriceDiamondCompleteAnAction { get; set; }
		[ProtoMember(12)] public int PriceDiamondCompleteAllAction { get; set; }
	}

	/// <summary>
	/// Carries the same kinds of fields as MsgQuestProgress without Type, but with its own tag
	/// numbers. Level is tag 2 here and tag 3 in MsgQuestProgress, so bytes written for one type
	/// cannot be read back as the other.
	/// </summary>
	[ProtoContract]
	public class MsgQuestProgressAchievement
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int Level { get; set; }
		[ProtoMember(3)] public int Status { get; set; }
		[ProtoMember(4)] public List<MsgQuestAction> Actions { get; set; } = new List<MsgQuestAction>();
		[ProtoMember(5)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
	}

	[ProtoContract]
	public class MsgQuestOrder
	{
		/// <summary>
		/// Daily orders reuse the full MsgQuestProgress shape, including prices and expiry.
		/// </summary>
		[ProtoMember(1)] public List<MsgQuestProgress> DailyOrders { get; set; } = new List<MsgQuestProgress>();
	}

	[ProtoContract]
	public class MsgUserQuest
	{
		[ProtoMember(1)] public List<MsgQuestProgress> DailyQuest { get; set; } = new List<MsgQuestProgress>();
		[ProtoMember(2)] public long TimeUnlockNextDailyQuest { get; set; }
		/// <summary>
		/// Quest has no initializer, so it is null whenever tag 3 is absent, while the lists around
		/// it are never null after deserializing into a fresh instance.
		/// </summary>
		[ProtoMember(3)] public MsgQuestOrder Quest { get; set; }
		[ProtoMember(4)] public List<MsgQuestProgressAchievement> Achievements { get; set; } = new List<MsgQuestProgressAchievement>();
		/// <summary>
		/// A plain list of ints. The type itself does not prevent duplicate entries.
		/// </summary>
		[ProtoMember(5)] public List<int> TrophyReceived { get; set; } = new List<int>();
	}

	[ProtoContract]
	public class MsgQuestOrderVipConstant
	{
		/// <summary>
		/// Each entry is a MsgMapEntryList, and the list starts empty.
		/// </summary>
		[ProtoMember(1)] public List<MsgMapEntryList> AllowItems { get; set; } = new List<MsgMapEntryList>();
	}

	[ProtoContract]
	public class MsgTrophyConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public long NeededValue { get; set; }
		/// <summary>
		/// Bonuses starts empty. A trophy read without tag 3 has no bonuses instead of a null list.
		/// </summary>
		[ProtoMember(3)] public List<MsgItem> Bonuses { get; set; } = new List<MsgItem>();
	}

	/// <summary>
	/// Has no members, so Serialize writes zero bytes and Deserialize of an empty stream yields a
	/// default instance. Only the message type carries meaning.
	/// </summary>
	[ProtoContract]
	public class RequestGetLevelBonus
	{
		public static void Serialize(Stream stream, RequestGetLevelBonus instance) { Serializer.Serialize(stream, instance); }
		/// <summary>
		/// Serializer.Deserialize reads to the end of the stream, so the stream must hold this one
		/// message and nothing after it.
		/// </summary>
		public static RequestGetLevelBonus Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetLevelBonus>(stream); }
		/// <summary>
		/// Merge applies the stream's fields onto the given instance. Scalar fields present in the
		/// stream overwrite, and repeated fields are appended. For example, an instance whose list
		/// already holds 2 items, merged with a stream carrying 1 item, ends with 3.
		/// </summary>
		public static RequestGetLevelBonus Deserialize(Stream stream, RequestGetLevelBonus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestQuestCompleteAction
	{
		[ProtoMember(1)] public QuestType Type { get; set; }
		/// <summary>
		/// Index and ActionIndex are plain ints with no bounds of their own. Any value, including a
		/// negative one, survives deserialization unchanged.
		/// </summary>
		[ProtoMember(2)] public int Index { get; set; }
		[ProtoMember(3)] public int ActionIndex { get; set; }
		[ProtoMember(4)] public MoneyType BuyType { get; set; }
		/// <summary>
		/// CompleteAll reads as false when tag 5 is absent, so an older sender that omits it asks
		/// for a single action.
		/// </summary>
		[ProtoMember(5)] public bool CompleteAll { get; set; }
		public static void Serialize(Stream stream, RequestQuestCompleteAction instance) { Serializer.Serialize(stream, instance); }
		public static RequestQuestCompleteAction Deserialize(Stream stream) { return Serializer.Deserialize<RequestQuestCompleteAction>(stream); }
		public static RequestQuestCompleteAction Deserialize(Stream stream, RequestQuestCompleteAction instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestQuestGetBonus
	{
		[ProtoMember(1)] public QuestType Type { get; set; }
		[ProtoMember(2)] public int Index { get; set; }
		public static void Serialize(Stream stream, RequestQuestGetBonus instance) { Serializer.Serialize(stream, instance); }
		public static RequestQuestGetBonus Deserialize(Stream stream) { return Serializer.Deserialize<RequestQuestGetBonus>(stream); }
		public static RequestQuestGetBonus Deserialize(Stream stream, RequestQuestGetBonus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestQuestLoad
	{
		/// <summary>
		/// An empty list writes no tag 1 at all, and reading such a message leaves QuestTypes as
		/// the initialized empty list.
		/// </summary>
		[ProtoMember(1)] public List<QuestType> QuestTypes { get; set; } = new List<QuestType>();
		public static void Serialize(Stream stream, RequestQuestLoad instance) { Serializer.Serialize(stream, instance); }
		public static RequestQuestLoad Deserialize(Stream stream) { return Serializer.Deserialize<RequestQuestLoad>(stream); }
		public static RequestQuestLoad Deserialize(Stream stream, RequestQuestLoad instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestQuestOrderVipGenerate
	{
		[ProtoMember(1)] public int OrderId { get; set; }
		/// <summary>
		/// ItemToSell starts empty and is appended to on merge, like every list in these contracts.
		/// </summary>
		[ProtoMember(2)] public List<MsgItem> ItemToSell { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, RequestQuestOrderVipGenerate instance) { Serializer.Serialize(stream, instance); }
		public static RequestQuestOrderVipGenerate Deserialize(Stream stream) { return Serializer.Deserialize<RequestQuestOrderVipGenerate>(stream); }
		public static RequestQuestOrderVipGenerate Deserialize(Stream stream, RequestQuestOrderVipGenerate instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestQuestUnlock
	{
		[ProtoMember(1)] public QuestType Type { get; set; }
		[ProtoMember(2)] public int Index { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestQuestUnlock instance) { Serializer.Serialize(stream, instance); }
		public static RequestQuestUnlock Deserialize(Stream stream) { return Serializer.Deserialize<RequestQuestUnlock>(stream); }
		public static RequestQuestUnlock Deserialize(Stream stream, RequestQuestUnlock instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseGetLevelBonus
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Indexer has no initializer and is null when tag 2 is missing, even when Result is
		/// present.
		/// </summary>
		[ProtoMember(2)] public UserIndexerMsg Indexer { get; set; }
		public static void Serialize(Stream stream, ResponseGetLevelBonus instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetLevelBonus Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetLevelBonus>(stream); }
		public static ResponseGetLevelBonus Deserialize(Stream stream, ResponseGetLevelBonus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseGetLevelInfo
	{
		/// <summary>
		/// Has no fields. It serializes to zero bytes, and reading it back gives a default
		/// instance.
		/// </summary>
		public static void Serialize(Stream stream, ResponseGetLevelInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetLevelInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetLevelInfo>(stream); }
		public static ResponseGetLevelInfo Deserialize(Stream stream, ResponseGetLevelInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseLevelUpChangePot
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Slot has no initializer and is null when tag 2 is absent.
		/// </summary>
		[ProtoMember(2)] public MsgGardenSlot Slot { get; set; }
		public static void Serialize(Stream stream, ResponseLevelUpChangePot instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLevelUpChangePot Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLevelUpChangePot>(stream); }
		public static ResponseLevelUpChangePot Deserialize(Stream stream, ResponseLevelUpChangePot instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseLevelUpShowPot
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int UnlockedLevel { get; set; }
		/// <summary>
		/// RequiredPot, NewPot, SlotPot and StoragePot are separate optional messages. Each is null
		/// unless its own tag is present, so any subset may be missing.
		/// </summary>
		[ProtoMember(3)] public MsgItem RequiredPot { get; set; }
		[ProtoMember(4)] public MsgItem NewPot { get; set; }
		[ProtoMember(5)] public MsgItem SlotPot { get; set; }
		[ProtoMember(6)] public MsgItem StoragePot { get; set; }
		/// <summary>
		/// FullTime and RemainTime are independent longs. Nothing in this type keeps RemainTime at
		/// or below FullTime.
		/// </summary>
		[ProtoMember(7)] public long FullTime { get; set; }
		[ProtoMember(8)] public long RemainTime { get; set; }
		public static void Serialize(Stream stream, ResponseLevelUpShowPot instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLevelUpShowPot Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLevelUpShowPot>(stream); }
		public static ResponseLevelUpShowPot Deserialize(Stream stream, ResponseLevelUpShowPot instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuestCompleteAction
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgQuestProgress Progress { get; set; }
		public static void Serialize(Stream stream, ResponseQuestCompleteAction instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuestCompleteAction Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuestCompleteAction>(stream); }
		public static ResponseQuestCompleteAction Deserialize(Stream stream, ResponseQuestCompleteAction instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuestGetBonus
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public QuestType Type { get; set; }
		[ProtoMember(3)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		/// <summary>
		/// This LuckyBonus is a flat MsgItem list, unlike MsgQuestProgress.LuckyBonus, which wraps
		/// MsgLuckyItem elements in MsgLuckyBonus.
		/// </summary>
		[ProtoMember(4)] public List<MsgItem> LuckyBonus { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public MsgQuestProgress Progress { get; set; }
		/// <summary>
		/// Progress and ProgressNext are both nullable. A response may carry the redeemed progress
		/// without any next one.
		/// </summary>
		[ProtoMember(6)] public MsgQuestProgress ProgressNext { get; set; }
		/// <summary>
		/// Has the same name as the MsgUserQuest field but uses tag 7 here instead of tag 2, so
		/// only the name links the two.
		/// </summary>
		[ProtoMember(7)] public long TimeUnlockNextDailyQuest { get; set; }
		public static void Serialize(Stream stream, ResponseQuestGetBonus instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuestGetBonus Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuestGetBonus>(stream); }
		public static ResponseQuestGetBonus Deserialize(Stream stream, ResponseQuestGetBonus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuestLoad
	{
		[ProtoMember(1)] public List<QuestType> QuestTypes { get; set; } = new List<QuestType>();
		/// <summary>
		/// Quest is null when tag 2 is absent, and QuestTypes then holds only whatever tag 1
		/// entries were sent.
		/// </summary>
		[ProtoMember(2)] public MsgUserQuest Quest { get; set; }
		public static void Serialize(Stream stream, ResponseQuestLoad instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuestLoad Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuestLoad>(stream); }
		public static ResponseQuestLoad Deserialize(Stream stream, ResponseQuestLoad instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuestOrderVipGenerate
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// NewOrder has no initializer and is null unless tag 2 is present.
		/// </summary>
		[ProtoMember(2)] public MsgQuestProgress NewOrder { get; set; }
		public static void Serialize(Stream stream, ResponseQuestOrderVipGenerate instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuestOrderVipGenerate Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuestOrderVipGenerate>(stream); }
		public static ResponseQuestOrderVipGenerate Deserialize(Stream stream, ResponseQuestOrderVipGenerate instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuestUnlock
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgQuestProgress Progress { get; set; }
		/// <summary>
		/// Sent alongside Progress in one message, so a reader receives the unlocked progress and
		/// the next daily unlock time together.
		/// </summary>
		[ProtoMember(3)] public long TimeUnlockNextDailyQuest { get; set; }
		public static void Serialize(Stream stream, ResponseQuestUnlock instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuestUnlock Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuestUnlock>(stream); }
		public static ResponseQuestUnlock Deserialize(Stream stream, ResponseQuestUnlock instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuestUpdateNotify
	{
		/// <summary>
		/// Can carry any number of progress entries, including none. An empty notify serializes to
		/// zero bytes.
		/// </summary>
		[ProtoMember(1)] public List<MsgQuestProgress> UpdatedProgress { get; set; } = new List<MsgQuestProgress>();
		public static void Serialize(Stream stream, ResponseQuestUpdateNotify instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuestUpdateNotify Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuestUpdateNotify>(stream); }
		public static ResponseQuestUpdateNotify Deserialize(Stream stream, ResponseQuestUpdateNotify instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestReward
	{
		/// <summary>
		/// UserId is null, not an empty string, when tag 1 is absent.
		/// </summary>
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public ActionType Action { get; set; }
		public static void Serialize(Stream stream, RequestReward instance) { Serializer.Serialize(stream, instance); }
		public static RequestReward Deserialize(Stream stream) { return Serializer.Deserialize<RequestReward>(stream); }
		public static RequestReward Deserialize(Stream stream, RequestReward instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseReward
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Action is tag 2 and UserId is tag 3 here, the reverse of RequestReward's order. A
		/// request's bytes therefore do not read back correctly as a response, even though the
		/// names match.
		/// </summary>
		[ProtoMember(2)] public ActionType Action { get; set; }
		[ProtoMember(3)] public string UserId { get; set; }
		[ProtoMember(4)] public List<MsgItem> RewardedItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseReward instance) { Serializer.Serialize(stream, instance); }
		public static ResponseReward Deserialize(Stream stream) { return Serializer.Deserialize<ResponseReward>(stream); }
		public static ResponseReward Deserialize(Stream stream, ResponseReward instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseTrophyBonus
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// ReceivedBonus starts empty and stays empty when no tag 2 entries are sent.
		/// </summary>
		[ProtoMember(2)] public List<MsgItem> ReceivedBonus { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseTrophyBonus instance) { Serializer.Serialize(stream, instance); }
		public static ResponseTrophyBonus Deserialize(Stream stream) { return Serializer.Deserialize<ResponseTrophyBonus>(stream); }
		public static ResponseTrophyBonus Deserialize(Stream stream, ResponseTrophyBonus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestTrophyBonus
	{
		/// <summary>
		/// TrophyId reads as 0 when tag 1 is absent, the same as an explicit 0.
		/// </summary>
		[ProtoMember(1)] public int TrophyId { get; set; }
		public static void Serialize(Stream stream, RequestTrophyBonus instance) { Serializer.Serialize(stream, instance); }
		public static RequestTrophyBonus Deserialize(Stream stream) { return Serializer.Deserialize<RequestTrophyBonus>(stream); }
		public static RequestTrophyBonus Deserialize(Stream stream, RequestTrophyBonus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestLevelUpShowPot
	{
		/// <summary>
		/// Has no fields, so only the message type matters. Serialize writes zero bytes.
		/// </summary>
		public static void Serialize(Stream stream, RequestLevelUpShowPot instance) { Serializer.Serialize(stream, instance); }
		public static RequestLevelUpShowPot Deserialize(Stream stream) { return Serializer.Deserialize<RequestLevelUpShowPot>(stream); }
		public static RequestLevelUpShowPot Deserialize(Stream stream, RequestLevelUpShowPot instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestLevelUpChangePot
	{
		/// <summary>
		/// FromGarden reads as false when absent, and SlotId and GardenId read as 0. A request with
		/// no fields therefore looks the same as one that explicitly sends false, 0 and 0.
		/// </summary>
		[ProtoMember(1)] public bool FromGarden { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestLevelUpChangePot instance) { Serializer.Serialize(stream, instance); }
		public static RequestLevelUpChangePot Deserialize(Stream stream) { return Serializer.Deserialize<RequestLevelUpChangePot>(stream); }
		public static RequestLevelUpChangePot Deserialize(Stream stream, RequestLevelUpChangePot instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestQuestCancel
	{
		/// <summary>
		/// Uses the same tag layout as RequestQuestGetBonus (Type at 1, Index at 2), so bytes
		/// written for either type also read as the other.
		/// </summary>
		[ProtoMember(1)] public QuestType Type { get; set; }
		[ProtoMember(2)] public int Index { get; set; }
		public static void Serialize(Stream stream, RequestQuestCancel instance) { Serializer.Serialize(stream, instance); }
		public static RequestQuestCancel Deserialize(Stream stream) { return Serializer.Deserialize<RequestQuestCancel>(stream); }
		public static RequestQuestCancel Deserialize(Stream stream, RequestQuestCancel instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuestCancel
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Progress is null when tag 2 is absent, which can happen alongside any Result value.
		/// </summary>
		[ProtoMember(2)] public MsgQuestProgress Progress { get; set; }
		public static void Serialize(Stream stream, ResponseQuestCancel instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuestCancel Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuestCancel>(stream); }
		public static ResponseQuestCancel Deserialize(Stream stream, ResponseQuestCancel instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestQuestPassWaiting
	{
		/// <summary>
		/// Uses the same tag layout as RequestQuestUnlock (Type 1, Index 2, MoneyType 3), so the
		/// two are interchangeable on the wire.
		/// </summary>
		[ProtoMember(1)] public QuestType Type { get; set; }
		[ProtoMember(2)] public int Index { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestQuestPassWaiting instance) { Serializer.Serialize(stream, instance); }
		public static RequestQuestPassWaiting Deserialize(Stream stream) { return Serializer.Deserialize<RequestQuestPassWaiting>(stream); }
		public static RequestQuestPassWaiting Deserialize(Stream stream, RequestQuestPassWaiting instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuestPassWaiting
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgQuestProgress Progress { get; set; }
		/// <summary>
		/// PriceDiamond is an int, matching the int diamond prices on MsgQuestProgress rather than
		/// its long gold price.
		/// </summary>
		[ProtoMember(3)] public int PriceDiamond { get; set; }
		public static void Serialize(Stream stream, ResponseQuestPassWaiting instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuestPassWaiting Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuestPassWaiting>(stream); }
		public static ResponseQuestPassWaiting Deserialize(Stream stream, ResponseQuestPassWaiting instance) { return Serializer.Merge(stream, instance); }
	}
}
