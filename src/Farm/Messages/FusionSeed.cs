/*
 * Protobuf-net contracts for mixing seeds in nursery slots. Configuration messages list which
 * seeds each pair of seeds can yield, what a mix costs, and what each slot costs to unlock and
 * level up, while MsgMixPlantSlotInfo carries one slot's live state. Each Request and Response
 * class wraps ProtoBuf.Serializer in a static Serialize and two Deserialize overloads, the second
 * of which merges into an existing instance. Every response except the cancel one returns a
 * ResponseCode with an updated MsgMixPlantSlotInfo. The number in each ProtoMember, not the
 * property name, identifies a field on the wire, so a rename is harmless but changing a number
 * breaks data written before.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// One row of the mix table. For the seed in SeedId, MixDetail holds one entry per partner
	/// seed, each with the seeds that pairing can give. Nothing here rejects two details with the
	/// same MixToSeedId, so a reader that looks up a partner must decide which entry wins.
	/// </summary>
	[ProtoContract]
	public class MsgMixPlantConst
	{
		[ProtoMember(1)] public int SeedId { get; set; }
		/// <summary>
		/// Initialised so the list is never null on a new instance. An empty list writes nothing,
		/// and reading such a message leaves the list empty rather than null.
		/// </summary>
		[ProtoMember(2)] public List<MsgMixPlantDetailConst> MixDetail { get; set; } = new List<MsgMixPlantDetailConst>();
	}

	[ProtoContract]
	public class MsgMixPlantConstList
	{
		/// <summary>
		/// Wraps a whole table in one message. The list keeps the order in which rows were written,
		/// so a position in Items is stable across a round trip.
		/// </summary>
		[ProtoMember(1)] public List<MsgMixPlantConst> Items { get; set; } = new List<MsgMixPlantConst>();
	}

	[ProtoContract]
	public class MsgMixPlantDetailConst
	{
		[ProtoMember(1)] public int MixToSeedId { get; set; }
		/// <summary>
		/// Repeated ints keep their order and may repeat. Nothing in these classes says how one
		/// result is chosen when several are listed.
		/// </summary>
		[ProtoMember(2)] public List<int> MixResultSeeds { get; set; } = new List<int>();
	}

	/// <summary>
	/// Cost constants for a mix. The gold terms are separate floats, and how they combine with a
	/// slot level and the two seeds is not defined by these classes. Protobuf encodes float as a
	/// fixed 32-bit value, so each field round-trips exactly as a float, but not to the precision
	/// of a double.
	/// </summary>
	[ProtoContract]
	public class MsgMixPlantGeneralConst
	{
		[ProtoMember(1)] public int MixCostPlantProductAmount { get; set; }
		[ProtoMember(2)] public float MixPlantCostGoldPerResultSeedBase { get; set; }
		[ProtoMember(3)] public float MixPlantCostGoldPerResultSeedLevelCoefficeint { get; set; }
		[ProtoMember(4)] public float MixPlantCostGoldPerResultSeedSeedFromCoefficient { get; set; }
		[ProtoMember(5)] public float MixPlantCostGoldPerResultSeedSeedToCoefficient { get; set; }
		/// <summary>
		/// A list of entries stands in for a map, so duplicate keys are not rejected here and entry
		/// order is kept as written.
		/// </summary>
		[ProtoMember(6)] public List<MsgLongMapEntry> MixPlantCostMixSeedPrice { get; set; } = new List<MsgLongMapEntry>();
		/// <summary>
		/// Stored as a float per minute. Any rounding to a whole diamond amount happens wherever
		/// the value is used, not in this message.
		/// </summary>
		[ProtoMember(7)] public float SkipTimePriceDiamondPerMinute { get; set; }
	}

	[ProtoContract]
	public class MsgMixPlantSlotConst
	{
		/// <summary>
		/// Prices are long. A zero price is not written to the wire and reads back as zero, so a
		/// price of zero and a missing price look the same.
		/// </summary>
		[ProtoMember(1)] public long UnlockPriceGold { get; set; }
		[ProtoMember(2)] public long UnlockPriceDiamond { get; set; }
	}

	[ProtoContract]
	public class MsgMixPlantSlotConstList
	{
		[ProtoMember(1)] public List<MsgMixPlantSlotConst> Items { get; set; } = new List<MsgMixPlantSlotConst>();
	}

	/// <summary>
	/// Status is a plain int rather than an enum, so any value deserialises without a check. The
	/// meaning of each value is not defined in these classes.
	/// </summary>
	[ProtoContract]
	public class MsgMixPlantSlotInfo
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int Level { get; set; }
		[ProtoMember(3)] public int Status { get; set; }
	}

	/// <summary>
	/// One row per slot level. UpgradeGold and UpgradeDiamond are nested messages: each is written
	/// only when set and reads back null when absent, so check it for null before using that
	/// upgrade path.
	/// </summary>
	[ProtoContract]
	public class MsgMixPlantSlotLevelConst
	{
		[ProtoMember(1)] public int Level { get; set; }
		[ProtoMember(2)] public int BonusIncreaseMixSeed { get; set; }
		[ProtoMember(3)] public MsgUpgradeInfo UpgradeGold { get; set; }
		[ProtoMember(4)] public MsgUpgradeInfo UpgradeDiamond { get; set; }
	}

	[ProtoContract]
	public class MsgMixPlantSlotLevelConstList
	{
		[ProtoMember(1)] public List<MsgMixPlantSlotLevelConst> Items { get; set; } = new List<MsgMixPlantSlotLevelConst>();
	}

	/// <summary>
	/// Has no fields, so its encoded form is empty and the message type alone carries the request.
	/// </summary>
	[ProtoContract]
	public class RequestMixPlantCancel
	{
		/// <summary>
		/// Writes the message with no length prefix, so a caller that puts several messages on one
		/// stream must frame them itself.
		/// </summary>
		public static void Serialize(Stream stream, RequestMixPlantCancel instance) { Serializer.Serialize(stream, instance); }
		/// <summary>
		/// Reads until the end of the stream, so the stream must hold exactly this one message and
		/// nothing after it.
		/// </summary>
		public static RequestMixPlantCancel Deserialize(Stream stream) { return Serializer.Deserialize<RequestMixPlantCancel>(stream); }
		/// <summary>
		/// Merges into the given instance. Scalars present on the wire overwrite the current
		/// values, repeated fields are appended to the existing lists, and the same instance is
		/// returned.
		/// </summary>
		public static RequestMixPlantCancel Deserialize(Stream stream, RequestMixPlantCancel instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestMixPlantCollect
	{
		[ProtoMember(1)] public int SlotId { get; set; }
		public static void Serialize(Stream stream, RequestMixPlantCollect instance) { Serializer.Serialize(stream, instance); }
		public static RequestMixPlantCollect Deserialize(Stream stream) { return Serializer.Deserialize<RequestMixPlantCollect>(stream); }
		public static RequestMixPlantCollect Deserialize(Stream stream, RequestMixPlantCollect instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestMixPlantSkipTime
	{
		[ProtoMember(1)] public int SlotId { get; set; }
		/// <summary>
		/// An enum field is written as its integer value, and the enum's zero member is omitted
		/// like any other default.
		/// </summary>
		[ProtoMember(2)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestMixPlantSkipTime instance) { Serializer.Serialize(stream, instance); }
		public static RequestMixPlantSkipTime Deserialize(Stream stream) { return Serializer.Deserialize<RequestMixPlantSkipTime>(stream); }
		public static RequestMixPlantSkipTime Deserialize(Stream stream, RequestMixPlantSkipTime instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestMixPlantSlotUnlock
	{
		[ProtoMember(1)] public int SlotId { get; set; }
		[ProtoMember(2)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestMixPlantSlotUnlock instance) { Serializer.Serialize(stream, instance); }
		public static RequestMixPlantSlotUnlock Deserialize(Stream stream) { return Serializer.Deserialize<RequestMixPlantSlotUnlock>(stream); }
		public static RequestMixPlantSlotUnlock Deserialize(Stream stream, RequestMixPlantSlotUnlock instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestMixPlantStart
	{
		[ProtoMember(1)] public int SlotId { get; set; }
		[ProtoMember(2)] public int MixFromSeedId { get; set; }
		[ProtoMember(3)] public int MixToSeedId { get; set; }
		public static void Serialize(Stream stream, RequestMixPlantStart instance) { Serializer.Serialize(stream, instance); }
		public static RequestMixPlantStart Deserialize(Stream stream) { return Serializer.Deserialize<RequestMixPlantStart>(stream); }
		public static RequestMixPlantStart Deserialize(Stream stream, RequestMixPlantStart instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestUpgradeMixPlantSlot
	{
		[ProtoMember(1)] public int SlotId { get; set; }
		[ProtoMember(2)] public MoneyType UpgradeType { get; set; }
		/// <summary>
		/// A count of clovers as an int. The matching response returns its own UseClover field.
		/// </summary>
		[ProtoMember(3)] public int UseClover { get; set; }
		public static void Serialize(Stream stream, RequestUpgradeMixPlantSlot instance) { Serializer.Serialize(stream, instance); }
		public static RequestUpgradeMixPlantSlot Deserialize(Stream stream) { return Serializer.Deserialize<RequestUpgradeMixPlantSlot>(stream); }
		public static RequestUpgradeMixPlantSlot Deserialize(Stream stream, RequestUpgradeMixPlantSlot instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Has no fields, like its request, so neither a ResponseCode nor any slot state comes back for
	/// a cancel.
	/// </summary>
	[ProtoContract]
	public class ResponseMixPlantCancel
	{
		public static void Serialize(Stream stream, ResponseMixPlantCancel instance) { Serializer.Serialize(stream, instance); }
		public static ResponseMixPlantCancel Deserialize(Stream stream) { return Serializer.Deserialize<ResponseMixPlantCancel>(stream); }
		public static ResponseMixPlantCancel Deserialize(Stream stream, ResponseMixPlantCancel instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseMixPlantCollect
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgMixPlantSlotInfo MixPlantSlot { get; set; }
		/// <summary>
		/// Items granted by the collect. An empty list is not written and reads back empty, never
		/// null.
		/// </summary>
		[ProtoMember(3)] public List<MsgItem> ReceivedItems { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseMixPlantCollect instance) { Serializer.Serialize(stream, instance); }
		public static ResponseMixPlantCollect Deserialize(Stream stream) { return Serializer.Deserialize<ResponseMixPlantCollect>(stream); }
		public static ResponseMixPlantCollect Deserialize(Stream stream, ResponseMixPlantCollect instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseMixPlantSkipTime
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		/// <summary>
		/// The amount spent, alongside the MoneyType that says which currency it is in.
		/// </summary>
		[ProtoMember(4)] public int SpendMoney { get; set; }
		[ProtoMember(5)] public MsgMixPlantSlotInfo MixPlantSlot { get; set; }
		public static void Serialize(Stream stream, ResponseMixPlantSkipTime instance) { Serializer.Serialize(stream, instance); }
		public static ResponseMixPlantSkipTime Deserialize(Stream stream) { return Serializer.Deserialize<ResponseMixPlantSkipTime>(stream); }
		public static ResponseMixPlantSkipTime Deserialize(Stream stream, ResponseMixPlantSkipTime instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseMixPlantSlotUnlock
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		[ProtoMember(4)] public int SpendMoney { get; set; }
		[ProtoMember(5)] public MsgMixPlantSlotInfo MixPlantSlot { get; set; }
		public static void Serialize(Stream stream, ResponseMixPlantSlotUnlock instance) { Serializer.Serialize(stream, instance); }
		public static ResponseMixPlantSlotUnlock Deserialize(Stream stream) { return Serializer.Deserialize<ResponseMixPlantSlotUnlock>(stream); }
		public static ResponseMixPlantSlotUnlock Deserialize(Stream stream, ResponseMixPlantSlotUnlock instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseMixPlantStart
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MsgMixPlantSlotInfo MixPlantSlot { get; set; }
		/// <summary>
		/// Items consumed by starting the mix, returned with the updated slot.
		/// </summary>
		[ProtoMember(4)] public List<MsgItem> SpendItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseMixPlantStart instance) { Serializer.Serialize(stream, instance); }
		public static ResponseMixPlantStart Deserialize(Stream stream) { return Serializer.Deserialize<ResponseMixPlantStart>(stream); }
		public static ResponseMixPlantStart Deserialize(Stream stream, ResponseMixPlantStart instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseUpgradeMixPlantSlot
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// A second result enum carried next to Result. The two are separate fields, and a reader
		/// must check each on its own.
		/// </summary>
		[ProtoMember(2)] public UpgradeResult UpgradeResult { get; set; }
		[ProtoMember(3)] public MsgMixPlantSlotInfo MixPlantSlot { get; set; }
		/// <summary>
		/// SpendItems and RefundItems are separate lists, so one upgrade response can both consume
		/// items and return them.
		/// </summary>
		[ProtoMember(4)] public List<MsgItem> SpendItems { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public List<MsgItem> RefundItems { get; set; } = new List<MsgItem>();
		[ProtoMember(6)] public int UseClover { get; set; }
		public static void Serialize(Stream stream, ResponseUpgradeMixPlantSlot instance) { Serializer.Serialize(stream, instance); }
		public static ResponseUpgradeMixPlantSlot Deserialize(Stream stream) { return Serializer.Deserialize<ResponseUpgradeMixPlantSlot>(stream); }
		public static ResponseUpgradeMixPlantSlot Deserialize(Stream stream, ResponseUpgradeMixPlantSlot instance) { return Serializer.Merge(stream, instance); }
	}
}
