/*
 * Protobuf-net contracts for a user's garden. Configuration messages describe plants, pots, pot
 * upgrades, pot combos, slot prices and boosts. MsgUserGarden holds the live state as a list of
 * MsgGardenSlot, each of which may hold a MsgGardenPot and a MsgGardenPlant. The Request and
 * Response pairs cover planting, watering, fertilising, spraying, harvesting, collecting gold and
 * bugs, mixing, moving and upgrading pots, unlocking slots, boosts, backgrounds and choosing a
 * garden. Many slot responses return a whole MsgGardenSlot instead of a delta. Every request and
 * response class has the same static Serialize, Deserialize and merging Deserialize wrappers
 * around ProtoBuf.Serializer.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// Carries only BoostId. All the boost effect fields in these classes live on
	/// MsgGardenBoostConst.
	/// </summary>
	[ProtoContract]
	public class MsgGardenBoost
	{
		[ProtoMember(1)] public int BoostId { get; set; }
	}

	/// <summary>
	/// One boost definition: ExpireSec gives a lifetime in seconds, and the remaining fields are
	/// separate int bonuses. Protobuf omits zero ints, so a bonus the boost lacks is not written
	/// and reads back as zero; a reader cannot tell "no bonus" from "not sent". Some bonus names
	/// end in Basispoint and some do not, and the code stores all of them as plain ints with no
	/// unit attached.
	/// </summary>
	[ProtoContract]
	public class MsgGardenBoostConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int ExpireSec { get; set; }
		[ProtoMember(3)] public int BonusGrowTimeDecreaseBasispoint { get; set; }
		[ProtoMember(4)] public int BonusIncreaseGoldBasispoint { get; set; }
		[ProtoMember(5)] public int BonusIncreaseExpBasispoint { get; set; }
		[ProtoMember(6)] public int BonusUpgradePotBasispoint { get; set; }
		[ProtoMember(7)] public int BonusDailyGiftBasispoint { get; set; }
		[ProtoMember(8)] public int BonusIncreaseDailyQuestBonusBasispoint { get; set; }
		[ProtoMember(9)] public int BonusIncreaseDailyQuestLuckyGiftBasispoint { get; set; }
		[ProtoMember(10)] public int BonusIncreasePlantProduct { get; set; }
		[ProtoMember(11)] public int BonusIncreaseLadyBug { get; set; }
		[ProtoMember(12)] public int BonusIncreaseLadyBugRequirePlantGrowSec { get; set; }
		[ProtoMember(13)] public int BonusFreeGiftBox { get; set; }
		[ProtoMember(14)] public int BonusFreeAcceptChest { get; set; }
		[ProtoMember(15)] public int BonusFreeStrangerFind { get; set; }
	}

	[ProtoContract]
	public class MsgGardenBoostConstList
	{
		[ProtoMember(1)] public List<MsgGardenBoostConst> Items { get; set; } = new List<MsgGardenBoostConst>();
	}

	/// <summary>
	/// Pairs a garden id with the boosts active on it. ResponseGetGardenInfo returns a list of
	/// these, and nothing there rejects two entries with the same GardenId.
	/// </summary>
	[ProtoContract]
	public class MsgGardenBoostOnGarden
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public List<MsgGardenBoost> GardenBoost { get; set; } = new List<MsgGardenBoost>();
	}

	/// <summary>
	/// Live state of one growing plant. Times such as TimeWater and PestTimeLastSpray are longs,
	/// while SecGrow and the pest counters are ints. The four GoldDrop fields are independent
	/// longs, and nothing in the class keeps collected plus stolen within the total, so any such
	/// rule belongs to the code that fills them.
	/// </summary>
	[ProtoContract]
	public class MsgGardenPlant
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public PlantStatus Status { get; set; }
		[ProtoMember(3)] public int SecGrow { get; set; }
		[ProtoMember(4)] public long TimeWater { get; set; }
		[ProtoMember(5)] public int DropCoinValue { get; set; }
		[ProtoMember(6)] public int DropCoinInterval { get; set; }
		[ProtoMember(7)] public long GoldDropTotal { get; set; }
		[ProtoMember(8)] public long GoldDropCurrent { get; set; }
		[ProtoMember(9)] public long GoldDropCollected { get; set; }
		[ProtoMember(10)] public long GoldDropStolen { get; set; }
		[ProtoMember(11)] public int BugId { get; set; }
		[ProtoMember(12)] public int PestId { get; set; }
		[ProtoMember(13)] public int PestHealth { get; set; }
		[ProtoMember(14)] public int PestSprayCount { get; set; }
		[ProtoMember(15)] public long PestTimeLastSpray { get; set; }
		/// <summary>
		/// Repeated ints keep their order and may repeat, so the same fertilizer value can appear
		/// more than once.
		/// </summary>
		[ProtoMember(16)] public List<int> Fertilizer { get; set; } = new List<int>();
		/// <summary>
		/// A list of strings in write order. An empty list is not written and reads back empty.
		/// </summary>
		[ProtoMember(17)] public List<string> PetSprayUser { get; set; } = new List<string>();
	}

	[ProtoContract]
	public class MsgGardenPot
	{
		[ProtoMember(1)] public int Id { get; set; }
	}

	/// <summary>
	/// One position in a garden. Pot and Plant are optional nested messages: an empty slot writes
	/// neither field and reads back with both null, so check for null before touching either one.
	/// </summary>
	[ProtoContract]
	public class MsgGardenSlot
	{
		[ProtoMember(1)] public int Pos { get; set; }
		[ProtoMember(2)] public MsgGardenPot Pot { get; set; }
		[ProtoMember(3)] public MsgGardenPlant Plant { get; set; }
		/// <summary>
		/// MixToSlot and MixItem are plain ints, so zero is not written and reads back as zero when
		/// no mix is set.
		/// </summary>
		[ProtoMember(4)] public int MixToSlot { get; set; }
		[ProtoMember(5)] public int MixItem { get; set; }
	}

	/// <summary>
	/// Prices to unlock a slot at a required level. The actual unlock prices and the Display prices
	/// are separate fields, and nothing here ties one pair to the other.
	/// </summary>
	[ProtoContract]
	public class MsgGardenSlotConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int RequiredLevel { get; set; }
		[ProtoMember(3)] public int UnlockPriceGold { get; set; }
		[ProtoMember(4)] public int UnlockPriceDiamond { get; set; }
		[ProtoMember(5)] public int DisplayUnlockPriceGold { get; set; }
		[ProtoMember(6)] public int DisplayUnlockPriceDiamond { get; set; }
	}

	[ProtoContract]
	public class MsgGardenSlotConstList
	{
		[ProtoMember(1)] public List<MsgGardenSlotConst> Items { get; set; } = new List<MsgGardenSlotConst>();
	}

	/// <summary>
	/// Level gate for unlocking a whole garden, keyed by Id.
	/// </summary>
	[ProtoContract]
	public class MsgGardenUnlockConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int RequiredLevel { get; set; }
	}

	[ProtoContract]
	public class MsgGardenUnlockConstList
	{
		[ProtoMember(1)] public List<MsgGardenUnlockConst> Items { get; set; } = new List<MsgGardenUnlockConst>();
	}

	/// <summary>
	/// Static numbers for one plant: grow time, coin drop value and interval, and harvest gold and
	/// exp. Gold and exp are longs, while the timing values are ints.
	/// </summary>
	[ProtoContract]
	public class MsgPlantConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int PlantType { get; set; }
		[ProtoMember(3)] public int PlantInfo { get; set; }
		[ProtoMember(4)] public int Formula { get; set; }
		[ProtoMember(5)] public int GrowSecTotal { get; set; }
		[ProtoMember(6)] public int DropCoinValue { get; set; }
		[ProtoMember(7)] public int DropCoinInterval { get; set; }
		[ProtoMember(8)] public long HarvestGainGold { get; set; }
		[ProtoMember(9)] public long HarvestGainExp { get; set; }
	}

	/// <summary>
	/// A fixed gold and exp pair for one plant id, kept separate from MsgPlantConst.
	/// </summary>
	[ProtoContract]
	public class MsgPlantConstFixValue
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public long Gold { get; set; }
		[ProtoMember(3)] public long Exp { get; set; }
	}

	/// <summary>
	/// Two independent lists. Ids and Items are not tied to each other by this class, so a reader
	/// must not assume equal lengths or matching positions.
	/// </summary>
	[ProtoContract]
	public class MsgPlantConstList
	{
		[ProtoMember(1)] public List<MsgConstantDefine> Ids { get; set; } = new List<MsgConstantDefine>();
		[ProtoMember(2)] public List<MsgPlantConst> Items { get; set; } = new List<MsgPlantConst>();
	}

	/// <summary>
	/// Three shares of the plant's growth and gold, each an int. How they scale is up to the code
	/// that reads them.
	/// </summary>
	[ProtoContract]
	public class MsgPlantGrowConst
	{
		[ProtoMember(1)] public int GrowPeriodBudBasispoint { get; set; }
		[ProtoMember(2)] public int GrowPeriodSmallBasispoint { get; set; }
		[ProtoMember(3)] public int GoldCanBeCollectedByFriendBasispoint { get; set; }
	}

	/// <summary>
	/// One pot combo: an Effect id plus gold and exp bonuses as ints.
	/// </summary>
	[ProtoContract]
	public class MsgPotComboConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int Effect { get; set; }
		[ProtoMember(3)] public int BonusGoldBasispoint { get; set; }
		[ProtoMember(4)] public int BonusExpBasispoint { get; set; }
	}

	[ProtoContract]
	public class MsgPotComboConstList
	{
		[ProtoMember(1)] public List<MsgPotComboConst> Items { get; set; } = new List<MsgPotComboConst>();
	}

	/// <summary>
	/// Requirements for a combo as two lists of int map entries. Entries keep their order, and
	/// duplicate keys are not rejected here.
	/// </summary>
	[ProtoContract]
	public class MsgPotComboRequirement
	{
		[ProtoMember(1)] public int ComboId { get; set; }
		[ProtoMember(2)] public List<MsgIntMapEntry> PotRequire { get; set; } = new List<MsgIntMapEntry>();
		[ProtoMember(3)] public List<MsgIntMapEntry> EffectRequire { get; set; } = new List<MsgIntMapEntry>();
	}

	[ProtoContract]
	public class MsgPotComboRequirementList
	{
		[ProtoMember(1)] public List<MsgPotComboRequirement> Items { get; set; } = new List<MsgPotComboRequirement>();
	}

	/// <summary>
	/// Holds only the active combo id. A zero id is not written and reads back as zero.
	/// </summary>
	[ProtoContract]
	public class MsgUserPotCombo
	{
		[ProtoMember(1)] public int ActivePotCombo { get; set; }
	}

	/// <summary>
	/// Terms of one way to upgrade a pot: the target pot, a level gate, and separate item costs for
	/// success and failure. The chance fields are ints, and MaxCloverAllow and LuckyCharmNeed are
	/// limits stated here, not enforced by this class. Any success roll happens outside these
	/// messages.
	/// </summary>
	[ProtoContract]
	public class MsgUpgradePotInfo
	{
		[ProtoMember(1)] public int UpgradeToPot { get; set; }
		[ProtoMember(2)] public int RequireLevel { get; set; }
		[ProtoMember(3)] public List<MsgItem> CostSuccess { get; set; } = new List<MsgItem>();
		[ProtoMember(4)] public List<MsgItem> CostFail { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public int SuccessBasispoint { get; set; }
		[ProtoMember(6)] public int SuccessBasispointIncreasePerClover { get; set; }
		[ProtoMember(7)] public int MaxCloverAllow { get; set; }
		[ProtoMember(8)] public int LuckyCharmNeed { get; set; }
	}

	/// <summary>
	/// One pot definition. The bonuses use Percent names, unlike the Basispoint names on
	/// MsgGardenBoostConst, so match each name's unit when combining them. The four
	/// MsgUpgradePotInfo members are independent optional messages, and any one of them reads back
	/// null when not sent.
	/// </summary>
	[ProtoContract]
	public class MsgPotConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public bool Enable { get; set; }
		[ProtoMember(3)] public int UpgradeRequireLevel { get; set; }
		[ProtoMember(4)] public int BonusGrowTimeDecreasePercent { get; set; }
		[ProtoMember(5)] public int BonusGainGoldPercent { get; set; }
		[ProtoMember(6)] public int BonusGainExpPercent { get; set; }
		[ProtoMember(7)] public int BonusGainProductAmount { get; set; }
		[ProtoMember(8)] public int BonusDropDiamond { get; set; }
		/// <summary>
		/// Items the pot can drop. DropItemSecGrowRequire is a separate int next to it.
		/// </summary>
		[ProtoMember(9)] public List<MsgItem> DropItem { get; set; } = new List<MsgItem>();
		[ProtoMember(10)] public int DropItemSecGrowRequire { get; set; }
		[ProtoMember(11)] public MsgUpgradePotInfo UpgradeCostGold { get; set; }
		[ProtoMember(12)] public MsgUpgradePotInfo UpgradeCostDiamond { get; set; }
		[ProtoMember(13)] public MsgUpgradePotInfo UpgradeCostExtra { get; set; }
		[ProtoMember(14)] public MsgUpgradePotInfo UpgradeDiamondOneClick { get; set; }
	}

	/// <summary>
	/// Same shape as MsgPlantConstList: Ids and Items are separate lists, not aligned by position.
	/// </summary>
	[ProtoContract]
	public class MsgPotConstList
	{
		[ProtoMember(1)] public List<MsgConstantDefine> Ids { get; set; } = new List<MsgConstantDefine>();
		[ProtoMember(2)] public List<MsgPotConst> Items { get; set; } = new List<MsgPotConst>();
	}

	/// <summary>
	/// A user's whole garden. Slots, UnlockedPlants and Boosts are always non-null lists, while
	/// PotCombo is an optional message that reads back null when absent.
	/// </summary>
	[ProtoContract]
	public class MsgUserGarden
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int Background { get; set; }
		[ProtoMember(3)] public List<MsgGardenSlot> Slots { get; set; } = new List<MsgGardenSlot>();
		[ProtoMember(4)] public List<int> UnlockedPlants { get; set; } = new List<int>();
		[ProtoMember(5)] public MsgUserPotCombo PotCombo { get; set; }
		[ProtoMember(6)] public List<MsgGardenBoost> Boosts { get; set; } = new List<MsgGardenBoost>();
	}

	/// <summary>
	/// The user's nursery mix slots as a list of MsgMixPlantSlotInfo, in the order they were
	/// written.
	/// </summary>
	[ProtoContract]
	public class MsgUserPlantNursery
	{
		[ProtoMember(1)] public List<MsgMixPlantSlotInfo> Slots { get; set; } = new List<MsgMixPlantSlotInfo>();
	}

	/// <summary>
	/// Background change request. UserId is a string and is written only when non-null. IsBuy and
	/// IsBonus are separate flags, and a false value is not written, so an absent flag reads back
	/// as false.
	/// </summary>
	[ProtoContract]
	public class RequestChangeBackground
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public int GardenId { get; set; }
		[ProtoMember(3)] public int BackGroundId { get; set; }
		[ProtoMember(4)] public bool IsBuy { get; set; }
		[ProtoMember(5)] public bool IsBonus { get; set; }
		public static void Serialize(Stream stream, RequestChangeBackground instance) { Serializer.Serialize(stream, instance); }
		public static RequestChangeBackground Deserialize(Stream stream) { return Serializer.Deserialize<RequestChangeBackground>(stream); }
		public static RequestChangeBackground Deserialize(Stream stream, RequestChangeBackground instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Two boolean flags. Since false is not written, a request with both false encodes to nothing.
	/// </summary>
	[ProtoContract]
	public class RequestGardenBoostUpdate
	{
		[ProtoMember(1)] public bool UpdateConfig { get; set; }
		[ProtoMember(2)] public bool AutoUseGardenBoost { get; set; }
		public static void Serialize(Stream stream, RequestGardenBoostUpdate instance) { Serializer.Serialize(stream, instance); }
		public static RequestGardenBoostUpdate Deserialize(Stream stream) { return Serializer.Deserialize<RequestGardenBoostUpdate>(stream); }
		public static RequestGardenBoostUpdate Deserialize(Stream stream, RequestGardenBoostUpdate instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Applies a boost to a garden. BoostSlotId is carried separately from BoostId.
	/// </summary>
	[ProtoContract]
	public class RequestGardenBoostUse
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int BoostId { get; set; }
		[ProtoMember(3)] public int BoostSlotId { get; set; }
		public static void Serialize(Stream stream, RequestGardenBoostUse instance) { Serializer.Serialize(stream, instance); }
		public static RequestGardenBoostUse Deserialize(Stream stream) { return Serializer.Deserialize<RequestGardenBoostUse>(stream); }
		public static RequestGardenBoostUse Deserialize(Stream stream, RequestGardenBoostUse instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Has no fields. The reply, ResponseGetGardenInfo, has no Result field either, so it carries
	/// only boost data.
	/// </summary>
	[ProtoContract]
	public class RequestGetGardenInfo
	{
		public static void Serialize(Stream stream, RequestGetGardenInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetGardenInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetGardenInfo>(stream); }
		public static RequestGetGardenInfo Deserialize(Stream stream, RequestGetGardenInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Asks for specific slots of one garden. An empty SlotIds list is not written, and the
	/// receiver sees an empty list rather than null.
	/// </summary>
	[ProtoContract]
	public class RequestLoadGardenSlot
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public List<int> SlotIds { get; set; } = new List<int>();
		public static void Serialize(Stream stream, RequestLoadGardenSlot instance) { Serializer.Serialize(stream, instance); }
		public static RequestLoadGardenSlot Deserialize(Stream stream) { return Serializer.Deserialize<RequestLoadGardenSlot>(stream); }
		public static RequestLoadGardenSlot Deserialize(Stream stream, RequestLoadGardenSlot instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Cancels a plant in one slot. MoneyType travels with the request, and the response returns
	/// the whole slot.
	/// </summary>
	[ProtoContract]
	public class RequestPlantCancel
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestPlantCancel instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantCancel Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantCancel>(stream); }
		public static RequestPlantCancel Deserialize(Stream stream, RequestPlantCancel instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestPlantCollectBug
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		public static void Serialize(Stream stream, RequestPlantCollectBug instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantCollectBug Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantCollectBug>(stream); }
		public static RequestPlantCollectBug Deserialize(Stream stream, RequestPlantCollectBug instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Single-slot gold collect, with a client-supplied DropCoinAmount as an int.
	/// </summary>
	[ProtoContract]
	public class RequestPlantCollectGold
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public int DropCoinAmount { get; set; }
		public static void Serialize(Stream stream, RequestPlantCollectGold instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantCollectGold Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantCollectGold>(stream); }
		public static RequestPlantCollectGold Deserialize(Stream stream, RequestPlantCollectGold instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Collects from several slots of one garden at once. Slots keeps its order, which the
	/// response's Slots list can echo.
	/// </summary>
	[ProtoContract]
	public class RequestPlantCollectGoldsMultiSlots
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public List<int> Slots { get; set; } = new List<int>();
		public static void Serialize(Stream stream, RequestPlantCollectGoldsMultiSlots instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantCollectGoldsMultiSlots Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantCollectGoldsMultiSlots>(stream); }
		public static RequestPlantCollectGoldsMultiSlots Deserialize(Stream stream, RequestPlantCollectGoldsMultiSlots instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestPlantFertilize
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		/// <summary>
		/// FertilizeType is a plain int, so any value deserialises without a check.
		/// </summary>
		[ProtoMember(3)] public int FertilizeType { get; set; }
		public static void Serialize(Stream stream, RequestPlantFertilize instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantFertilize Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantFertilize>(stream); }
		public static RequestPlantFertilize Deserialize(Stream stream, RequestPlantFertilize instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestPlantHarvest
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		public static void Serialize(Stream stream, RequestPlantHarvest instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantHarvest Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantHarvest>(stream); }
		public static RequestPlantHarvest Deserialize(Stream stream, RequestPlantHarvest instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestPlantSprayPest
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		/// <summary>
		/// Spray request. SpayType is a plain int like FertilizeType.
		/// </summary>
		[ProtoMember(3)] public int SpayType { get; set; }
		public static void Serialize(Stream stream, RequestPlantSprayPest instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantSprayPest Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantSprayPest>(stream); }
		public static RequestPlantSprayPest Deserialize(Stream stream, RequestPlantSprayPest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Starts a plant of PlantId in a slot. The reply returns the resulting slot as UpdateSlot.
	/// </summary>
	[ProtoContract]
	public class RequestPlantStart
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public int PlantId { get; set; }
		[ProtoMember(4)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestPlantStart instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantStart Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantStart>(stream); }
		public static RequestPlantStart Deserialize(Stream stream, RequestPlantStart instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestPlantWater
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		public static void Serialize(Stream stream, RequestPlantWater instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantWater Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantWater>(stream); }
		public static RequestPlantWater Deserialize(Stream stream, RequestPlantWater instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Moves a pot between two slots of a garden. BuyPot and BuyType travel together; when BuyPot
	/// is false it is not written and reads back as false.
	/// </summary>
	[ProtoContract]
	public class RequestPotMove
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotIdFrom { get; set; }
		[ProtoMember(3)] public int SlotIdTo { get; set; }
		[ProtoMember(4)] public int PotId { get; set; }
		[ProtoMember(5)] public bool BuyPot { get; set; }
		[ProtoMember(6)] public MoneyType BuyType { get; set; }
		public static void Serialize(Stream stream, RequestPotMove instance) { Serializer.Serialize(stream, instance); }
		public static RequestPotMove Deserialize(Stream stream) { return Serializer.Deserialize<RequestPotMove>(stream); }
		public static RequestPotMove Deserialize(Stream stream, RequestPotMove instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Pot upgrade request with several independent options: MoneyType, the UpgradeExtra and
	/// UpgradeDiamondOneClick flags, and clover and lucky charm counts. The class itself does not
	/// stop a caller from setting both flags at once.
	/// </summary>
	[ProtoContract]
	public class RequestPotUpgrade
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public int PotId { get; set; }
		[ProtoMember(4)] public MoneyType MoneyType { get; set; }
		[ProtoMember(5)] public bool UpgradeExtra { get; set; }
		[ProtoMember(6)] public int UseClover { get; set; }
		[ProtoMember(7)] public int UseLuckyCharm { get; set; }
		[ProtoMember(8)] public bool UpgradeDiamondOneClick { get; set; }
		public static void Serialize(Stream stream, RequestPotUpgrade instance) { Serializer.Serialize(stream, instance); }
		public static RequestPotUpgrade Deserialize(Stream stream) { return Serializer.Deserialize<RequestPotUpgrade>(stream); }
		public static RequestPotUpgrade Deserialize(Stream stream, RequestPotUpgrade instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Unlocks one slot of a garden, paying in the given MoneyType.
	/// </summary>
	[ProtoContract]
	public class RequestUnlockGardenSlot
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestUnlockGardenSlot instance) { Serializer.Serialize(stream, instance); }
		public static RequestUnlockGardenSlot Deserialize(Stream stream) { return Serializer.Deserialize<RequestUnlockGardenSlot>(stream); }
		public static RequestUnlockGardenSlot Deserialize(Stream stream, RequestUnlockGardenSlot instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Besides Result, returns an indexer, an end time in seconds as a long, and pet data as
	/// optional nested messages, any of which reads back null when absent.
	/// </summary>
	[ProtoContract]
	public class ResponseChangeBackground
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public UserIndexerMsg Indexer { get; set; }
		[ProtoMember(3)] public long EndDateSec { get; set; }
		[ProtoMember(4)] public MsgPetAuto CurPetauto { get; set; }
		[ProtoMember(5)] public MsgPetAutoList Petautos { get; set; }
		public static void Serialize(Stream stream, ResponseChangeBackground instance) { Serializer.Serialize(stream, instance); }
		public static ResponseChangeBackground Deserialize(Stream stream) { return Serializer.Deserialize<ResponseChangeBackground>(stream); }
		public static ResponseChangeBackground Deserialize(Stream stream, ResponseChangeBackground instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns only the result and the stored auto-use flag.
	/// </summary>
	[ProtoContract]
	public class ResponseGardenBoostUpdate
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public bool AutoUseGardenBoost { get; set; }
		public static void Serialize(Stream stream, ResponseGardenBoostUpdate instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGardenBoostUpdate Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGardenBoostUpdate>(stream); }
		public static ResponseGardenBoostUpdate Deserialize(Stream stream, ResponseGardenBoostUpdate instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the boosts now on the garden as a list. An empty list reads back empty.
	/// </summary>
	[ProtoContract]
	public class ResponseGardenBoostUse
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int GardenId { get; set; }
		[ProtoMember(3)] public List<MsgGardenBoost> GardenBoost { get; set; } = new List<MsgGardenBoost>();
		public static void Serialize(Stream stream, ResponseGardenBoostUse instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGardenBoostUse Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGardenBoostUse>(stream); }
		public static ResponseGardenBoostUse Deserialize(Stream stream, ResponseGardenBoostUse instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries only ids of changed slots and no ResponseCode. A client that wants the new state
	/// must fetch it, for example with RequestLoadGardenSlot.
	/// </summary>
	[ProtoContract]
	public class ResponseGardenSlotUpdatedNotify
	{
		[ProtoMember(1)] public List<int> UpdateSlotIds { get; set; } = new List<int>();
		public static void Serialize(Stream stream, ResponseGardenSlotUpdatedNotify instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGardenSlotUpdatedNotify Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGardenSlotUpdatedNotify>(stream); }
		public static ResponseGardenSlotUpdatedNotify Deserialize(Stream stream, ResponseGardenSlotUpdatedNotify instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Has no Result field, so a reader cannot tell an error from a garden with no boosts.
	/// </summary>
	[ProtoContract]
	public class ResponseGetGardenInfo
	{
		[ProtoMember(1)] public List<MsgGardenBoostOnGarden> Boosts { get; set; } = new List<MsgGardenBoostOnGarden>();
		public static void Serialize(Stream stream, ResponseGetGardenInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetGardenInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetGardenInfo>(stream); }
		public static ResponseGetGardenInfo Deserialize(Stream stream, ResponseGetGardenInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the requested slots with no Result field; an empty list is the only sign that
	/// nothing came back.
	/// </summary>
	[ProtoContract]
	public class ResponseLoadGardenSlot
	{
		[ProtoMember(1)] public List<MsgGardenSlot> Slots { get; set; } = new List<MsgGardenSlot>();
		public static void Serialize(Stream stream, ResponseLoadGardenSlot instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLoadGardenSlot Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLoadGardenSlot>(stream); }
		public static ResponseLoadGardenSlot Deserialize(Stream stream, ResponseLoadGardenSlot instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns both the SlotId and the slot itself. Slot is null if it was not sent.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantCancel
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MsgGardenSlot Slot { get; set; }
		public static void Serialize(Stream stream, ResponsePlantCancel instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantCancel Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantCancel>(stream); }
		public static ResponsePlantCancel Deserialize(Stream stream, ResponsePlantCancel instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Bugs gained are returned as items, with no updated slot.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantCollectBug
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public List<MsgItem> CollectedBugs { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponsePlantCollectBug instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantCollectBug Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantCollectBug>(stream); }
		public static ResponsePlantCollectBug Deserialize(Stream stream, ResponsePlantCollectBug instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the gold collected as an int together with the slot after the collect.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantCollectGold
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public int CollectedGold { get; set; }
		[ProtoMember(4)] public MsgGardenSlot Slot { get; set; }
		public static void Serialize(Stream stream, ResponsePlantCollectGold instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantCollectGold Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantCollectGold>(stream); }
		public static ResponsePlantCollectGold Deserialize(Stream stream, ResponsePlantCollectGold instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Slots and SlotGold are separate lists. Nothing in the class keeps their lengths equal, so a
	/// reader that pairs them by index must first check that the counts match. CollectedGold is a
	/// separate int.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantCollectGoldsMultiSlots
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<int> Slots { get; set; } = new List<int>();
		[ProtoMember(3)] public List<int> SlotGold { get; set; } = new List<int>();
		[ProtoMember(4)] public int CollectedGold { get; set; }
		public static void Serialize(Stream stream, ResponsePlantCollectGoldsMultiSlots instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantCollectGoldsMultiSlots Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantCollectGoldsMultiSlots>(stream); }
		public static ResponsePlantCollectGoldsMultiSlots Deserialize(Stream stream, ResponsePlantCollectGoldsMultiSlots instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the fertilised slot and any bonus items.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantFertilize
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MsgGardenSlot Slot { get; set; }
		[ProtoMember(4)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponsePlantFertilize instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantFertilize Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantFertilize>(stream); }
		public static ResponsePlantFertilize Deserialize(Stream stream, ResponsePlantFertilize instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Three separate item lists for a harvest: normal gains, mix seeds and event items. Each list
	/// is never null after reading. No slot is returned.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantHarvest
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public List<MsgItem> GainItems { get; set; } = new List<MsgItem>();
		[ProtoMember(4)] public List<MsgItem> MixSeed { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public List<MsgItem> EventItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponsePlantHarvest instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantHarvest Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantHarvest>(stream); }
		public static ResponsePlantHarvest Deserialize(Stream stream, ResponsePlantHarvest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Reports a mix between two slots. MixSuccess is a bool, and false is not written, so a
	/// missing field reads back as a failed mix.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantMix
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotFromId { get; set; }
		[ProtoMember(3)] public int SlotToId { get; set; }
		[ProtoMember(4)] public bool MixSuccess { get; set; }
		[ProtoMember(5)] public int MixItem { get; set; }
		public static void Serialize(Stream stream, ResponsePlantMix instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantMix Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantMix>(stream); }
		public static ResponsePlantMix Deserialize(Stream stream, ResponsePlantMix instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Like ResponsePlantFertilize, plus an EventItem list.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantSprayPest
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MsgGardenSlot Slot { get; set; }
		[ProtoMember(4)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public List<MsgItem> EventItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponsePlantSprayPest instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantSprayPest Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantSprayPest>(stream); }
		public static ResponsePlantSprayPest Deserialize(Stream stream, ResponsePlantSprayPest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the planted slot as UpdateSlot, which reads back null if it was not sent.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantStart
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MsgGardenSlot UpdateSlot { get; set; }
		public static void Serialize(Stream stream, ResponsePlantStart instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantStart Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantStart>(stream); }
		public static ResponsePlantStart Deserialize(Stream stream, ResponsePlantStart instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the watered slot and any bonus items.
	/// </summary>
	[ProtoContract]
	public class ResponsePlantWater
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MsgGardenSlot UpdateSlot { get; set; }
		[ProtoMember(4)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponsePlantWater instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlantWater Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlantWater>(stream); }
		public static ResponsePlantWater Deserialize(Stream stream, ResponsePlantWater instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns both slots after a move and the pot counts afterwards as longs, plus the combo,
	/// since a move can change it.
	/// </summary>
	[ProtoContract]
	public class ResponsePotMove
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgGardenSlot SlotFrom { get; set; }
		[ProtoMember(3)] public MsgGardenSlot SlotTo { get; set; }
		[ProtoMember(4)] public long PotAmountFromAfter { get; set; }
		[ProtoMember(5)] public long PotAmountToAfter { get; set; }
		[ProtoMember(6)] public MsgUserPotCombo PotCombo { get; set; }
		public static void Serialize(Stream stream, ResponsePotMove instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePotMove Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePotMove>(stream); }
		public static ResponsePotMove Deserialize(Stream stream, ResponsePotMove instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Result and UpgradeResult are separate enums. ConsumeItems and RefundItems are separate
	/// lists, and Slot, PotCombo and Storage are optional messages that read back null when absent.
	/// </summary>
	[ProtoContract]
	public class ResponsePotUpgrade
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public UpgradePotResult UpgradeResult { get; set; }
		[ProtoMember(3)] public int PotId { get; set; }
		[ProtoMember(4)] public MsgGardenSlot Slot { get; set; }
		[ProtoMember(5)] public List<MsgItem> ConsumeItems { get; set; } = new List<MsgItem>();
		[ProtoMember(6)] public List<MsgItem> RefundItems { get; set; } = new List<MsgItem>();
		[ProtoMember(7)] public MsgUserPotCombo PotCombo { get; set; }
		[ProtoMember(8)] public MsgUserStorage Storage { get; set; }
		public static void Serialize(Stream stream, ResponsePotUpgrade instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePotUpgrade Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePotUpgrade>(stream); }
		public static ResponsePotUpgrade Deserialize(Stream stream, ResponsePotUpgrade instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// PaidAmount is an int reported with its MoneyType, and UnlockedSlot holds the new slot's
	/// state.
	/// </summary>
	[ProtoContract]
	public class ResponseUnlockGardenSlot
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MoneyType MoneyType { get; set; }
		[ProtoMember(3)] public int PaidAmount { get; set; }
		[ProtoMember(4)] public MsgGardenSlot UnlockedSlot { get; set; }
		public static void Serialize(Stream stream, ResponseUnlockGardenSlot instance) { Serializer.Serialize(stream, instance); }
		public static ResponseUnlockGardenSlot Deserialize(Stream stream) { return Serializer.Deserialize<ResponseUnlockGardenSlot>(stream); }
		public static ResponseUnlockGardenSlot Deserialize(Stream stream, ResponseUnlockGardenSlot instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Loads one garden by id. The reply carries the full MsgUserGarden.
	/// </summary>
	[ProtoContract]
	public class RequestLoadDataGarden
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestLoadDataGarden instance) { Serializer.Serialize(stream, instance); }
		public static RequestLoadDataGarden Deserialize(Stream stream) { return Serializer.Deserialize<RequestLoadDataGarden>(stream); }
		public static RequestLoadDataGarden Deserialize(Stream stream, RequestLoadDataGarden instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Garden is an optional nested message and reads back null when not sent, so check Result and
	/// null before using it.
	/// </summary>
	[ProtoContract]
	public class ResponseLoadDataGarden
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgUserGarden Garden { get; set; }
		public static void Serialize(Stream stream, ResponseLoadDataGarden instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLoadDataGarden Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLoadDataGarden>(stream); }
		public static ResponseLoadDataGarden Deserialize(Stream stream, ResponseLoadDataGarden instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// The field numbers here do not follow declaration order: GardenId is number 4. Protobuf
	/// matches fields by number, so moving properties around is harmless, but each number must stay
	/// the same and unique within the class.
	/// </summary>
	[ProtoContract]
	public class RequestPlantMix
	{
		[ProtoMember(1)] public int SlotFromId { get; set; }
		[ProtoMember(2)] public int SlotToId { get; set; }
		[ProtoMember(3)] public int MixItem { get; set; }
		[ProtoMember(4)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestPlantMix instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlantMix Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlantMix>(stream); }
		public static RequestPlantMix Deserialize(Stream stream, RequestPlantMix instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Selects a combo for a garden. The reply returns the combo that results.
	/// </summary>
	[ProtoContract]
	public class RequestPotUpdateCombo
	{
		[ProtoMember(1)] public int ComboId { get; set; }
		[ProtoMember(2)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestPotUpdateCombo instance) { Serializer.Serialize(stream, instance); }
		public static RequestPotUpdateCombo Deserialize(Stream stream) { return Serializer.Deserialize<RequestPotUpdateCombo>(stream); }
		public static RequestPotUpdateCombo Deserialize(Stream stream, RequestPotUpdateCombo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponsePotUpdateCombo
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgUserPotCombo PotCombo { get; set; }
		public static void Serialize(Stream stream, ResponsePotUpdateCombo instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePotUpdateCombo Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePotUpdateCombo>(stream); }
		public static ResponsePotUpdateCombo Deserialize(Stream stream, ResponsePotUpdateCombo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Switches the active garden. The reply carries only Result and an indexer.
	/// </summary>
	[ProtoContract]
	public class RequestSelectGarden
	{
		[ProtoMember(1)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestSelectGarden instance) { Serializer.Serialize(stream, instance); }
		public static RequestSelectGarden Deserialize(Stream stream) { return Serializer.Deserialize<RequestSelectGarden>(stream); }
		public static RequestSelectGarden Deserialize(Stream stream, RequestSelectGarden instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseSelectGarden
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public UserIndexerMsg Indexer { get; set; }
		public static void Serialize(Stream stream, ResponseSelectGarden instance) { Serializer.Serialize(stream, instance); }
		public static ResponseSelectGarden Deserialize(Stream stream) { return Serializer.Deserialize<ResponseSelectGarden>(stream); }
		public static ResponseSelectGarden Deserialize(Stream stream, ResponseSelectGarden instance) { return Serializer.Merge(stream, instance); }
	}
}
