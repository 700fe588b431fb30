/*
 * Protobuf-net contracts for pets: per-pet and pet-house state, configuration tables, and request
 * and response pairs for selecting, feeding, playing, bathing, resets, waking, wear, skins,
 * sniffing, rescue, diary updates and automatic pets. Each configuration record is paired with a
 * *List wrapper whose single repeated field holds the rows. State nests downward: MsgUserPetHouse
 * holds MsgPet entries and MsgPetCollection groups, and each MsgPet holds an optional
 * MsgPetWearInfo. Top-level requests and responses have the three static Serializer helpers;
 * records and wrappers have none.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// Two-int record collected in MsgDecorautoConstList.Items. A zero MId or Speed is not written
	/// and reads back as zero.
	/// </summary>
	[ProtoContract]
	public class MsgDecorautoConst
	{
		[ProtoMember(1)] public int MId { get; set; }
		[ProtoMember(2)] public int Speed { get; set; }
	}

	/// <summary>
	/// Single int at tag 1, used as MsgPet.Wear and as the elements of MsgUserPetHouse.WearStore.
	/// Its wire layout matches MsgPetWearItem exactly, so the bytes of one decode as the other.
	/// </summary>
	[ProtoContract]
	public class MsgPetWearInfo
	{
		[ProtoMember(1)] public int Id { get; set; }
	}

	/// <summary>
	/// Same layout as MsgPetWearInfo: one int at tag 1. An instance whose Id is 0 serializes to
	/// zero bytes.
	/// </summary>
	[ProtoContract]
	public class MsgPetWearItem
	{
		[ProtoMember(1)] public int Id { get; set; }
	}

	/// <summary>
	/// Per-pet state record. It appears in MsgUserPetHouse.Pets, in MsgPetCollection.Pets, and as
	/// the target, active or returned pet in several responses below. Its scalars are a mix of int
	/// and long varints; zeros are left out and read back as zero.
	/// </summary>
	[ProtoContract]
	public class MsgPet
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int Type { get; set; }
		[ProtoMember(3)] public int Level { get; set; }
		[ProtoMember(4)] public int Exp { get; set; }
		[ProtoMember(5)] public int Status { get; set; }
		/// <summary>
		/// The time-like members are long while LastFishing is int. This contract does not fix
		/// their units, so producer and consumer must agree on them outside the message.
		/// </summary>
		[ProtoMember(6)] public long TimeFull { get; set; }
		[ProtoMember(7)] public long TimeFullStart { get; set; }
		[ProtoMember(8)] public long TimeLastGrow { get; set; }
		[ProtoMember(9)] public int Happy { get; set; }
		[ProtoMember(10)] public long SecHappyBase { get; set; }
		[ProtoMember(11)] public int Tidy { get; set; }
		[ProtoMember(12)] public long SecTidyBase { get; set; }
		[ProtoMember(13)] public int PlayToday { get; set; }
		[ProtoMember(14)] public int BathToday { get; set; }
		/// <summary>
		/// Three separate drop-exp counters sit at tags 15 to 17; the contract keeps no relation
		/// between them, such as current not exceeding total.
		/// </summary>
		[ProtoMember(15)] public int DropExpTotal { get; set; }
		[ProtoMember(16)] public int DropExpCurrent { get; set; }
		[ProtoMember(17)] public int DropExpCollected { get; set; }
		[ProtoMember(18)] public int CurSkin { get; set; }
		[ProtoMember(19)] public long TimeSkin { get; set; }
		[ProtoMember(20)] public int LastFishing { get; set; }
		[ProtoMember(21)] public int VipCustomerInviteToday { get; set; }
		/// <summary>
		/// Nested wear record, null when absent, so readers must check Wear before reading Wear.Id.
		/// </summary>
		[ProtoMember(22)] public MsgPetWearInfo Wear { get; set; }
	}

	/// <summary>
	/// Automatic-pet record: an id, a garden and a long TimeFull. ResponsePetAutoFeed and
	/// ResponsePetAutoChange return it singly, and MsgPetAutoList holds it in a list.
	/// </summary>
	[ProtoContract]
	public class MsgPetAuto
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int Garden { get; set; }
		[ProtoMember(3)] public long TimeFull { get; set; }
	}

	/// <summary>
	/// Wraps a repeated MsgPet field so that MsgUserPetHouse can hold a list of pet lists. Protobuf
	/// has no direct list of lists, so this message supplies the inner level.
	/// </summary>
	[ProtoContract]
	public class MsgPetCollection
	{
		[ProtoMember(1)] public List<MsgPet> Pets { get; set; } = new List<MsgPet>();
	}

	/// <summary>
	/// Whole pet-house state, returned in ResponseRescuePet, ResponsePetChangeWear and
	/// ResponsePetBuyWear. Activated false is left out on write and reads back as false.
	/// </summary>
	[ProtoContract]
	public class MsgUserPetHouse
	{
		[ProtoMember(1)] public bool Activated { get; set; }
		/// <summary>
		/// ActivePetIndex is a plain int. Nothing in this contract checks it against the Pets
		/// count, so a reader must bounds-check before indexing; index 0 and absent look the same.
		/// </summary>
		[ProtoMember(2)] public int ActivePetIndex { get; set; }
		[ProtoMember(3)] public int Heart { get; set; }
		[ProtoMember(4)] public List<MsgPet> Pets { get; set; } = new List<MsgPet>();
		[ProtoMember(5)] public List<MsgPetCollection> PetCollection { get; set; } = new List<MsgPetCollection>();
		/// <summary>
		/// Each int list is written, by default, as one varint entry per element under its tag. An
		/// empty list writes nothing and reads back empty, not null.
		/// </summary>
		[ProtoMember(6)] public List<int> HouseStore { get; set; } = new List<int>();
		[ProtoMember(7)] public List<int> OwnWear { get; set; } = new List<int>();
		/// <summary>
		/// WearStore holds nested MsgPetWearInfo entries, while OwnWear holds plain ints; the two
		/// lists are not linked by the contract.
		/// </summary>
		[ProtoMember(8)] public List<MsgPetWearInfo> WearStore { get; set; } = new List<MsgPetWearInfo>();
		[ProtoMember(9)] public List<int> HouseUsing { get; set; } = new List<int>();
	}

	/// <summary>
	/// Per-pet configuration record with int tuning values and boolean ability flags, collected in
	/// MsgPetConstList.Items. Every false flag and zero value is left out of the payload, so a
	/// reader gets false or zero for anything the sender did not set.
	/// </summary>
	[ProtoContract]
	public class MsgPetConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int HappyMax { get; set; }
		[ProtoMember(3)] public int HappyDecreasePerMinute { get; set; }
		[ProtoMember(4)] public int TidyMax { get; set; }
		[ProtoMember(5)] public int TidyDecreasePerMinute { get; set; }
		[ProtoMember(6)] public int PlayMaxDaily { get; set; }
		[ProtoMember(7)] public int BathMaxDaily { get; set; }
		[ProtoMember(8)] public int DropExpInterval { get; set; }
		/// <summary>
		/// Carried as a raw int; nothing in this contract scales or range-checks it.
		/// </summary>
		[ProtoMember(9)] public int ProtectRateBasispoint { get; set; }
		[ProtoMember(10)] public int SecSleep { get; set; }
		[ProtoMember(11)] public int WakeUpDiamondMin { get; set; }
		[ProtoMember(12)] public int WakeUpDiamondPerMinute { get; set; }
		[ProtoMember(13)] public int TotalFishingTime { get; set; }
		/// <summary>
		/// The boolean flags take tags 14 to 25. A new flag needs an unused tag number; readers
		/// built without it skip the unknown field.
		/// </summary>
		[ProtoMember(14)] public bool CanChangeSkin { get; set; }
		[ProtoMember(15)] public bool CanDoubleTimeFull { get; set; }
		[ProtoMember(16)] public bool CanDetectFriendStealBug { get; set; }
		[ProtoMember(17)] public bool CanDetectFriendStealGold { get; set; }
		[ProtoMember(18)] public bool CanSniffFriendHasBug { get; set; }
		[ProtoMember(19)] public bool CanSniffFriendHasGold { get; set; }
		[ProtoMember(20)] public bool CanSniffFriendHasHungryPet { get; set; }
		[ProtoMember(21)] public bool CanSniffFriendHasWorm { get; set; }
		[ProtoMember(22)] public bool CanSniffStrangerFriendHasBug { get; set; }
		[ProtoMember(23)] public bool CanSniffStrangerFriendHasGold { get; set; }
		[ProtoMember(24)] public bool CanSniffStrangerFriendHasHungryPet { get; set; }
		[ProtoMember(25)] public bool CanSniffStrangerFriendHasWorm { get; set; }
	}

	/// <summary>
	/// Pet-house bonus record collected in MsgPetHouseConstList.Items. All values are ints and are
	/// written only when non-zero.
	/// </summary>
	[ProtoContract]
	public class MsgPetHouseConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int BonusIncreaseProtectRateBasispoint { get; set; }
		[ProtoMember(3)] public int BonusPetExpCatFeedBasispoint { get; set; }
		[ProtoMember(4)] public int BonusPetExpPenguinBasispoint { get; set; }
		[ProtoMember(5)] public int BonusPetHeartInteraction { get; set; }
	}

	/// <summary>
	/// Pet-item configuration record collected in MsgPetItemConstList.Items. PriceGoldByLevel is a
	/// bool beside the int PriceGold. SupportPetType is a repeated int that reads back empty, not
	/// null, when absent.
	/// </summary>
	[ProtoContract]
	public class MsgPetItemConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int PriceGold { get; set; }
		[ProtoMember(3)] public bool PriceGoldByLevel { get; set; }
		[ProtoMember(4)] public int PriceDiamond { get; set; }
		[ProtoMember(5)] public int SecPetFull { get; set; }
		[ProtoMember(6)] public int HappyGain { get; set; }
		[ProtoMember(7)] public int TidyGain { get; set; }
		[ProtoMember(8)] public List<int> SupportPetType { get; set; } = new List<int>();
		[ProtoMember(9)] public int BuyGoldMaxDaily { get; set; }
	}

	/// <summary>
	/// Per-pet skill row nested in MsgPetLevelConst.PetSkills: ints for the rate and daily counts,
	/// bools for the sniff abilities.
	/// </summary>
	[ProtoContract]
	public class MsgPetLevelSkill
	{
		[ProtoMember(1)] public int PetId { get; set; }
		[ProtoMember(2)] public int BiteRateBasispoint { get; set; }
		[ProtoMember(3)] public int FishDaily { get; set; }
		[ProtoMember(4)] public int VipCustomerInviteDaily { get; set; }
		[ProtoMember(5)] public bool SniffFriendHasBug { get; set; }
		[ProtoMember(6)] public bool SniffFriendHasDropGold { get; set; }
		[ProtoMember(7)] public bool SniffFriendHasHungryPet { get; set; }
		[ProtoMember(8)] public bool SniffFriendHasWorm { get; set; }
		[ProtoMember(9)] public bool SniffStrangerHasBug { get; set; }
		[ProtoMember(10)] public bool SniffStrangerHasDropGold { get; set; }
		[ProtoMember(11)] public bool SniffStrangerHasHungryPet { get; set; }
		[ProtoMember(12)] public bool SniffStrangerHasWorm { get; set; }
	}

	/// <summary>
	/// Level-table row: a level, an ExpNextLevel threshold and a nested list of per-pet skill rows,
	/// collected in MsgPetLevelConstList.Items. Nothing in the contract orders the rows or keeps
	/// Level unique.
	/// </summary>
	[ProtoContract]
	public class MsgPetLevelConst
	{
		[ProtoMember(1)] public int Level { get; set; }
		[ProtoMember(2)] public int ExpNextLevel { get; set; }
		[ProtoMember(3)] public List<MsgPetLevelSkill> PetSkills { get; set; } = new List<MsgPetLevelSkill>();
	}

	/// <summary>
	/// Wear configuration row collected in MsgPetWearConstList.Items. Both prices and the bonus are
	/// ints, and a zero is left out of the payload.
	/// </summary>
	[ProtoContract]
	public class MsgPetWearConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int RequirePetId { get; set; }
		[ProtoMember(3)] public int PriceGold { get; set; }
		[ProtoMember(4)] public int PriceDiamond { get; set; }
		[ProtoMember(5)] public int BonusPetIncreaseProtectRateBasispoint { get; set; }
	}

	/// <summary>
	/// Table wrapper: one repeated field at tag 1 holding the rows, each written as its own
	/// length-delimited entry. An empty table serializes to zero bytes and reads back as an empty
	/// Items list.
	/// </summary>
	[ProtoContract]
	public class MsgDecorautoConstList
	{
		[ProtoMember(1)] public List<MsgDecorautoConst> Items { get; set; } = new List<MsgDecorautoConst>();
	}

	/// <summary>
	/// Holds MsgPetAuto entries under Pets rather than Items. ResponsePetAutoChange carries it as
	/// Petautos, which is null when absent.
	/// </summary>
	[ProtoContract]
	public class MsgPetAutoList
	{
		[ProtoMember(1)] public List<MsgPetAuto> Pets { get; set; } = new List<MsgPetAuto>();
	}

	/// <summary>
	/// Table wrapper for MsgPetConst rows, with the same one-field shape as MsgDecorautoConstList.
	/// </summary>
	[ProtoContract]
	public class MsgPetConstList
	{
		[ProtoMember(1)] public List<MsgPetConst> Items { get; set; } = new List<MsgPetConst>();
	}

	/// <summary>
	/// Single set of pet-wide settings with no list wrapper in this file. Besides HeartPerGame it
	/// holds two matching triples of interval, per-interval and minimum values, one for play resets
	/// and one for bath resets.
	/// </summary>
	[ProtoContract]
	public class MsgPetGeneralConst
	{
		[ProtoMember(1)] public int HeartPerGame { get; set; }
		[ProtoMember(2)] public int PlayResetDiamondPriceInterval { get; set; }
		[ProtoMember(3)] public int PlayResetDiamondPricePerInterval { get; set; }
		[ProtoMember(4)] public int PlayResetDiamondPriceMin { get; set; }
		[ProtoMember(5)] public int BathResetDiamondPriceInterval { get; set; }
		[ProtoMember(6)] public int BathResetDiamondPricePerInterval { get; set; }
		[ProtoMember(7)] public int BathResetDiamondPriceMin { get; set; }
	}

	/// <summary>
	/// Table wrapper for MsgPetHouseConst rows.
	/// </summary>
	[ProtoContract]
	public class MsgPetHouseConstList
	{
		[ProtoMember(1)] public List<MsgPetHouseConst> Items { get; set; } = new List<MsgPetHouseConst>();
	}

	/// <summary>
	/// Table wrapper for MsgPetItemConst rows.
	/// </summary>
	[ProtoContract]
	public class MsgPetItemConstList
	{
		[ProtoMember(1)] public List<MsgPetItemConst> Items { get; set; } = new List<MsgPetItemConst>();
	}

	/// <summary>
	/// Table wrapper for MsgPetLevelConst rows; each row in turn carries its own nested skill list.
	/// </summary>
	[ProtoContract]
	public class MsgPetLevelConstList
	{
		[ProtoMember(1)] public List<MsgPetLevelConst> Items { get; set; } = new List<MsgPetLevelConst>();
	}

	/// <summary>
	/// Table wrapper for MsgPetWearConst rows.
	/// </summary>
	[ProtoContract]
	public class MsgPetWearConstList
	{
		[ProtoMember(1)] public List<MsgPetWearConst> Items { get; set; } = new List<MsgPetWearConst>();
	}

	/// <summary>
	/// Names a pet by type, index and garden. A zero in any field is left out and reads back as
	/// zero, so index 0 or garden 0 looks the same as unset.
	/// </summary>
	[ProtoContract]
	public class RequestPetSelect
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetIndex { get; set; }
		[ProtoMember(3)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestPetSelect instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetSelect Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetSelect>(stream); }
		/// <summary>
		/// Merge: fields present in the stream overwrite the instance passed in, and absent ones
		/// keep their current values. Every two-argument Deserialize in this file behaves this way.
		/// </summary>
		public static RequestPetSelect Deserialize(Stream stream, RequestPetSelect instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Two ints, a house id and a garden id; both zero gives an empty payload.
	/// </summary>
	[ProtoContract]
	public class RequestPetChangeHouse
	{
		[ProtoMember(1)] public int HouseId { get; set; }
		[ProtoMember(2)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestPetChangeHouse instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetChangeHouse Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetChangeHouse>(stream); }
		public static RequestPetChangeHouse Deserialize(Stream stream, RequestPetChangeHouse instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Identifies the pet three ways (type, id and index) plus a wear index. The contract carries
	/// all three without checking that they agree.
	/// </summary>
	[ProtoContract]
	public class RequestPetChangeWear
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public int WearIndex { get; set; }
		public static void Serialize(Stream stream, RequestPetChangeWear instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetChangeWear Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetChangeWear>(stream); }
		public static RequestPetChangeWear Deserialize(Stream stream, RequestPetChangeWear instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Just the pet triple of type, id and index; the same three fields open most of the pet
	/// requests below.
	/// </summary>
	[ProtoContract]
	public class RequestPetCollectExp
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		public static void Serialize(Stream stream, RequestPetCollectExp instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetCollectExp Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetCollectExp>(stream); }
		public static RequestPetCollectExp Deserialize(Stream stream, RequestPetCollectExp instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Adds a food id, a MoneyType and a garden id to the pet triple. ResponsePetFeed holds
	/// PetType, PetId, PetIndex, FoodId and BuyType at tags 2 to 6, one higher than here, because
	/// tag 1 there is Result.
	/// </summary>
	[ProtoContract]
	public class RequestPetFeed
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public int FoodId { get; set; }
		[ProtoMember(5)] public MoneyType BuyType { get; set; }
		[ProtoMember(6)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestPetFeed instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetFeed Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetFeed>(stream); }
		public static RequestPetFeed Deserialize(Stream stream, RequestPetFeed instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same five-field layout as RequestPetTakeBath, so a payload of one decodes as the other; only
	/// the message type chosen on receipt tells them apart.
	/// </summary>
	[ProtoContract]
	public class RequestPetPlay
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public int ItemId { get; set; }
		[ProtoMember(5)] public MoneyType BuyType { get; set; }
		public static void Serialize(Stream stream, RequestPetPlay instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetPlay Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetPlay>(stream); }
		public static RequestPetPlay Deserialize(Stream stream, RequestPetPlay instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Tag for tag identical to RequestPetPlay: the pet triple, an item id and a MoneyType.
	/// </summary>
	[ProtoContract]
	public class RequestPetTakeBath
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public int ItemId { get; set; }
		[ProtoMember(5)] public MoneyType BuyType { get; set; }
		public static void Serialize(Stream stream, RequestPetTakeBath instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetTakeBath Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetTakeBath>(stream); }
		public static RequestPetTakeBath Deserialize(Stream stream, RequestPetTakeBath instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same layout as RequestPetResetPlay: the pet triple plus a MoneyType at tag 4.
	/// </summary>
	[ProtoContract]
	public class RequestPetResetBath
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public MoneyType BuyType { get; set; }
		public static void Serialize(Stream stream, RequestPetResetBath instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetResetBath Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetResetBath>(stream); }
		public static RequestPetResetBath Deserialize(Stream stream, RequestPetResetBath instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Identical wire layout to RequestPetResetBath.
	/// </summary>
	[ProtoContract]
	public class RequestPetResetPlay
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public MoneyType BuyType { get; set; }
		public static void Serialize(Stream stream, RequestPetResetPlay instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetResetPlay Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetResetPlay>(stream); }
		public static RequestPetResetPlay Deserialize(Stream stream, RequestPetResetPlay instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same four-field shape as the reset requests, but the money field is named MoneyType; only
	/// tag 4 and its enum value reach the wire.
	/// </summary>
	[ProtoContract]
	public class RequestPetWakeUp
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestPetWakeUp instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetWakeUp Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetWakeUp>(stream); }
		public static RequestPetWakeUp Deserialize(Stream stream, RequestPetWakeUp instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// An id and two bools. False bools are left out, so a payload with only PetId set reads back
	/// with both flags false.
	/// </summary>
	[ProtoContract]
	public class RequestRescuePet
	{
		[ProtoMember(1)] public int PetId { get; set; }
		[ProtoMember(2)] public bool CheckActivated { get; set; }
		[ProtoMember(3)] public bool LetItGo { get; set; }
		public static void Serialize(Stream stream, RequestRescuePet instance) { Serializer.Serialize(stream, instance); }
		public static RequestRescuePet Deserialize(Stream stream) { return Serializer.Deserialize<RequestRescuePet>(stream); }
		public static RequestRescuePet Deserialize(Stream stream, RequestRescuePet instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Single int at tag 1; a PetId of zero writes an empty payload.
	/// </summary>
	[ProtoContract]
	public class RequestAddPetRescuer
	{
		[ProtoMember(1)] public int PetId { get; set; }
		public static void Serialize(Stream stream, RequestAddPetRescuer instance) { Serializer.Serialize(stream, instance); }
		public static RequestAddPetRescuer Deserialize(Stream stream) { return Serializer.Deserialize<RequestAddPetRescuer>(stream); }
		public static RequestAddPetRescuer Deserialize(Stream stream, RequestAddPetRescuer instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// An int feed type and an AccountType; the enum goes on the wire as its numeric value.
	/// </summary>
	[ProtoContract]
	public class RequestUpdateFeedAction
	{
		[ProtoMember(1)] public int FeedType { get; set; }
		[ProtoMember(2)] public AccountType SnsType { get; set; }
		public static void Serialize(Stream stream, RequestUpdateFeedAction instance) { Serializer.Serialize(stream, instance); }
		public static RequestUpdateFeedAction Deserialize(Stream stream) { return Serializer.Deserialize<RequestUpdateFeedAction>(stream); }
		public static RequestUpdateFeedAction Deserialize(Stream stream, RequestUpdateFeedAction instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Result-only response; a ResponseCode whose numeric value is zero is not written and reads
	/// back as zero.
	/// </summary>
	[ProtoContract]
	public class ResponseUpdateFeedAction
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		public static void Serialize(Stream stream, ResponseUpdateFeedAction instance) { Serializer.Serialize(stream, instance); }
		public static ResponseUpdateFeedAction Deserialize(Stream stream) { return Serializer.Deserialize<ResponseUpdateFeedAction>(stream); }
		public static ResponseUpdateFeedAction Deserialize(Stream stream, ResponseUpdateFeedAction instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Result-only response with the same layout as ResponseUpdateFeedAction.
	/// </summary>
	[ProtoContract]
	public class ResponseAddPetRescuer
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		public static void Serialize(Stream stream, ResponseAddPetRescuer instance) { Serializer.Serialize(stream, instance); }
		public static ResponseAddPetRescuer Deserialize(Stream stream) { return Serializer.Deserialize<ResponseAddPetRescuer>(stream); }
		public static ResponseAddPetRescuer Deserialize(Stream stream, ResponseAddPetRescuer instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// FriendList reads back empty rather than null when absent, while PetHouse is null when
	/// absent.
	/// </summary>
	[ProtoContract]
	public class ResponseRescuePet
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgFriend> FriendList { get; set; } = new List<MsgFriend>();
		[ProtoMember(3)] public MsgUserPetHouse PetHouse { get; set; }
		public static void Serialize(Stream stream, ResponseRescuePet instance) { Serializer.Serialize(stream, instance); }
		public static ResponseRescuePet Deserialize(Stream stream) { return Serializer.Deserialize<ResponseRescuePet>(stream); }
		public static ResponseRescuePet Deserialize(Stream stream, ResponseRescuePet instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// SpentMoney is long while BuyGoldToday and PetExpGain are int. TargetPet and ActivePet are
	/// separate nested MsgPet messages, each null when not sent, and BonusItems reads back empty
	/// when absent.
	/// </summary>
	[ProtoContract]
	public class ResponsePetFeed
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetType { get; set; }
		[ProtoMember(3)] public int PetId { get; set; }
		[ProtoMember(4)] public int PetIndex { get; set; }
		[ProtoMember(5)] public int FoodId { get; set; }
		[ProtoMember(6)] public MoneyType BuyType { get; set; }
		[ProtoMember(7)] public long SpentMoney { get; set; }
		[ProtoMember(8)] public int BuyGoldToday { get; set; }
		[ProtoMember(9)] public int PetExpGain { get; set; }
		[ProtoMember(10)] public MsgPet TargetPet { get; set; }
		[ProtoMember(11)] public MsgPet ActivePet { get; set; }
		[ProtoMember(12)] public List<MsgItem> BonusItems { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponsePetFeed instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetFeed Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetFeed>(stream); }
		public static ResponsePetFeed Deserialize(Stream stream, ResponsePetFeed instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Bonus reads back empty when absent; Indexer is a nested UserIndexerMsg and is null when
	/// absent.
	/// </summary>
	[ProtoContract]
	public class ResponsePetPlay
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetType { get; set; }
		[ProtoMember(3)] public int PetId { get; set; }
		[ProtoMember(4)] public int PetIndex { get; set; }
		[ProtoMember(5)] public int ItemId { get; set; }
		[ProtoMember(6)] public MoneyType BuyType { get; set; }
		[ProtoMember(7)] public long SpentMoney { get; set; }
		[ProtoMember(8)] public int PetExpGain { get; set; }
		[ProtoMember(9)] public MsgPet TargetPet { get; set; }
		[ProtoMember(10)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		[ProtoMember(11)] public UserIndexerMsg Indexer { get; set; }
		public static void Serialize(Stream stream, ResponsePetPlay instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetPlay Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetPlay>(stream); }
		public static ResponsePetPlay Deserialize(Stream stream, ResponsePetPlay instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Matches ResponsePetPlay up to tag 10, but EventGetChip takes tag 11 and Indexer moves to tag
	/// 12, so the two responses are not interchangeable on the wire.
	/// </summary>
	[ProtoContract]
	public class ResponsePetTakeBath
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetType { get; set; }
		[ProtoMember(3)] public int PetId { get; set; }
		[ProtoMember(4)] public int PetIndex { get; set; }
		[ProtoMember(5)] public int ItemId { get; set; }
		[ProtoMember(6)] public MoneyType BuyType { get; set; }
		/// <summary>
		/// Named differently from SpentMoney in the sibling responses; only tag 7 and the long type
		/// reach the wire.
		/// </summary>
		[ProtoMember(7)] public long SpendMoney { get; set; }
		[ProtoMember(8)] public int PetExpGain { get; set; }
		[ProtoMember(9)] public MsgPet TargetPet { get; set; }
		[ProtoMember(10)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		[ProtoMember(11)] public List<MsgItem> EventGetChip { get; set; } = new List<MsgItem>();
		[ProtoMember(12)] public UserIndexerMsg Indexer { get; set; }
		public static void Serialize(Stream stream, ResponsePetTakeBath instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetTakeBath Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetTakeBath>(stream); }
		public static ResponsePetTakeBath Deserialize(Stream stream, ResponsePetTakeBath instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same tag layout as ResponsePetResetPlay: Result, the pet triple, a MoneyType, a long
	/// SpentMoney and a nested MsgPet.
	/// </summary>
	[ProtoContract]
	public class ResponsePetResetBath
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetType { get; set; }
		[ProtoMember(3)] public int PetId { get; set; }
		[ProtoMember(4)] public int PetIndex { get; set; }
		[ProtoMember(5)] public MoneyType BuyType { get; set; }
		[ProtoMember(6)] public long SpentMoney { get; set; }
		[ProtoMember(7)] public MsgPet TargetPet { get; set; }
		public static void Serialize(Stream stream, ResponsePetResetBath instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetResetBath Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetResetBath>(stream); }
		public static ResponsePetResetBath Deserialize(Stream stream, ResponsePetResetBath instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Identical wire layout to ResponsePetResetBath.
	/// </summary>
	[ProtoContract]
	public class ResponsePetResetPlay
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetType { get; set; }
		[ProtoMember(3)] public int PetId { get; set; }
		[ProtoMember(4)] public int PetIndex { get; set; }
		[ProtoMember(5)] public MoneyType BuyType { get; set; }
		[ProtoMember(6)] public long SpentMoney { get; set; }
		[ProtoMember(7)] public MsgPet TargetPet { get; set; }
		public static void Serialize(Stream stream, ResponsePetResetPlay instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetResetPlay Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetResetPlay>(stream); }
		public static ResponsePetResetPlay Deserialize(Stream stream, ResponsePetResetPlay instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Unlike the other pet responses here, it carries no PetId. Tags 2 to 6 hold type, index,
	/// money type, a long Cost and a nested MsgPet that is null when absent.
	/// </summary>
	[ProtoContract]
	public class ResponsePetWakeUp
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetType { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public MoneyType MoneyType { get; set; }
		[ProtoMember(5)] public long Cost { get; set; }
		[ProtoMember(6)] public MsgPet Pet { get; set; }
		public static void Serialize(Stream stream, ResponsePetWakeUp instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetWakeUp Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetWakeUp>(stream); }
		public static ResponsePetWakeUp Deserialize(Stream stream, ResponsePetWakeUp instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// TargetPet and PetHouse are both nested and null when absent, so readers check each before
	/// use.
	/// </summary>
	[ProtoContract]
	public class ResponsePetChangeWear
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgPet TargetPet { get; set; }
		[ProtoMember(3)] public MsgUserPetHouse PetHouse { get; set; }
		public static void Serialize(Stream stream, ResponsePetChangeWear instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetChangeWear Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetChangeWear>(stream); }
		public static ResponsePetChangeWear Deserialize(Stream stream, ResponsePetChangeWear instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Adds a MoneyType and a long SpendMoney to the ResponsePetChangeWear fields, at different
	/// tags, so the two layouts differ after tag 2.
	/// </summary>
	[ProtoContract]
	public class ResponsePetBuyWear
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgPet TargetPet { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		[ProtoMember(4)] public long SpendMoney { get; set; }
		[ProtoMember(5)] public MsgUserPetHouse PetHouse { get; set; }
		public static void Serialize(Stream stream, ResponsePetBuyWear instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetBuyWear Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetBuyWear>(stream); }
		public static ResponsePetBuyWear Deserialize(Stream stream, ResponsePetBuyWear instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Four repeated string lists that read back empty rather than null when absent; PetSniffType
	/// is an int.
	/// </summary>
	[ProtoContract]
	public class ResponsePetSniff
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetSniffType { get; set; }
		[ProtoMember(3)] public List<string> FriendHasGold { get; set; } = new List<string>();
		[ProtoMember(4)] public List<string> FriendHasBug { get; set; } = new List<string>();
		[ProtoMember(5)] public List<string> FriendHasWorm { get; set; } = new List<string>();
		[ProtoMember(6)] public List<string> FriendHasHungryPet { get; set; } = new List<string>();
		public static void Serialize(Stream stream, ResponsePetSniff instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetSniff Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetSniff>(stream); }
		public static ResponsePetSniff Deserialize(Stream stream, ResponsePetSniff instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same tag numbers as ResponsePetSniff, but the lists hold nested MsgUserAvatar messages
	/// instead of strings, so payloads of the two are not interchangeable.
	/// </summary>
	[ProtoContract]
	public class ResponsePetSniffStranger
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetSniffType { get; set; }
		[ProtoMember(3)] public List<MsgUserAvatar> StrangerfriendHasGold { get; set; } = new List<MsgUserAvatar>();
		[ProtoMember(4)] public List<MsgUserAvatar> StrangerfriendHasBug { get; set; } = new List<MsgUserAvatar>();
		[ProtoMember(5)] public List<MsgUserAvatar> StrangerfriendHasWorm { get; set; } = new List<MsgUserAvatar>();
		[ProtoMember(6)] public List<MsgUserAvatar> StrangerfriendHasHungryPet { get; set; } = new List<MsgUserAvatar>();
		public static void Serialize(Stream stream, ResponsePetSniffStranger instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetSniffStranger Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetSniffStranger>(stream); }
		public static ResponsePetSniffStranger Deserialize(Stream stream, ResponsePetSniffStranger instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// The pet triple plus a wear id and a MoneyType.
	/// </summary>
	[ProtoContract]
	public class RequestPetBuyWear
	{
		[ProtoMember(1)] public int PetType { get; set; }
		[ProtoMember(2)] public int PetId { get; set; }
		[ProtoMember(3)] public int PetIndex { get; set; }
		[ProtoMember(4)] public int WearId { get; set; }
		[ProtoMember(5)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestPetBuyWear instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetBuyWear Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetBuyWear>(stream); }
		public static RequestPetBuyWear Deserialize(Stream stream, RequestPetBuyWear instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same two-int layout as RequestPetSniffStranger; the message type alone distinguishes them.
	/// </summary>
	[ProtoContract]
	public class RequestPetSniff
	{
		[ProtoMember(1)] public int PetSniffType { get; set; }
		[ProtoMember(2)] public int PetIndex { get; set; }
		public static void Serialize(Stream stream, RequestPetSniff instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetSniff Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetSniff>(stream); }
		public static RequestPetSniff Deserialize(Stream stream, RequestPetSniff instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Identical wire layout to RequestPetSniff.
	/// </summary>
	[ProtoContract]
	public class RequestPetSniffStranger
	{
		[ProtoMember(1)] public int PetSniffType { get; set; }
		[ProtoMember(2)] public int PetIndex { get; set; }
		public static void Serialize(Stream stream, RequestPetSniffStranger instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetSniffStranger Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetSniffStranger>(stream); }
		public static RequestPetSniffStranger Deserialize(Stream stream, RequestPetSniffStranger instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// A pet index and a skin id; both zero gives an empty payload.
	/// </summary>
	[ProtoContract]
	public class RequestPetChangeSkin
	{
		[ProtoMember(1)] public int PetIndex { get; set; }
		[ProtoMember(2)] public int SkinId { get; set; }
		public static void Serialize(Stream stream, RequestPetChangeSkin instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetChangeSkin Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetChangeSkin>(stream); }
		public static RequestPetChangeSkin Deserialize(Stream stream, RequestPetChangeSkin instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// PetIndex and a nested TargetPet that is null when absent.
	/// </summary>
	[ProtoContract]
	public class ResponsePetChangeSkin
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PetIndex { get; set; }
		[ProtoMember(3)] public MsgPet TargetPet { get; set; }
		public static void Serialize(Stream stream, ResponsePetChangeSkin instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetChangeSkin Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetChangeSkin>(stream); }
		public static ResponsePetChangeSkin Deserialize(Stream stream, ResponsePetChangeSkin instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// A DiaryAction enum at tag 1 and a repeated string of entry ids; an empty EntryIds list
	/// writes nothing.
	/// </summary>
	[ProtoContract]
	public class RequestDiaryUpdate
	{
		[ProtoMember(1)] public DiaryAction Action { get; set; }
		[ProtoMember(2)] public List<string> EntryIds { get; set; } = new List<string>();
		public static void Serialize(Stream stream, RequestDiaryUpdate instance) { Serializer.Serialize(stream, instance); }
		public static RequestDiaryUpdate Deserialize(Stream stream) { return Serializer.Deserialize<RequestDiaryUpdate>(stream); }
		public static RequestDiaryUpdate Deserialize(Stream stream, RequestDiaryUpdate instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// CollectedItems reads back empty when absent; Diary is a nested MsgUserDiary and is null when
	/// absent.
	/// </summary>
	[ProtoContract]
	public class ResponseDiaryUpdate
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public DiaryAction Action { get; set; }
		[ProtoMember(3)] public List<MsgItem> CollectedItems { get; set; } = new List<MsgItem>();
		[ProtoMember(4)] public MsgUserDiary Diary { get; set; }
		public static void Serialize(Stream stream, ResponseDiaryUpdate instance) { Serializer.Serialize(stream, instance); }
		public static ResponseDiaryUpdate Deserialize(Stream stream) { return Serializer.Deserialize<ResponseDiaryUpdate>(stream); }
		public static ResponseDiaryUpdate Deserialize(Stream stream, ResponseDiaryUpdate instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Names the automatic pet by id and index, plus a food id.
	/// </summary>
	[ProtoContract]
	public class RequestPetAutoFeed
	{
		[ProtoMember(1)] public int PetId { get; set; }
		[ProtoMember(2)] public int PetIndex { get; set; }
		[ProtoMember(3)] public int FoodId { get; set; }
		public static void Serialize(Stream stream, RequestPetAutoFeed instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetAutoFeed Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetAutoFeed>(stream); }
		public static RequestPetAutoFeed Deserialize(Stream stream, RequestPetAutoFeed instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// FoodId plus a nested MsgPetAuto that is null when absent.
	/// </summary>
	[ProtoContract]
	public class ResponsePetAutoFeed
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int FoodId { get; set; }
		[ProtoMember(3)] public MsgPetAuto PetAuto { get; set; }
		public static void Serialize(Stream stream, ResponsePetAutoFeed instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetAutoFeed Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetAutoFeed>(stream); }
		public static ResponsePetAutoFeed Deserialize(Stream stream, ResponsePetAutoFeed instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same id and index as RequestPetAutoFeed, with a garden id in place of the food id.
	/// </summary>
	[ProtoContract]
	public class RequestPetAutoChange
	{
		[ProtoMember(1)] public int PetId { get; set; }
		[ProtoMember(2)] public int PetIndex { get; set; }
		[ProtoMember(3)] public int GardenId { get; set; }
		public static void Serialize(Stream stream, RequestPetAutoChange instance) { Serializer.Serialize(stream, instance); }
		public static RequestPetAutoChange Deserialize(Stream stream) { return Serializer.Deserialize<RequestPetAutoChange>(stream); }
		public static RequestPetAutoChange Deserialize(Stream stream, RequestPetAutoChange instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// CurPetauto is a single MsgPetAuto and Petautos a MsgPetAutoList wrapper. Both are null when
	/// absent, so reading Petautos.Pets needs a null check on Petautos first.
	/// </summary>
	[ProtoContract]
	public class ResponsePetAutoChange
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgPetAuto CurPetauto { get; set; }
		[ProtoMember(3)] public MsgPetAutoList Petautos { get; set; }
		public static void Serialize(Stream stream, ResponsePetAutoChange instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePetAutoChange Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePetAutoChange>(stream); }
		public static ResponsePetAutoChange Deserialize(Stream stream, ResponsePetAutoChange instance) { return Serializer.Merge(stream, instance); }
	}
}
