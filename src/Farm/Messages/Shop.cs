/*
 * protobuf-net contracts for the shop, item exchange, storage and cheat messages passed to and
 * from the server. The Msg classes are data shapes nested inside other messages. MsgItem is the
 * category, type and amount triple reused by shop listings, exchanges, storage costs and purchase
 * results, while MsgItemSet stores items grouped under their category. Each Request and Response
 * class adds static Serialize, Deserialize and merging Deserialize wrappers over Serializer, so
 * callers read or write a whole message from a Stream. The ProtoMember numbers, not the property
 * names or their order, decide the wire layout.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// one item stack: Category and Type together pick the item, and Amount is a 64-bit count, so
	/// amounts beyond int range survive the round trip.
	/// </summary>
	[ProtoContract]
	public class MsgItem
	{
		/// <summary>
		/// tag numbers are what is written on the wire; changing one here or anywhere in this file
		/// breaks reading messages written with the old number, while renaming a property does not.
		/// </summary>
		[ProtoMember(1)] public int Category { get; set; }
		[ProtoMember(2)] public int Type { get; set; }
		[ProtoMember(3)] public long Amount { get; set; }
	}

	/// <summary>
	/// items grouped per category, so a category is written once for all its types; a
	/// MsgItemSetValue carries only Type and Amount and takes its category from the enclosing
	/// MsgItemSetCategory.
	/// </summary>
	[ProtoContract]
	public class MsgItemSet
	{
		/// <summary>
		/// the initializer leaves the list empty rather than null on a new instance, and on a
		/// message read with no category entries.
		/// </summary>
		[ProtoMember(1)] public List<MsgItemSetCategory> Categories { get; set; } = new List<MsgItemSetCategory>();
	}

	[ProtoContract]
	public class MsgItemSetCategory
	{
		[ProtoMember(1)] public int Category { get; set; }
		[ProtoMember(2)] public List<MsgItemSetValue> Items { get; set; } = new List<MsgItemSetValue>();
	}

	[ProtoContract]
	public class MsgItemSetValue
	{
		[ProtoMember(1)] public int Type { get; set; }
		[ProtoMember(2)] public long Amount { get; set; }
	}

	/// <summary>
	/// ItemsSource and ItemsDest are separate MsgItem lists under one Id, and either may be empty.
	/// </summary>
	[ProtoContract]
	public class MsgExchangeConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public List<MsgItem> ItemsSource { get; set; } = new List<MsgItem>();
		[ProtoMember(3)] public List<MsgItem> ItemsDest { get; set; } = new List<MsgItem>();
	}

	[ProtoContract]
	public class MsgExchangeConstList
	{
		[ProtoMember(1)] public List<MsgExchangeConst> ExchangeConst { get; set; } = new List<MsgExchangeConst>();
	}

	/// <summary>
	/// unlike MsgItem, the amounts here are int and the item list is a list of strings.
	/// </summary>
	[ProtoContract]
	public class MsgPriceQuickBuy
	{
		[ProtoMember(1)] public int Category { get; set; }
		[ProtoMember(2)] public int Type { get; set; }
		[ProtoMember(3)] public int AmountAsk { get; set; }
		[ProtoMember(4)] public int AmountInvite { get; set; }
		[ProtoMember(5)] public List<string> ItemShop { get; set; } = new List<string>();
	}

	[ProtoContract]
	public class MsgShopBuyCounter
	{
		[ProtoMember(1)] public int ShopId { get; set; }
		[ProtoMember(2)] public int BuyByGoldCount { get; set; }
	}

	/// <summary>
	/// one shop listing, with a price field per currency and a display price beside four of them;
	/// PricePetHeart has no display counterpart.
	/// </summary>
	[ProtoContract]
	public class MsgShopItem
	{
		[ProtoMember(1)] public int Id { get; set; }
		/// <summary>
		/// no initializer, so SellItem is null when the field is absent from the stream; check it
		/// before use, unlike BonusItems, which starts empty.
		/// </summary>
		[ProtoMember(2)] public MsgItem SellItem { get; set; }
		[ProtoMember(3)] public List<MsgItem> BonusItems { get; set; } = new List<MsgItem>();
		[ProtoMember(4)] public int RequireLevel { get; set; }
		/// <summary>
		/// prices are int, so they stay within int range even though SellItem.Amount is long.
		/// </summary>
		[ProtoMember(5)] public int PriceGold { get; set; }
		[ProtoMember(6)] public int PriceDiamond { get; set; }
		[ProtoMember(7)] public int PriceBonusStamp { get; set; }
		[ProtoMember(8)] public int PriceGoldLevel { get; set; }
		[ProtoMember(9)] public int PricePetHeart { get; set; }
		[ProtoMember(10)] public int DisplayPriceGold { get; set; }
		[ProtoMember(11)] public int DisplayPriceDiamond { get; set; }
		[ProtoMember(12)] public int DisplayPriceBonusStamp { get; set; }
		[ProtoMember(13)] public int DisplayPriceGoldLevel { get; set; }
		[ProtoMember(14)] public int LimitBuyByGoldAmountDaily { get; set; }
		/// <summary>
		/// SellTimeStart and SellTimeEnd are 64-bit values whose unit this class does not fix.
		/// </summary>
		[ProtoMember(15)] public long SellTimeStart { get; set; }
		[ProtoMember(16)] public long SellTimeEnd { get; set; }
		/// <summary>
		/// four independent flags; protobuf-net leaves a false flag out of the encoded message, and
		/// it reads back as false.
		/// </summary>
		[ProtoMember(17)] public bool StatusNew { get; set; }
		[ProtoMember(18)] public bool StatusHot { get; set; }
		[ProtoMember(19)] public bool StatusHidden { get; set; }
		[ProtoMember(20)] public bool StatusLock { get; set; }
	}

	[ProtoContract]
	public class MsgShopConstList
	{
		[ProtoMember(1)] public List<MsgShopItem> Items { get; set; } = new List<MsgShopItem>();
	}

	[ProtoContract]
	public class MsgStorageConst
	{
		[ProtoMember(1)] public int Capacity { get; set; }
		[ProtoMember(2)] public List<MsgItem> NeedItems { get; set; } = new List<MsgItem>();
	}

	[ProtoContract]
	public class MsgStorageConstList
	{
		[ProtoMember(1)] public List<MsgStorageConst> Items { get; set; } = new List<MsgStorageConst>();
	}

	/// <summary>
	/// the player's three stores, each with its level and its contents as a MsgItemSet. The three
	/// sets have no initializer and stay null when absent, whereas the list fields start empty.
	/// </summary>
	[ProtoContract]
	public class MsgUserStorage
	{
		[ProtoMember(1)] public int SiloLevel { get; set; }
		[ProtoMember(2)] public int WarehouseLevel { get; set; }
		[ProtoMember(3)] public int BarnLevel { get; set; }
		[ProtoMember(4)] public MsgItemSet Silo { get; set; }
		[ProtoMember(5)] public MsgItemSet Warehouse { get; set; }
		[ProtoMember(6)] public MsgItemSet Barn { get; set; }
		[ProtoMember(7)] public List<MsgShopBuyCounter> ShopBuyCounters { get; set; } = new List<MsgShopBuyCounter>();
		/// <summary>
		/// a list of MsgIntMapEntry values rather than a dictionary, so repeated entries are kept
		/// as they arrive.
		/// </summary>
		[ProtoMember(8)] public List<MsgIntMapEntry> BonusSuccessBasispointNextUpgrade { get; set; } = new List<MsgIntMapEntry>();
		[ProtoMember(9)] public bool AutoUseGardenBoost { get; set; }
		[ProtoMember(10)] public List<int> UnlockSeeds { get; set; } = new List<int>();
	}

	/// <summary>
	/// carries a code string with a 64-bit value and an account type and id; ResponseCheat returns
	/// the user's indexer, storage and pets.
	/// </summary>
	[ProtoContract]
	public class RequestCheat
	{
		[ProtoMember(1)] public string Code { get; set; }
		[ProtoMember(2)] public long Value { get; set; }
		[ProtoMember(3)] public AccountType SnsType { get; set; }
		[ProtoMember(4)] public string SnsId { get; set; }
		/// <summary>
		/// Serialize writes no length prefix, so whoever reads the message must give Deserialize a
		/// stream that holds exactly this one message.
		/// </summary>
		public static void Serialize(Stream stream, RequestCheat instance) { Serializer.Serialize(stream, instance); }
		/// <summary>
		/// builds a new instance from the remaining bytes of the stream.
		/// </summary>
		public static RequestCheat Deserialize(Stream stream) { return Serializer.Deserialize<RequestCheat>(stream); }
		/// <summary>
		/// fields present in the stream replace the given instance's values, repeated fields gain
		/// the stream's entries, and the instance is returned.
		/// </summary>
		public static RequestCheat Deserialize(Stream stream, RequestCheat instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestExchangeItem
	{
		[ProtoMember(1)] public int Id { get; set; }
		public static void Serialize(Stream stream, RequestExchangeItem instance) { Serializer.Serialize(stream, instance); }
		public static RequestExchangeItem Deserialize(Stream stream) { return Serializer.Deserialize<RequestExchangeItem>(stream); }
		public static RequestExchangeItem Deserialize(Stream stream, RequestExchangeItem instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestShopBuy
	{
		[ProtoMember(1)] public int ShopItemId { get; set; }
		[ProtoMember(2)] public int BuyAmount { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		[ProtoMember(4)] public int PromotionId { get; set; }
		[ProtoMember(5)] public int PromotionItemId { get; set; }
		public static void Serialize(Stream stream, RequestShopBuy instance) { Serializer.Serialize(stream, instance); }
		public static RequestShopBuy Deserialize(Stream stream) { return Serializer.Deserialize<RequestShopBuy>(stream); }
		public static RequestShopBuy Deserialize(Stream stream, RequestShopBuy instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// each list is encoded on its own, so nothing in the message keeps their counts equal;
	/// MoneyType is a single value for the whole request.
	/// </summary>
	[ProtoContract]
	public class RequestShopBuyMulti
	{
		[ProtoMember(1)] public List<int> ShopItemId { get; set; } = new List<int>();
		[ProtoMember(2)] public List<int> BuyAmount { get; set; } = new List<int>();
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		[ProtoMember(4)] public List<int> PromotionId { get; set; } = new List<int>();
		[ProtoMember(5)] public List<int> PromotionItemId { get; set; } = new List<int>();
		public static void Serialize(Stream stream, RequestShopBuyMulti instance) { Serializer.Serialize(stream, instance); }
		public static RequestShopBuyMulti Deserialize(Stream stream) { return Serializer.Deserialize<RequestShopBuyMulti>(stream); }
		public static RequestShopBuyMulti Deserialize(Stream stream, RequestShopBuyMulti instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// StorageType picks which store to upgrade and MoneyType what it is paid with; the response
	/// reports the new level in LevelTo.
	/// </summary>
	[ProtoContract]
	public class RequestStorageUpgrade
	{
		[ProtoMember(1)] public StorageType StorageType { get; set; }
		[ProtoMember(2)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestStorageUpgrade instance) { Serializer.Serialize(stream, instance); }
		public static RequestStorageUpgrade Deserialize(Stream stream) { return Serializer.Deserialize<RequestStorageUpgrade>(stream); }
		public static RequestStorageUpgrade Deserialize(Stream stream, RequestStorageUpgrade instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Indexer, Storage and Pets have no initializer and are null whenever the message leaves them
	/// out.
	/// </summary>
	[ProtoContract]
	public class ResponseCheat
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public UserIndexerMsg Indexer { get; set; }
		[ProtoMember(3)] public MsgUserStorage Storage { get; set; }
		[ProtoMember(4)] public MsgUserPetHouse Pets { get; set; }
		public static void Serialize(Stream stream, ResponseCheat instance) { Serializer.Serialize(stream, instance); }
		public static ResponseCheat Deserialize(Stream stream) { return Serializer.Deserialize<ResponseCheat>(stream); }
		public static ResponseCheat Deserialize(Stream stream, ResponseCheat instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseExchangeItem
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int Id { get; set; }
		public static void Serialize(Stream stream, ResponseExchangeItem instance) { Serializer.Serialize(stream, instance); }
		public static ResponseExchangeItem Deserialize(Stream stream) { return Serializer.Deserialize<ResponseExchangeItem>(stream); }
		public static ResponseExchangeItem Deserialize(Stream stream, ResponseExchangeItem instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseQuickBuyConst
	{
		[ProtoMember(1)] public List<MsgPriceQuickBuy> PriceList { get; set; } = new List<MsgPriceQuickBuy>();
		public static void Serialize(Stream stream, ResponseQuickBuyConst instance) { Serializer.Serialize(stream, instance); }
		public static ResponseQuickBuyConst Deserialize(Stream stream) { return Serializer.Deserialize<ResponseQuickBuyConst>(stream); }
		public static ResponseQuickBuyConst Deserialize(Stream stream, ResponseQuickBuyConst instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// SpendMoney is int while BuyItem.Amount is long. BuyItem, Pets, CurPetauto and Petautos are
	/// null when absent, so read Result first.
	/// </summary>
	[ProtoContract]
	public class ResponseShopBuy
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int ShopItemId { get; set; }
		[ProtoMember(3)] public int BuyAmount { get; set; }
		[ProtoMember(4)] public MoneyType MoneyType { get; set; }
		[ProtoMember(5)] public int SpendMoney { get; set; }
		[ProtoMember(6)] public MsgItem BuyItem { get; set; }
		[ProtoMember(7)] public List<MsgItem> BonusItems { get; set; } = new List<MsgItem>();
		[ProtoMember(8)] public MsgUserPetHouse Pets { get; set; }
		[ProtoMember(9)] public MsgPetAuto CurPetauto { get; set; }
		[ProtoMember(10)] public MsgPetAutoList Petautos { get; set; }
		public static void Serialize(Stream stream, ResponseShopBuy instance) { Serializer.Serialize(stream, instance); }
		public static ResponseShopBuy Deserialize(Stream stream) { return Serializer.Deserialize<ResponseShopBuy>(stream); }
		public static ResponseShopBuy Deserialize(Stream stream, ResponseShopBuy instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// one MoneyType and SpendMoney total cover the whole multi-buy, and ReceivedItems is flat
	/// rather than grouped per requested listing.
	/// </summary>
	[ProtoContract]
	public class ResponseShopBuyMulti
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MoneyType MoneyType { get; set; }
		[ProtoMember(3)] public int SpendMoney { get; set; }
		[ProtoMember(4)] public List<MsgItem> ReceivedItems { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseShopBuyMulti instance) { Serializer.Serialize(stream, instance); }
		public static ResponseShopBuyMulti Deserialize(Stream stream) { return Serializer.Deserialize<ResponseShopBuyMulti>(stream); }
		public static ResponseShopBuyMulti Deserialize(Stream stream, ResponseShopBuyMulti instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Indexer and Storage have no initializer and are null when absent from the message.
	/// </summary>
	[ProtoContract]
	public class ResponseStorageUpgrade
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public StorageType StorageType { get; set; }
		[ProtoMember(3)] public int LevelTo { get; set; }
		[ProtoMember(4)] public UserIndexerMsg Indexer { get; set; }
		[ProtoMember(5)] public MsgUserStorage Storage { get; set; }
		public static void Serialize(Stream stream, ResponseStorageUpgrade instance) { Serializer.Serialize(stream, instance); }
		public static ResponseStorageUpgrade Deserialize(Stream stream) { return Serializer.Deserialize<ResponseStorageUpgrade>(stream); }
		public static ResponseStorageUpgrade Deserialize(Stream stream, ResponseStorageUpgrade instance) { return Serializer.Merge(stream, instance); }
	}
}
