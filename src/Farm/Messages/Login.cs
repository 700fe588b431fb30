/*
 * Defines the protobuf-net contracts for the login, sync, constants, exit, account-restore,
 * tutorial, gift-code and broadcast messages, plus the small records they nest. Each ProtoMember
 * number is the wire field number, so peers match fields by number and not by name, and
 * renumbering a member breaks every peer built against the old numbers. Top-level request and
 * response classes add three static helpers that pass straight to Serializer. Most collection
 * properties start as empty lists, so after deserialization they are non-null even when the field
 * is missing. Nested message properties stay null when their field is absent.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// A single name and int value. protobuf-net leaves out a null Name and a zero Value when
	/// writing, so a defined constant of 0 and a missing one read back the same.
	/// </summary>
	[ProtoContract]
	public class MsgConstantDefine
	{
		[ProtoMember(1)] public string Name { get; set; }
		[ProtoMember(2)] public int Value { get; set; }
	}

	/// <summary>
	/// Key in field 1 and value in field 2 is the protobuf standard layout for one map entry, so a
	/// repeated field of this class carries the same bytes as an int-to-int map field.
	/// </summary>
	[ProtoContract]
	public class MsgIntMapEntry
	{
		[ProtoMember(1)] public int Key { get; set; }
		[ProtoMember(2)] public int Value { get; set; }
	}

	/// <summary>
	/// Same entry layout as MsgIntMapEntry, but the value is a long, so values beyond the int range
	/// survive here while the key is still an int.
	/// </summary>
	[ProtoContract]
	public class MsgLongMapEntry
	{
		[ProtoMember(1)] public int Key { get; set; }
		[ProtoMember(2)] public long Value { get; set; }
	}

	/// <summary>
	/// One key with a repeated int list. Standard protobuf readers accept repeated ints both packed
	/// and unpacked, so peers may write either form.
	/// </summary>
	[ProtoContract]
	public class MsgMapEntryList
	{
		[ProtoMember(1)] public int Key { get; set; }
		/// <summary>
		/// Initialized here so a key with no values reads back as an empty list rather than null.
		/// </summary>
		[ProtoMember(2)] public List<int> Values { get; set; } = new List<int>();
	}

	/// <summary>
	/// Upgrade requirements with two separate cost lists. Fields 2 and 3 have the same element
	/// type, so the field number alone decides which list an item lands in.
	/// </summary>
	[ProtoContract]
	public class MsgUpgradeInfo
	{
		[ProtoMember(1)] public int RequireLevel { get; set; }
		[ProtoMember(2)] public List<MsgItem> CostSuccess { get; set; } = new List<MsgItem>();
		[ProtoMember(3)] public List<MsgItem> CostFail { get; set; } = new List<MsgItem>();
		/// <summary>
		/// Stored as an int exactly as sent; this class does no scaling or range check.
		/// </summary>
		[ProtoMember(4)] public int SuccessBasispoint { get; set; }
		[ProtoMember(5)] public int SuccessBasispointIncreasePerClover { get; set; }
		[ProtoMember(6)] public int MaxCloverAllow { get; set; }
	}

	/// <summary>
	/// Per-level data. ExpNextLevel is a long, matching the long Exp and ExpNextLevel in
	/// UserIndexerMsg.
	/// </summary>
	[ProtoContract]
	public class MsgLevelConst
	{
		[ProtoMember(1)] public int Level { get; set; }
		[ProtoMember(2)] public long ExpNextLevel { get; set; }
		[ProtoMember(3)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		[ProtoMember(4)] public List<MsgItem> Unlock { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public List<MsgItem> RewardFeed { get; set; } = new List<MsgItem>();
		[ProtoMember(6)] public List<MsgPlantConstFixValue> PlantLevel { get; set; } = new List<MsgPlantConstFixValue>();
	}

	/// <summary>
	/// Wrapping the list in its own message lets ResponseGetConst tell "not sent" (property null)
	/// from "sent but empty" (non-null wrapper with an empty Items). An empty wrapper is still
	/// written as a key and a zero length.
	/// </summary>
	[ProtoContract]
	public class MsgLevelConstList
	{
		[ProtoMember(1)] public List<MsgLevelConst> Items { get; set; } = new List<MsgLevelConst>();
	}

	[ProtoContract]
	public class MsgTrophyConstList
	{
		[ProtoMember(1)] public List<MsgTrophyConst> Trophy { get; set; } = new List<MsgTrophyConst>();
	}

	/// <summary>
	/// Float members go on the wire as fixed 32-bit values, so each one costs four bytes plus a
	/// one-byte key. A value of 0 is left out and reads back as 0.
	/// </summary>
	[ProtoContract]
	public class MsgQuestConfigConst
	{
		[ProtoMember(1)] public float DailyQuestQuickUnlockDiamondPerMinute { get; set; }
		[ProtoMember(2)] public float NormalOrderPassWaitingDiamondPerMinute { get; set; }
		[ProtoMember(3)] public float NormalOrderPassWaitingDiamondMin { get; set; }
	}

	[ProtoContract]
	public class MsgLuckyRouletteConst
	{
		[ProtoMember(1)] public int ChipType { get; set; }
		[ProtoMember(2)] public List<MsgItem> Gifts { get; set; } = new List<MsgItem>();
		/// <summary>
		/// A single nested message rather than a list, so it is null when the sender leaves it out.
		/// </summary>
		[ProtoMember(3)] public MsgItem SpecialGift { get; set; }
	}

	[ProtoContract]
	public class MsgLuckyRouletteConstList
	{
		[ProtoMember(1)] public List<MsgLuckyRouletteConst> LuckyRouletteConst { get; set; } = new List<MsgLuckyRouletteConst>();
	}

	[ProtoContract]
	public class MsgLuckyRouletteFreeChipConst
	{
		[ProtoMember(1)] public MsgItem Chip { get; set; }
	}

	[ProtoContract]
	public class MsgLuckyRouletteFreeChipConstList
	{
		[ProtoMember(1)] public List<MsgLuckyRouletteFreeChipConst> LuckyRouletteFreeChipConst { get; set; } = new List<MsgLuckyRouletteFreeChipConst>();
	}

	/// <summary>
	/// Has no members, so every instance serializes to zero bytes. The class does not derive from
	/// protobuf-net's Extensible, so any fields a newer peer adds are skipped and lost on
	/// re-serialization.
	/// </summary>
	[ProtoContract]
	public class MsgLuckyRouletteShopConst
	{
	}

	/// <summary>
	/// The element count still survives even though each element is empty. Each one is written as
	/// the key 0x0A followed by length 0, so three entries take six bytes and read back as three
	/// instances.
	/// </summary>
	[ProtoContract]
	public class MsgLuckyRouletteShopConstList
	{
		[ProtoMember(1)] public List<MsgLuckyRouletteShopConst> LuckyRouletteShopConst { get; set; } = new List<MsgLuckyRouletteShopConst>();
	}

	/// <summary>
	/// Score in field 1 and gifts in field 2. Entries pair a score with the item list for it, and
	/// this class does no ordering or lookup.
	/// </summary>
	[ProtoContract]
	public class MsgLuckyRouletteBonusConst
	{
		[ProtoMember(1)] public int Score { get; set; }
		[ProtoMember(2)] public List<MsgItem> Gifts { get; set; } = new List<MsgItem>();
	}

	[ProtoContract]
	public class MsgLuckyRouletteBonusList
	{
		[ProtoMember(1)] public List<MsgLuckyRouletteBonusConst> LuckyRouletteBonusConst { get; set; } = new List<MsgLuckyRouletteBonusConst>();
	}

	/// <summary>
	/// One diary record. The enum members go on the wire as varints of their underlying values, and
	/// the three bools are written only when true. Leaving all of them false therefore costs no
	/// bytes.
	/// </summary>
	[ProtoContract]
	public class MsgUserDiaryEntry
	{
		[ProtoMember(1)] public string Id { get; set; }
		[ProtoMember(2)] public FriendAction Action { get; set; }
		[ProtoMember(3)] public FriendActionResult ActionResult { get; set; }
		[ProtoMember(4)] public string FriendId { get; set; }
		[ProtoMember(5)] public AccountType FriendSnsType { get; set; }
		[ProtoMember(6)] public string FriendSnsId { get; set; }
		[ProtoMember(7)] public string FriendFBSnsId { get; set; }
		[ProtoMember(8)] public string FriendDisplayName { get; set; }
		[ProtoMember(9)] public string FriendAvatar { get; set; }
		/// <summary>
		/// Both amounts are longs, while GardenId and the flags are small fields; the wire size
		/// grows with the value, not the declared type.
		/// </summary>
		[ProtoMember(10)] public long FriendStealAmount { get; set; }
		[ProtoMember(11)] public long FriendLostAmount { get; set; }
		[ProtoMember(12)] public int GardenId { get; set; }
		[ProtoMember(13)] public bool Read { get; set; }
		[ProtoMember(14)] public bool Feed { get; set; }
		[ProtoMember(15)] public bool Count { get; set; }
	}

	/// <summary>
	/// Entries arrive in the order they were written, because repeated fields keep their order on
	/// the wire.
	/// </summary>
	[ProtoContract]
	public class MsgUserDiary
	{
		[ProtoMember(1)] public List<MsgUserDiaryEntry> Entries { get; set; } = new List<MsgUserDiaryEntry>();
		[ProtoMember(2)] public long CollectedGold { get; set; }
		[ProtoMember(3)] public int CollectLadyBug { get; set; }
	}

	/// <summary>
	/// The player summary sent on login and on sync. Fields 16 to 25 need two-byte keys, because
	/// protobuf packs the field number and wire type into one varint. For example, field 16 gives
	/// (16 &lt;&lt; 3) | 0 = 128, which is over 127.
	/// </summary>
	[ProtoContract]
	public class UserIndexerMsg
	{
		[ProtoMember(1)] public int Level { get; set; }
		[ProtoMember(2)] public long Exp { get; set; }
		[ProtoMember(3)] public long ExpNextLevel { get; set; }
		[ProtoMember(4)] public long Gold { get; set; }
		/// <summary>
		/// Diamond and Clover are ints while Gold and Exp are longs. Widening any of them would
		/// change the C# type, so both peers would need to agree.
		/// </summary>
		[ProtoMember(5)] public int Diamond { get; set; }
		[ProtoMember(6)] public int Clover { get; set; }
		[ProtoMember(7)] public int LevelBonusReceived { get; set; }
		[ProtoMember(8)] public string SnsIdFacebook { get; set; }
		[ProtoMember(9)] public string SnsIdZalo { get; set; }
		[ProtoMember(10)] public string SnsIdZingme { get; set; }
		[ProtoMember(11)] public string SnsDisplayName { get; set; }
		[ProtoMember(12)] public string SnsAvatar { get; set; }
		[ProtoMember(13)] public string SnsFacebookDisplayName { get; set; }
		[ProtoMember(14)] public string SnsFacebookAvatar { get; set; }
		[ProtoMember(15)] public int PlayTime { get; set; }
		[ProtoMember(16)] public int TransNumber { get; set; }
		[ProtoMember(17)] public int CurrentGardenId { get; set; }
		[ProtoMember(18)] public int CurrentGardenUnlocked { get; set; }
		[ProtoMember(19)] public int Background { get; set; }
		/// <summary>
		/// Initialized so a player with no entries reads back as an empty list, not null.
		/// </summary>
		[ProtoMember(20)] public List<int> BackgroundUsing { get; set; } = new List<int>();
		[ProtoMember(21)] public int TutorialStep { get; set; }
		[ProtoMember(22)] public int TimeBanTo { get; set; }
		[ProtoMember(23)] public string BanReason { get; set; }
		[ProtoMember(24)] public long MSecLastLogin { get; set; }
		[ProtoMember(25)] public bool HasBonusBg { get; set; }
	}

	/// <summary>
	/// A message with only false flags serializes to zero bytes. Once it is set on LoginResponse it
	/// is still written as a zero-length field, so the receiver gets a non-null object.
	/// </summary>
	[ProtoContract]
	public class MsgClientControlFlags
	{
		[ProtoMember(1)] public bool CLIENTFEATURECOLECTGOLDMULTISLOTS { get; set; }
	}

	/// <summary>
	/// Login credentials and device details sent by the client. Unset strings are null and are left
	/// off the wire entirely.
	/// </summary>
	[ProtoContract]
	public class LoginRequest
	{
		[ProtoMember(1)] public string Userid { get; set; }
		[ProtoMember(2)] public string Pass { get; set; }
		[ProtoMember(3)] public string Snsuserid { get; set; }
		[ProtoMember(4)] public string ZaloVerifierCode { get; set; }
		[ProtoMember(5)] public string FacebookToken { get; set; }
		[ProtoMember(6)] public AccountType AccountType { get; set; }
		[ProtoMember(7)] public string DeviceUniqueIdentifier { get; set; }
		[ProtoMember(8)] public string DeviceName { get; set; }
		[ProtoMember(9)] public string OsPlatform { get; set; }
		[ProtoMember(10)] public string OsVersion { get; set; }
		[ProtoMember(11)] public string ClientVersion { get; set; }
		[ProtoMember(12)] public string ConnectionType { get; set; }
		[ProtoMember(13)] public long ZingmeTokenExpire { get; set; }
		[ProtoMember(14)] public string ZingmeAccessToken { get; set; }
		[ProtoMember(15)] public string DownloadSource { get; set; }
		[ProtoMember(16)] public string ThirdpartyAppsFlyerSource { get; set; }
		[ProtoMember(17)] public string ThirdpartySource { get; set; }
		[ProtoMember(18)] public string DirectAndroidId { get; set; }
		[ProtoMember(19)] public string DirectImei { get; set; }
		[ProtoMember(20)] public string BuildTime { get; set; }
		[ProtoMember(21)] public int ClientMainVersion { get; set; }
		[ProtoMember(22)] public int ClientSubVersion { get; set; }
		/// <summary>
		/// Writes the message with no length prefix, so the bytes carry no end marker of their own.
		/// Whoever reads them must know where the message stops.
		/// </summary>
		public static void Serialize(Stream stream, LoginRequest instance) { Serializer.Serialize(stream, instance); }
		/// <summary>
		/// Reads fields until the stream ends, so several messages sharing one stream must each be
		/// given a bounded slice. Otherwise the first call absorbs the rest.
		/// </summary>
		public static LoginRequest Deserialize(Stream stream) { return Serializer.Deserialize<LoginRequest>(stream); }
		/// <summary>
		/// Merges the stream into an existing instance. Scalar fields present in the stream
		/// overwrite current values, absent ones keep them, and repeated fields are appended.
		/// Merging the same bytes twice therefore duplicates list entries.
		/// </summary>
		public static LoginRequest Deserialize(Stream stream, LoginRequest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Server reply to LoginRequest. Nested messages such as UserIndexer or DailyAllBonusInfo are
	/// null whenever the server leaves them out, so readers must check before use.
	/// </summary>
	[ProtoContract]
	public class LoginResponse
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public string UserId { get; set; }
		[ProtoMember(3)] public string LoginPass { get; set; }
		[ProtoMember(4)] public AccountType AccountType { get; set; }
		[ProtoMember(5)] public long Servertime { get; set; }
		[ProtoMember(6)] public UserIndexerMsg UserIndexer { get; set; }
		[ProtoMember(7)] public bool DmsOn { get; set; }
		[ProtoMember(8)] public bool DmsGoogleOn { get; set; }
		[ProtoMember(9)] public bool DmsZaloOn { get; set; }
		[ProtoMember(10)] public bool FacebookInvite { get; set; }
		[ProtoMember(11)] public bool HasCheat { get; set; }
		[ProtoMember(12)] public int ClientVersion { get; set; }
		[ProtoMember(13)] public int ClientSubVersion { get; set; }
		[ProtoMember(14)] public int ClientDataVersion { get; set; }
		[ProtoMember(15)] public string CdnLink { get; set; }
		[ProtoMember(16)] public int VisitStrangerfriend { get; set; }
		[ProtoMember(17)] public bool DailyAllBonusOn { get; set; }
		[ProtoMember(18)] public MsgDailyAllBonusInfo DailyAllBonusInfo { get; set; }
		[ProtoMember(19)] public MsgPetAuto CurPetauto { get; set; }
		[ProtoMember(20)] public MsgPetAutoList Petautos { get; set; }
		[ProtoMember(21)] public bool NewRegister { get; set; }
		/// <summary>
		/// Zero is left off the wire, so "no value" and 0 read back the same.
		/// </summary>
		[ProtoMember(22)] public int DelaySec { get; set; }
		[ProtoMember(23)] public string SuggestServerHost { get; set; }
		[ProtoMember(24)] public int SuggestServerPort { get; set; }
		[ProtoMember(25)] public long MaintainTo { get; set; }
		/// <summary>
		/// Field 26 with the length-delimited wire type gives the key (26 &lt;&lt; 3) | 2 = 210,
		/// written as the two varint bytes 0xD2 0x01.
		/// </summary>
		[ProtoMember(26)] public MsgClientControlFlags ControlFlags { get; set; }
		public static void Serialize(Stream stream, LoginResponse instance) { Serializer.Serialize(stream, instance); }
		public static LoginResponse Deserialize(Stream stream) { return Serializer.Deserialize<LoginResponse>(stream); }
		public static LoginResponse Deserialize(Stream stream, LoginResponse instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Names one action and a list of data types. An empty Types list writes nothing, so the
	/// message may then consist only of the Action field, or of no bytes when Action is its zero
	/// value.
	/// </summary>
	[ProtoContract]
	public class RequestSyncData
	{
		[ProtoMember(1)] public SyncDataAction Action { get; set; }
		[ProtoMember(2)] public List<DataType> Types { get; set; } = new List<DataType>();
		public static void Serialize(Stream stream, RequestSyncData instance) { Serializer.Serialize(stream, instance); }
		public static RequestSyncData Deserialize(Stream stream) { return Serializer.Deserialize<RequestSyncData>(stream); }
		public static RequestSyncData Deserialize(Stream stream, RequestSyncData instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Each nested section is a separate optional field, so a reply can fill any subset of them.
	/// Absent sections read back as null while Types and Backgrounds read back as empty lists.
	/// </summary>
	[ProtoContract]
	public class ResponseSyncData
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<DataType> Types { get; set; } = new List<DataType>();
		[ProtoMember(3)] public UserIndexerMsg Indexer { get; set; }
		[ProtoMember(4)] public MsgUserGarden Garden { get; set; }
		[ProtoMember(5)] public MsgUserStorage Storage { get; set; }
		[ProtoMember(6)] public MsgUserGiftBox GiftBox { get; set; }
		[ProtoMember(7)] public MsgUserDiary Diary { get; set; }
		[ProtoMember(8)] public MsgUserPetHouse PetHouse { get; set; }
		[ProtoMember(9)] public MsgUserQuest Quest { get; set; }
		[ProtoMember(10)] public MsgDailyAllBonusInfo DailyAllBonusInfo { get; set; }
		[ProtoMember(11)] public MsgUserPromotionShop Promotion { get; set; }
		/// <summary>
		/// Reuses the int-to-long entry layout, so this repeated field carries the same bytes as an
		/// int-to-long map.
		/// </summary>
		[ProtoMember(12)] public List<MsgLongMapEntry> Backgrounds { get; set; } = new List<MsgLongMapEntry>();
		[ProtoMember(13)] public MsgUserPlantNursery PlantNursery { get; set; }
		public static void Serialize(Stream stream, ResponseSyncData instance) { Serializer.Serialize(stream, instance); }
		public static ResponseSyncData Deserialize(Stream stream) { return Serializer.Deserialize<ResponseSyncData>(stream); }
		public static ResponseSyncData Deserialize(Stream stream, ResponseSyncData instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Types selects which sections to ask for. FromId and ToId are plain ints, and both are left
	/// off the wire at 0.
	/// </summary>
	[ProtoContract]
	public class RequestGetConst
	{
		[ProtoMember(1)] public List<ConstantType> Types { get; set; } = new List<ConstantType>();
		[ProtoMember(2)] public int FromId { get; set; }
		[ProtoMember(3)] public int ToId { get; set; }
		public static void Serialize(Stream stream, RequestGetConst instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetConst Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetConst>(stream); }
		public static RequestGetConst Deserialize(Stream stream, RequestGetConst instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries every constants table as its own optional field, so a reply can hold any subset.
	/// Several fields share a type, for example 12 to 14 all being MsgStorageConstList, so only the
	/// field number tells them apart. Fields 16 to 51 each take two key bytes.
	/// </summary>
	[ProtoContract]
	public class ResponseGetConst
	{
		[ProtoMember(1)] public MsgPotConstList Pot { get; set; }
		[ProtoMember(2)] public MsgPotComboConstList PotCombo { get; set; }
		[ProtoMember(3)] public MsgPotComboRequirementList PotComboRequirement { get; set; }
		[ProtoMember(4)] public MsgPlantConstList Plant { get; set; }
		[ProtoMember(5)] public MsgPlantGrowConst PlantGrowConst { get; set; }
		[ProtoMember(6)] public MsgShopConstList Shop { get; set; }
		[ProtoMember(7)] public MsgGardenSlotConstList GardenSlot { get; set; }
		[ProtoMember(8)] public MsgGardenUnlockConstList GardenUnlock { get; set; }
		[ProtoMember(9)] public MsgGardenBoostConstList GardenBoostConstList { get; set; }
		[ProtoMember(10)] public MsgQuestConfigConst QuestConfig { get; set; }
		[ProtoMember(11)] public MsgQuestOrderVipConstant OrderVipConst { get; set; }
		[ProtoMember(12)] public MsgStorageConstList Storage { get; set; }
		[ProtoMember(13)] public MsgStorageConstList StorageWarehouse { get; set; }
		[ProtoMember(14)] public MsgStorageConstList StorageBarn { get; set; }
		[ProtoMember(15)] public MsgLevelConstList Levels { get; set; }
		[ProtoMember(16)] public MsgTrophyConstList TrophyGold { get; set; }
		[ProtoMember(17)] public MsgTrophyConstList TrophyLevel { get; set; }
		[ProtoMember(18)] public MsgDecorautoConstList Decoautos { get; set; }
		[ProtoMember(19)] public MsgExchangeConstList ExchangeConstList { get; set; }
		[ProtoMember(20)] public MsgPetGeneralConst PetGeneral { get; set; }
		[ProtoMember(21)] public MsgPetHouseConstList PetHouse { get; set; }
		[ProtoMember(22)] public MsgPetConstList Pet { get; set; }
		[ProtoMember(23)] public MsgPetWearConstList PetWear { get; set; }
		[ProtoMember(24)] public MsgPetItemConstList PetItem { get; set; }
		[ProtoMember(25)] public MsgPetLevelConstList PetLevel { get; set; }
		/// <summary>
		/// A plain int among the wrapper messages, so it cannot tell "not sent" from 0, unlike the
		/// wrapped lists.
		/// </summary>
		[ProtoMember(26)] public int PetLevelTotal { get; set; }
		[ProtoMember(27)] public MsgPetConstList PetCat { get; set; }
		[ProtoMember(28)] public MsgPetWearConstList PetCatWear { get; set; }
		[ProtoMember(29)] public MsgPetItemConstList PetCatItem { get; set; }
		[ProtoMember(30)] public MsgPetLevelConstList PetCatLevel { get; set; }
		[ProtoMember(31)] public MsgPetConstList PetPenguin { get; set; }
		[ProtoMember(32)] public MsgPetWearConstList PetPenguinWear { get; set; }
		[ProtoMember(33)] public MsgPetItemConstList PetPenguinItem { get; set; }
		[ProtoMember(34)] public MsgPetLevelConstList PetPenguinLevel { get; set; }
		[ProtoMember(35)] public MsgBirdsConstList PetBird { get; set; }
		[ProtoMember(36)] public MsgBirdGiftConstList PetBirdGift { get; set; }
		[ProtoMember(37)] public MsgBirdDefineList PetBirdDefine { get; set; }
		[ProtoMember(38)] public MsgMysteryChestConstList MysteryChestConstList { get; set; }
		[ProtoMember(39)] public MsgMysteryChestMissionConstList MysteryChestMissionConstList { get; set; }
		[ProtoMember(40)] public MsgLuckyRouletteConstList LuckyRouletteConstList { get; set; }
		[ProtoMember(41)] public MsgLuckyRouletteFreeChipConstList LuckyRouletteFreeChipConstList { get; set; }
		[ProtoMember(42)] public MsgLuckyRouletteShopConstList LuckyRouletteShopConstList { get; set; }
		[ProtoMember(43)] public MsgLuckyRouletteBonusList LuckyRouletteBonusList { get; set; }
		/// <summary>
		/// These four ints follow the same zero-means-absent rule as PetLevelTotal.
		/// </summary>
		[ProtoMember(44)] public int YellowMaxSpin { get; set; }
		[ProtoMember(45)] public int PurpleMaxSpin { get; set; }
		[ProtoMember(46)] public int YellowChipScore { get; set; }
		[ProtoMember(47)] public int PurpleChipScore { get; set; }
		[ProtoMember(48)] public MsgMixPlantSlotConstList MixPlantSlot { get; set; }
		[ProtoMember(49)] public MsgMixPlantSlotLevelConstList MixPlantSlotLevel { get; set; }
		[ProtoMember(50)] public MsgMixPlantConstList MixPlant { get; set; }
		[ProtoMember(51)] public MsgMixPlantGeneralConst MixPlantGeneral { get; set; }
		public static void Serialize(Stream stream, ResponseGetConst instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetConst Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetConst>(stream); }
		public static ResponseGetConst Deserialize(Stream stream, ResponseGetConst instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Both members are varints, and a zero Result with a zero Reason serializes to an empty
	/// message.
	/// </summary>
	[ProtoContract]
	public class ResponseExitGame
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public ExitGameReason Reason { get; set; }
		public static void Serialize(Stream stream, ResponseExitGame instance) { Serializer.Serialize(stream, instance); }
		public static ResponseExitGame Deserialize(Stream stream) { return Serializer.Deserialize<ResponseExitGame>(stream); }
		public static ResponseExitGame Deserialize(Stream stream, ResponseExitGame instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Account type plus action, both enums written as varints.
	/// </summary>
	[ProtoContract]
	public class RequestLoadPreviousAccount
	{
		[ProtoMember(1)] public AccountType SnsType { get; set; }
		[ProtoMember(2)] public ActionType Action { get; set; }
		public static void Serialize(Stream stream, RequestLoadPreviousAccount instance) { Serializer.Serialize(stream, instance); }
		public static RequestLoadPreviousAccount Deserialize(Stream stream) { return Serializer.Deserialize<RequestLoadPreviousAccount>(stream); }
		public static RequestLoadPreviousAccount Deserialize(Stream stream, RequestLoadPreviousAccount instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same first four fields and types as LoginResponse, so the first four fields of a
	/// LoginResponse read into this class byte-compatibly, and the later fields are skipped.
	/// </summary>
	[ProtoContract]
	public class ResponseLoadPreviousAccount
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public string UserId { get; set; }
		[ProtoMember(3)] public string LoginPass { get; set; }
		[ProtoMember(4)] public AccountType AccountType { get; set; }
		public static void Serialize(Stream stream, ResponseLoadPreviousAccount instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLoadPreviousAccount Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLoadPreviousAccount>(stream); }
		public static ResponseLoadPreviousAccount Deserialize(Stream stream, ResponseLoadPreviousAccount instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// A single int field, so the whole message is at most a one-byte key plus a varint of up to
	/// five bytes for non-negative values. PlayTime 0 gives an empty message.
	/// </summary>
	[ProtoContract]
	public class RequestSetInfo
	{
		[ProtoMember(1)] public int PlayTime { get; set; }
		public static void Serialize(Stream stream, RequestSetInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestSetInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestSetInfo>(stream); }
		public static RequestSetInfo Deserialize(Stream stream, RequestSetInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Step is field 2 here but field 1 in RequestSaveTutorialStep, so the two classes cannot read
	/// each other's bytes.
	/// </summary>
	[ProtoContract]
	public class ResponseSaveTutorialStep
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int Step { get; set; }
		public static void Serialize(Stream stream, ResponseSaveTutorialStep instance) { Serializer.Serialize(stream, instance); }
		public static ResponseSaveTutorialStep Deserialize(Stream stream) { return Serializer.Deserialize<ResponseSaveTutorialStep>(stream); }
		public static ResponseSaveTutorialStep Deserialize(Stream stream, ResponseSaveTutorialStep instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Items starts as an empty list, so a result with no items is empty rather than null.
	/// </summary>
	[ProtoContract]
	public class ResponseRedeemGiftCode
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgItem> Items { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseRedeemGiftCode instance) { Serializer.Serialize(stream, instance); }
		public static ResponseRedeemGiftCode Deserialize(Stream stream) { return Serializer.Deserialize<ResponseRedeemGiftCode>(stream); }
		public static ResponseRedeemGiftCode Deserialize(Stream stream, ResponseRedeemGiftCode instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Times are longs written as varints. Nothing here orders or checks TimeStart against TimeEnd.
	/// </summary>
	[ProtoContract]
	public class MsgBroadcastMessage
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public string Content { get; set; }
		[ProtoMember(3)] public long TimeStart { get; set; }
		[ProtoMember(4)] public long TimeEnd { get; set; }
	}

	/// <summary>
	/// Messages keep wire order, and an empty list writes no bytes at all.
	/// </summary>
	[ProtoContract]
	public class ResponseBroadcastMessage
	{
		[ProtoMember(1)] public List<MsgBroadcastMessage> Messages { get; set; } = new List<MsgBroadcastMessage>();
		public static void Serialize(Stream stream, ResponseBroadcastMessage instance) { Serializer.Serialize(stream, instance); }
		public static ResponseBroadcastMessage Deserialize(Stream stream) { return Serializer.Deserialize<ResponseBroadcastMessage>(stream); }
		public static ResponseBroadcastMessage Deserialize(Stream stream, ResponseBroadcastMessage instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// A single int. Step 0 is left off the wire and the message becomes zero bytes, which the
	/// server still reads as step 0.
	/// </summary>
	[ProtoContract]
	public class RequestSaveTutorialStep
	{
		[ProtoMember(1)] public int Step { get; set; }
		public static void Serialize(Stream stream, RequestSaveTutorialStep instance) { Serializer.Serialize(stream, instance); }
		public static RequestSaveTutorialStep Deserialize(Stream stream) { return Serializer.Deserialize<RequestSaveTutorialStep>(stream); }
		public static RequestSaveTutorialStep Deserialize(Stream stream, RequestSaveTutorialStep instance) { return Serializer.Merge(stream, instance); }
	}
}
