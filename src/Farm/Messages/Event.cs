/*
 * Defines the protobuf-net message contracts for events, promotions, daily gifts, purchase
 * confirmation, lucky draws, roulette and ranking. Every Request* and Response* class has three
 * static helpers around protobuf-net's Serializer: one writes an instance to a stream, one reads a
 * new instance, and one merges stream data into an existing instance. The Msg* classes have no
 * helpers and travel only as nested fields inside those messages. Every Response* class puts a
 * ResponseCode at field 1, ahead of its payload. The classes share no state. Each helper treats
 * the whole stream as one message, so the caller must frame messages on the transport.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// Shows how these contracts look on the wire. With Id = 3 and Benefit = 0, field 1 becomes the
	/// tag byte 0x08 ((1 &lt;&lt; 3) | varint) followed by 0x03. Field 2 is skipped because zero is
	/// the default, so a reader gets Benefit 0 whether the sender wrote 0 or left it unset.
	/// </summary>
	[ProtoContract]
	public class MsgDailyAllBonusInfo
	{
		/// <summary>
		/// The number in ProtoMember identifies a field on the wire, not the property name or its
		/// position. Renaming a property keeps compatibility with peers, but renumbering or reusing
		/// a number breaks it.
		/// </summary>
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int Benefit { get; set; }
		/// <summary>
		/// Longs and ints use protobuf-net's default plain varint, not zigzag. Small non-negative
		/// values take one or two bytes, but any negative value takes ten.
		/// </summary>
		[ProtoMember(3)] public long TimeStart { get; set; }
		[ProtoMember(4)] public long TimeEnd { get; set; }
	}

	/// <summary>
	/// Amount is an int while MinAmount and MaxAmount are longs, so a bound above int.MaxValue
	/// can't be copied into Amount without an explicit cast.
	/// </summary>
	[ProtoContract]
	public class MsgLuckyItem
	{
		[ProtoMember(1)] public int Category { get; set; }
		[ProtoMember(2)] public int Type { get; set; }
		[ProtoMember(3)] public int Amount { get; set; }
		[ProtoMember(4)] public long MinAmount { get; set; }
		[ProtoMember(5)] public long MaxAmount { get; set; }
		[ProtoMember(6)] public int LuckRate { get; set; }
	}

	/// <summary>
	/// Appears here only as an element of ResponseItemInvite.ItemInvite. Each entry is written as
	/// its own length-delimited nested message under field 2 of that response.
	/// </summary>
	[ProtoContract]
	public class MsgItemInvite
	{
		[ProtoMember(1)] public long StartTime { get; set; }
		[ProtoMember(2)] public long EndTime { get; set; }
	}

	[ProtoContract]
	public class ResponseItemInvite
	{
		/// <summary>
		/// ResponseCode is an enum written as its integer value. A result whose numeric value is 0
		/// is omitted like any other default, and it reads back as that same 0 member.
		/// </summary>
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// The initializer runs when protobuf-net builds a new instance through the parameterless
		/// constructor, so the list is empty rather than null after construction or Deserialize. An
		/// empty list writes nothing, and it reads back as an empty list.
		/// </summary>
		[ProtoMember(2)] public List<MsgItemInvite> ItemInvite { get; set; } = new List<MsgItemInvite>();
		/// <summary>
		/// Writes the bare message with no length prefix. A receiver reading from a shared stream
		/// has to be told where this message ends.
		/// </summary>
		public static void Serialize(Stream stream, ResponseItemInvite instance) { Serializer.Serialize(stream, instance); }
		/// <summary>
		/// Reads until the end of the stream, because protobuf messages don't mark their own end.
		/// If two messages were written back to back, they arrive as one instance: scalars take the
		/// later value and the list holds the entries of both.
		/// </summary>
		public static ResponseItemInvite Deserialize(Stream stream) { return Serializer.Deserialize<ResponseItemInvite>(stream); }
		/// <summary>
		/// Reads into the given instance and returns it. Fields absent from the stream keep their
		/// old values, and list fields are appended rather than replaced. For example, an instance
		/// holding 2 ItemInvite entries merged with a stream carrying 3 ends with 5. Clear lists
		/// first when reusing an object.
		/// </summary>
		public static ResponseItemInvite Deserialize(Stream stream, ResponseItemInvite instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Price and DisplayPrice are independent longs. Nothing in the message derives one from the
	/// other, so the sender must fill both.
	/// </summary>
	[ProtoContract]
	public class MsgPromotionShopItemConst
	{
		[ProtoMember(1)] public int PromoItemId { get; set; }
		[ProtoMember(2)] public int ShopId { get; set; }
		/// <summary>
		/// MoneyType is an enum carried as its integer value. Its zero member is never written and
		/// is what a reader sees when the field is absent.
		/// </summary>
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		[ProtoMember(4)] public long Price { get; set; }
		[ProtoMember(5)] public long DisplayPrice { get; set; }
	}

	/// <summary>
	/// Groups one promotion with its window and its items. Each element of PromoItems is a full
	/// MsgPromotionShopItemConst nested under field 4.
	/// </summary>
	[ProtoContract]
	public class MsgUserPromotionShop
	{
		[ProtoMember(1)] public int PromoId { get; set; }
		[ProtoMember(2)] public long TimeStart { get; set; }
		[ProtoMember(3)] public long TimeEnd { get; set; }
		/// <summary>
		/// The list order is kept on the wire, so a reader sees the items in the order the sender
		/// added them.
		/// </summary>
		[ProtoMember(4)] public List<MsgPromotionShopItemConst> PromoItems { get; set; } = new List<MsgPromotionShopItemConst>();
	}

	/// <summary>
	/// When IsReceived is false it is omitted on the wire. A reader can't tell "not received" from
	/// "not sent", and both come back as false.
	/// </summary>
	[ProtoContract]
	public class MsgSavingPayItem
	{
		[ProtoMember(1)] public int DiamondMark { get; set; }
		[ProtoMember(2)] public bool IsReceived { get; set; }
		[ProtoMember(3)] public List<MsgItem> ListReward { get; set; } = new List<MsgItem>();
	}

	/// <summary>
	/// Carries a top-level DiamondMark at field 9 as well as the per-entry DiamondMark inside each
	/// ListMark element. The message itself doesn't link the two values.
	/// </summary>
	[ProtoContract]
	public class ResponseSavingPayInfo
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public long StartDate { get; set; }
		[ProtoMember(3)] public long EndDate { get; set; }
		[ProtoMember(4)] public int CurrentDiamond { get; set; }
		[ProtoMember(5)] public int CurrentExchangeTime { get; set; }
		/// <summary>
		/// CurrentExchangeTime and MaxExchangeTime are separate ints. Nothing here keeps one at or
		/// below the other.
		/// </summary>
		[ProtoMember(6)] public int MaxExchangeTime { get; set; }
		[ProtoMember(7)] public List<MsgSavingPayItem> ListMark { get; set; } = new List<MsgSavingPayItem>();
		[ProtoMember(8)] public int RequiredLevel { get; set; }
		[ProtoMember(9)] public int DiamondMark { get; set; }
		/// <summary>
		/// Follows the same pattern as every Request/Response helper trio: Serialize writes without
		/// framing, Deserialize reads to end of stream into a new instance, and the merge overload
		/// appends list entries to the instance passed in.
		/// </summary>
		public static void Serialize(Stream stream, ResponseSavingPayInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseSavingPayInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseSavingPayInfo>(stream); }
		public static ResponseSavingPayInfo Deserialize(Stream stream, ResponseSavingPayInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// StartTime and EndTime are strings here, unlike the long time fields elsewhere in this file,
	/// so comparing them with those fields needs parsing. This message doesn't fix the string
	/// format.
	/// </summary>
	[ProtoContract]
	public class ResponseDMSConst
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int AddBonus { get; set; }
		[ProtoMember(3)] public string StartTime { get; set; }
		[ProtoMember(4)] public string EndTime { get; set; }
		/// <summary>
		/// GoogleIapId, GoogleIapUsd and GoogleIapDiamond are three independent repeated fields.
		/// Nothing here checks that their lengths match, so any pairing by index depends on the
		/// code that fills them in the same order.
		/// </summary>
		[ProtoMember(5)] public List<string> GoogleIapId { get; set; } = new List<string>();
		[ProtoMember(6)] public List<string> GoogleIapUsd { get; set; } = new List<string>();
		/// <summary>
		/// Unless it is marked as packed, protobuf-net writes each int as its own field-7 entry.
		/// Element order is kept, and duplicates are kept as separate entries.
		/// </summary>
		[ProtoMember(7)] public List<int> GoogleIapDiamond { get; set; } = new List<int>();
		public static void Serialize(Stream stream, ResponseDMSConst instance) { Serializer.Serialize(stream, instance); }
		public static ResponseDMSConst Deserialize(Stream stream) { return Serializer.Deserialize<ResponseDMSConst>(stream); }
		public static ResponseDMSConst Deserialize(Stream stream, ResponseDMSConst instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// When Day = 0, DiamondPay = 0, PayType is its zero member and GetFinalBonus = false, this
	/// request serializes to zero bytes. It is then identical on the wire to a fresh default
	/// instance.
	/// </summary>
	[ProtoContract]
	public class RequestDailyGiftGet
	{
		[ProtoMember(1)] public int Day { get; set; }
		[ProtoMember(2)] public int DiamondPay { get; set; }
		[ProtoMember(3)] public MoneyType PayType { get; set; }
		[ProtoMember(4)] public bool GetFinalBonus { get; set; }
		public static void Serialize(Stream stream, RequestDailyGiftGet instance) { Serializer.Serialize(stream, instance); }
		public static RequestDailyGiftGet Deserialize(Stream stream) { return Serializer.Deserialize<RequestDailyGiftGet>(stream); }
		public static RequestDailyGiftGet Deserialize(Stream stream, RequestDailyGiftGet instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Giftbox has no initializer, so it stays null after Deserialize when the sender left it
	/// unset. Readers must check it before use, unlike the list in field 3.
	/// </summary>
	[ProtoContract]
	public class ResponseDailyGiftGet
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgUserGiftBox Giftbox { get; set; }
		[ProtoMember(3)] public List<MsgItem> ReceivedBonus { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseDailyGiftGet instance) { Serializer.Serialize(stream, instance); }
		public static ResponseDailyGiftGet Deserialize(Stream stream) { return Serializer.Deserialize<ResponseDailyGiftGet>(stream); }
		public static ResponseDailyGiftGet Deserialize(Stream stream, ResponseDailyGiftGet instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// EventId is a length-delimited string. Its tag byte is 0x0A ((1 &lt;&lt; 3) | 2), followed by
	/// the UTF-8 byte count and then the bytes. A null EventId is simply not written and reads back
	/// as null.
	/// </summary>
	[ProtoContract]
	public class MsgEventCollectItem
	{
		[ProtoMember(1)] public string EventId { get; set; }
		[ProtoMember(2)] public long StartDate { get; set; }
		[ProtoMember(3)] public long EndDate { get; set; }
		[ProtoMember(4)] public int RequiredLevel { get; set; }
		/// <summary>
		/// GiftInfo, SavingGifts and CollectedItems each start empty and stay in sender order. A
		/// merge into a reused instance appends to all three.
		/// </summary>
		[ProtoMember(5)] public List<MsgEventGift> GiftInfo { get; set; } = new List<MsgEventGift>();
		[ProtoMember(6)] public int TotalGiftPoint { get; set; }
		[ProtoMember(7)] public List<MsgEventSaving> SavingGifts { get; set; } = new List<MsgEventSaving>();
		[ProtoMember(8)] public List<MsgItem> CollectedItems { get; set; } = new List<MsgItem>();
	}

	/// <summary>
	/// Each gift pairs a string id with its own item list. A MsgEventCollectItem or
	/// ResponseEventGiftExchange can carry several of these under one field number.
	/// </summary>
	[ProtoContract]
	public class MsgEventGift
	{
		[ProtoMember(1)] public string GiftId { get; set; }
		[ProtoMember(2)] public List<MsgItem> RareItem { get; set; } = new List<MsgItem>();
	}

	/// <summary>
	/// When PointMark = 0 and IsReceived = false, only ListItem entries appear on the wire. With an
	/// empty list, the element is an empty nested message.
	/// </summary>
	[ProtoContract]
	public class MsgEventSaving
	{
		[ProtoMember(1)] public int PointMark { get; set; }
		[ProtoMember(2)] public bool IsReceived { get; set; }
		[ProtoMember(3)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
	}

	/// <summary>
	/// GoldValue, DiamondValue and StampValue are three separate prices in one entry. MaxBuyPerDay
	/// and CurrentBuyPerDay are plain ints that this message doesn't relate to each other.
	/// </summary>
	[ProtoContract]
	public class MsgEventItemSale
	{
		[ProtoMember(1)] public int ShopId { get; set; }
		[ProtoMember(2)] public string EventId { get; set; }
		/// <summary>
		/// EventItem has no initializer and is null when the sender omits it.
		/// </summary>
		[ProtoMember(3)] public MsgItem EventItem { get; set; }
		[ProtoMember(4)] public int GoldValue { get; set; }
		[ProtoMember(5)] public int DiamondValue { get; set; }
		[ProtoMember(6)] public int StampValue { get; set; }
		[ProtoMember(7)] public bool IsShowing { get; set; }
		[ProtoMember(8)] public int MaxBuyPerDay { get; set; }
		[ProtoMember(9)] public int CurrentBuyPerDay { get; set; }
	}

	[ProtoContract]
	public class RequestGetEventInfo
	{
		/// <summary>
		/// Null is not written, so an EventId left unset arrives as null rather than as any
		/// placeholder value.
		/// </summary>
		[ProtoMember(1)] public string EventId { get; set; }
		public static void Serialize(Stream stream, RequestGetEventInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetEventInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetEventInfo>(stream); }
		public static RequestGetEventInfo Deserialize(Stream stream, RequestGetEventInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseGetEventInfo
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Holds zero or more MsgEventCollectItem entries in sender order. An empty list and an
		/// unset list look the same on the wire.
		/// </summary>
		[ProtoMember(2)] public List<MsgEventCollectItem> Event { get; set; } = new List<MsgEventCollectItem>();
		public static void Serialize(Stream stream, ResponseGetEventInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetEventInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetEventInfo>(stream); }
		public static ResponseGetEventInfo Deserialize(Stream stream, ResponseGetEventInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Has no ProtoMember fields, so Serialize writes zero bytes, and Deserialize on an empty
	/// stream returns a new default instance. Any transport framing must accept a zero-length body
	/// for this message.
	/// </summary>
	[ProtoContract]
	public class RequestEventShop
	{
		public static void Serialize(Stream stream, RequestEventShop instance) { Serializer.Serialize(stream, instance); }
		public static RequestEventShop Deserialize(Stream stream) { return Serializer.Deserialize<RequestEventShop>(stream); }
		public static RequestEventShop Deserialize(Stream stream, RequestEventShop instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseEventShop
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Each MsgEventItemSale is nested whole, including its per-day counters, so a merge into a
		/// reused response appends a second copy of every shop entry.
		/// </summary>
		[ProtoMember(2)] public List<MsgEventItemSale> ShopItem { get; set; } = new List<MsgEventItemSale>();
		public static void Serialize(Stream stream, ResponseEventShop instance) { Serializer.Serialize(stream, instance); }
		public static ResponseEventShop Deserialize(Stream stream) { return Serializer.Deserialize<ResponseEventShop>(stream); }
		public static ResponseEventShop Deserialize(Stream stream, ResponseEventShop instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// UseGold and UserStamp are independent bools, so the message allows both to be true or both
	/// false. Amount = 0 is omitted and reads back as 0.
	/// </summary>
	[ProtoContract]
	public class RequestBuyEventItem
	{
		[ProtoMember(1)] public int ShopId { get; set; }
		[ProtoMember(2)] public bool UseGold { get; set; }
		[ProtoMember(3)] public bool UserStamp { get; set; }
		[ProtoMember(4)] public int Amount { get; set; }
		public static void Serialize(Stream stream, RequestBuyEventItem instance) { Serializer.Serialize(stream, instance); }
		public static RequestBuyEventItem Deserialize(Stream stream) { return Serializer.Deserialize<RequestBuyEventItem>(stream); }
		public static RequestBuyEventItem Deserialize(Stream stream, RequestBuyEventItem instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// ShopItem, CurrentBuyItem, Currency and UserIndexer are single nested messages with no
	/// initializer, so each can be null after Deserialize. Only CurrentCollectedItem is guaranteed
	/// non-null.
	/// </summary>
	[ProtoContract]
	public class ResponseBuyEventItem
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public bool UseGold { get; set; }
		[ProtoMember(3)] public MsgEventItemSale ShopItem { get; set; }
		[ProtoMember(4)] public MsgItem CurrentBuyItem { get; set; }
		[ProtoMember(5)] public MsgItem Currency { get; set; }
		[ProtoMember(6)] public List<MsgItem> CurrentCollectedItem { get; set; } = new List<MsgItem>();
		[ProtoMember(7)] public UserIndexerMsg UserIndexer { get; set; }
		public static void Serialize(Stream stream, ResponseBuyEventItem instance) { Serializer.Serialize(stream, instance); }
		public static ResponseBuyEventItem Deserialize(Stream stream) { return Serializer.Deserialize<ResponseBuyEventItem>(stream); }
		public static ResponseBuyEventItem Deserialize(Stream stream, ResponseBuyEventItem instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestEventGiftExchange
	{
		/// <summary>
		/// When both ids are null, the request serializes to zero bytes, just like the field-less
		/// requests.
		/// </summary>
		[ProtoMember(1)] public string EventId { get; set; }
		[ProtoMember(2)] public string GiftId { get; set; }
		public static void Serialize(Stream stream, RequestEventGiftExchange instance) { Serializer.Serialize(stream, instance); }
		public static RequestEventGiftExchange Deserialize(Stream stream) { return Serializer.Deserialize<RequestEventGiftExchange>(stream); }
		public static RequestEventGiftExchange Deserialize(Stream stream, RequestEventGiftExchange instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns EventId and GiftId alongside the state lists. GiftItem and GiftBonusItem are
	/// separate repeated fields that a reader must handle apart. PetHouse is null when the sender
	/// omits it.
	/// </summary>
	[ProtoContract]
	public class ResponseEventGiftExchange
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public string EventId { get; set; }
		[ProtoMember(3)] public string GiftId { get; set; }
		[ProtoMember(4)] public List<MsgEventGift> GiftInfo { get; set; } = new List<MsgEventGift>();
		[ProtoMember(5)] public List<MsgItem> CollectedItems { get; set; } = new List<MsgItem>();
		[ProtoMember(6)] public int TotalGiftPoint { get; set; }
		[ProtoMember(7)] public List<MsgItem> GiftItem { get; set; } = new List<MsgItem>();
		[ProtoMember(8)] public List<MsgItem> GiftBonusItem { get; set; } = new List<MsgItem>();
		[ProtoMember(9)] public MsgUserPetHouse PetHouse { get; set; }
		public static void Serialize(Stream stream, ResponseEventGiftExchange instance) { Serializer.Serialize(stream, instance); }
		public static ResponseEventGiftExchange Deserialize(Stream stream) { return Serializer.Deserialize<ResponseEventGiftExchange>(stream); }
		public static ResponseEventGiftExchange Deserialize(Stream stream, ResponseEventGiftExchange instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Pairs a string EventId with an int PointMark. A PointMark of 0 is not written, so it can't
	/// be told apart from an unset value.
	/// </summary>
	[ProtoContract]
	public class RequestEventPointExchange
	{
		[ProtoMember(1)] public string EventId { get; set; }
		[ProtoMember(2)] public int PointMark { get; set; }
		public static void Serialize(Stream stream, RequestEventPointExchange instance) { Serializer.Serialize(stream, instance); }
		public static RequestEventPointExchange Deserialize(Stream stream) { return Serializer.Deserialize<RequestEventPointExchange>(stream); }
		public static RequestEventPointExchange Deserialize(Stream stream, RequestEventPointExchange instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseEventPointExchange
	{
		/// <summary>
		/// The response repeats PointMark at field 2, and ListItem carries the items in sender
		/// order.
		/// </summary>
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int PointMark { get; set; }
		[ProtoMember(3)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseEventPointExchange instance) { Serializer.Serialize(stream, instance); }
		public static ResponseEventPointExchange Deserialize(Stream stream) { return Serializer.Deserialize<ResponseEventPointExchange>(stream); }
		public static ResponseEventPointExchange Deserialize(Stream stream, ResponseEventPointExchange instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// When DiamondMark is 0, nothing is written and the request is zero bytes.
	/// </summary>
	[ProtoContract]
	public class RequestSavingPayInfo
	{
		[ProtoMember(1)] public int DiamondMark { get; set; }
		public static void Serialize(Stream stream, RequestSavingPayInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestSavingPayInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestSavingPayInfo>(stream); }
		public static RequestSavingPayInfo Deserialize(Stream stream, RequestSavingPayInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// A field-less request: it always serializes to zero bytes, and any empty stream deserializes
	/// to it.
	/// </summary>
	[ProtoContract]
	public class RequestCheckItemInvite
	{
		public static void Serialize(Stream stream, RequestCheckItemInvite instance) { Serializer.Serialize(stream, instance); }
		public static RequestCheckItemInvite Deserialize(Stream stream) { return Serializer.Deserialize<RequestCheckItemInvite>(stream); }
		public static RequestCheckItemInvite Deserialize(Stream stream, RequestCheckItemInvite instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Also field-less. It carries no draw parameters, and its paired response uses a different
	/// shape from the info request below.
	/// </summary>
	[ProtoContract]
	public class RequestEventLuckyDraw
	{
		public static void Serialize(Stream stream, RequestEventLuckyDraw instance) { Serializer.Serialize(stream, instance); }
		public static RequestEventLuckyDraw Deserialize(Stream stream) { return Serializer.Deserialize<RequestEventLuckyDraw>(stream); }
		public static RequestEventLuckyDraw Deserialize(Stream stream, RequestEventLuckyDraw instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less, so its body is always empty on the wire.
	/// </summary>
	[ProtoContract]
	public class RequestGetItemInvite
	{
		public static void Serialize(Stream stream, RequestGetItemInvite instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetItemInvite Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetItemInvite>(stream); }
		public static RequestGetItemInvite Deserialize(Stream stream, RequestGetItemInvite instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Items starts empty and keeps the sender's order.
	/// </summary>
	[ProtoContract]
	public class ResponseGetItemInvite
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgItem> Items { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseGetItemInvite instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetItemInvite Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetItemInvite>(stream); }
		public static ResponseGetItemInvite Deserialize(Stream stream, ResponseGetItemInvite instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less request. The reply type comes from how the caller pairs messages, not from
	/// anything written here.
	/// </summary>
	[ProtoContract]
	public class RequestSpecialDayInfo
	{
		public static void Serialize(Stream stream, RequestSpecialDayInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestSpecialDayInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestSpecialDayInfo>(stream); }
		public static RequestSpecialDayInfo Deserialize(Stream stream, RequestSpecialDayInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseSpecialDayInfo
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// When Result is its zero member and HasBonus is false, the whole response is zero bytes.
		/// It is then indistinguishable from a default instance.
		/// </summary>
		[ProtoMember(2)] public bool HasBonus { get; set; }
		public static void Serialize(Stream stream, ResponseSpecialDayInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseSpecialDayInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseSpecialDayInfo>(stream); }
		public static ResponseSpecialDayInfo Deserialize(Stream stream, ResponseSpecialDayInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same shape as ResponseGetItemInvite: a result plus an ordered item list. The two types are
	/// kept apart by the caller, not by anything on the wire.
	/// </summary>
	[ProtoContract]
	public class ResponseSpecialDayGift
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgItem> Items { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseSpecialDayGift instance) { Serializer.Serialize(stream, instance); }
		public static ResponseSpecialDayGift Deserialize(Stream stream) { return Serializer.Deserialize<ResponseSpecialDayGift>(stream); }
		public static ResponseSpecialDayGift Deserialize(Stream stream, ResponseSpecialDayGift instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less request; it always produces an empty body.
	/// </summary>
	[ProtoContract]
	public class RequestCheckDMSBonus
	{
		public static void Serialize(Stream stream, RequestCheckDMSBonus instance) { Serializer.Serialize(stream, instance); }
		public static RequestCheckDMSBonus Deserialize(Stream stream) { return Serializer.Deserialize<RequestCheckDMSBonus>(stream); }
		public static RequestCheckDMSBonus Deserialize(Stream stream, RequestCheckDMSBonus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseCheckDMSBonus
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Promotion has no initializer and is null when the sender leaves it unset. PromoItems
		/// inside it is non-null once it is deserialized.
		/// </summary>
		[ProtoMember(2)] public MsgUserPromotionShop Promotion { get; set; }
		public static void Serialize(Stream stream, ResponseCheckDMSBonus instance) { Serializer.Serialize(stream, instance); }
		public static ResponseCheckDMSBonus Deserialize(Stream stream) { return Serializer.Deserialize<ResponseCheckDMSBonus>(stream); }
		public static ResponseCheckDMSBonus Deserialize(Stream stream, ResponseCheckDMSBonus instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less, like the other query requests, so it serializes to zero bytes.
	/// </summary>
	[ProtoContract]
	public class RequestDMSConst
	{
		public static void Serialize(Stream stream, RequestDMSConst instance) { Serializer.Serialize(stream, instance); }
		public static RequestDMSConst Deserialize(Stream stream) { return Serializer.Deserialize<RequestDMSConst>(stream); }
		public static RequestDMSConst Deserialize(Stream stream, RequestDMSConst instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// All three fields are strings, including Amount, so this message does no numeric parsing or
	/// range checking. Unset values arrive as null.
	/// </summary>
	[ProtoContract]
	public class RequestZaloTrans
	{
		[ProtoMember(1)] public string Amount { get; set; }
		[ProtoMember(2)] public string Channel { get; set; }
		[ProtoMember(3)] public string ProductId { get; set; }
		public static void Serialize(Stream stream, RequestZaloTrans instance) { Serializer.Serialize(stream, instance); }
		public static RequestZaloTrans Deserialize(Stream stream) { return Serializer.Deserialize<RequestZaloTrans>(stream); }
		public static RequestZaloTrans Deserialize(Stream stream, RequestZaloTrans instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseZaloTrans
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Indexer is a nested message that may be null after Deserialize.
		/// </summary>
		[ProtoMember(2)] public UserIndexerMsg Indexer { get; set; }
		public static void Serialize(Stream stream, ResponseZaloTrans instance) { Serializer.Serialize(stream, instance); }
		public static ResponseZaloTrans Deserialize(Stream stream) { return Serializer.Deserialize<ResponseZaloTrans>(stream); }
		public static ResponseZaloTrans Deserialize(Stream stream, ResponseZaloTrans instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Receipt is a length-delimited string whose varint length prefix grows with its size. The
	/// message puts no upper limit on it.
	/// </summary>
	[ProtoContract]
	public class RequestConfirmAppleIAP
	{
		[ProtoMember(1)] public string ProductId { get; set; }
		[ProtoMember(2)] public string TransactionId { get; set; }
		[ProtoMember(3)] public string Receipt { get; set; }
		public static void Serialize(Stream stream, RequestConfirmAppleIAP instance) { Serializer.Serialize(stream, instance); }
		public static RequestConfirmAppleIAP Deserialize(Stream stream) { return Serializer.Deserialize<RequestConfirmAppleIAP>(stream); }
		public static RequestConfirmAppleIAP Deserialize(Stream stream, RequestConfirmAppleIAP instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseConfirmAppleIAP
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Carries TransactionId alongside Indexer. A reader that matches replies to requests by
		/// this id must handle null, because an unset string is not written.
		/// </summary>
		[ProtoMember(2)] public string TransactionId { get; set; }
		[ProtoMember(3)] public UserIndexerMsg Indexer { get; set; }
		public static void Serialize(Stream stream, ResponseConfirmAppleIAP instance) { Serializer.Serialize(stream, instance); }
		public static ResponseConfirmAppleIAP Deserialize(Stream stream) { return Serializer.Deserialize<ResponseConfirmAppleIAP>(stream); }
		public static ResponseConfirmAppleIAP Deserialize(Stream stream, ResponseConfirmAppleIAP instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less request; it produces an empty body.
	/// </summary>
	[ProtoContract]
	public class RequestEventLuckyDrawInfo
	{
		public static void Serialize(Stream stream, RequestEventLuckyDrawInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestEventLuckyDrawInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestEventLuckyDrawInfo>(stream); }
		public static RequestEventLuckyDrawInfo Deserialize(Stream stream, RequestEventLuckyDrawInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseEventLuckyDrawInfo
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Event is a single MsgEventCollectItem, not the list used in ResponseGetEventInfo, and it
		/// is null when omitted. Gifts is a separate list at field 3.
		/// </summary>
		[ProtoMember(2)] public MsgEventCollectItem Event { get; set; }
		[ProtoMember(3)] public List<MsgItem> Gifts { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseEventLuckyDrawInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseEventLuckyDrawInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseEventLuckyDrawInfo>(stream); }
		public static ResponseEventLuckyDrawInfo Deserialize(Stream stream, ResponseEventLuckyDrawInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseEventLuckyDraw
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// UsedItem is null when the sender omits it. Items keeps sender order and is never null.
		/// </summary>
		[ProtoMember(2)] public MsgItem UsedItem { get; set; }
		[ProtoMember(3)] public List<MsgItem> Items { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseEventLuckyDraw instance) { Serializer.Serialize(stream, instance); }
		public static ResponseEventLuckyDraw Deserialize(Stream stream) { return Serializer.Deserialize<ResponseEventLuckyDraw>(stream); }
		public static ResponseEventLuckyDraw Deserialize(Stream stream, ResponseEventLuckyDraw instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less request for roulette info; it serializes to zero bytes.
	/// </summary>
	[ProtoContract]
	public class RequestLuckyRouletteInfo
	{
		public static void Serialize(Stream stream, RequestLuckyRouletteInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestLuckyRouletteInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestLuckyRouletteInfo>(stream); }
		public static RequestLuckyRouletteInfo Deserialize(Stream stream, RequestLuckyRouletteInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseLuckyRouletteInfo
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// SpecialGifts starts empty and appends on merge like every other list here.
		/// </summary>
		[ProtoMember(2)] public List<MsgItem> SpecialGifts { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseLuckyRouletteInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLuckyRouletteInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLuckyRouletteInfo>(stream); }
		public static ResponseLuckyRouletteInfo Deserialize(Stream stream, ResponseLuckyRouletteInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less request; an empty stream deserializes to it.
	/// </summary>
	[ProtoContract]
	public class RequestLuckyRouletteFreeChip
	{
		public static void Serialize(Stream stream, RequestLuckyRouletteFreeChip instance) { Serializer.Serialize(stream, instance); }
		public static RequestLuckyRouletteFreeChip Deserialize(Stream stream) { return Serializer.Deserialize<RequestLuckyRouletteFreeChip>(stream); }
		public static RequestLuckyRouletteFreeChip Deserialize(Stream stream, RequestLuckyRouletteFreeChip instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseLuckyRouletteFreeChip
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// Chips lists the granted items in sender order.
		/// </summary>
		[ProtoMember(2)] public List<MsgItem> Chips { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseLuckyRouletteFreeChip instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLuckyRouletteFreeChip Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLuckyRouletteFreeChip>(stream); }
		public static ResponseLuckyRouletteFreeChip Deserialize(Stream stream, ResponseLuckyRouletteFreeChip instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestLuckyRoulettePlay
	{
		/// <summary>
		/// ChipType is a bare int, not an enum. A ChipType of 0 is not written and reads back as 0.
		/// </summary>
		[ProtoMember(1)] public int ChipType { get; set; }
		public static void Serialize(Stream stream, RequestLuckyRoulettePlay instance) { Serializer.Serialize(stream, instance); }
		public static RequestLuckyRoulettePlay Deserialize(Stream stream) { return Serializer.Deserialize<RequestLuckyRoulettePlay>(stream); }
		public static RequestLuckyRoulettePlay Deserialize(Stream stream, RequestLuckyRoulettePlay instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseLuckyRoulettePlay
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// UsedChip may be null, and Gifts may be empty. A reader must handle both independently of
		/// Result.
		/// </summary>
		[ProtoMember(2)] public MsgItem UsedChip { get; set; }
		[ProtoMember(3)] public List<MsgItem> Gifts { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseLuckyRoulettePlay instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLuckyRoulettePlay Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLuckyRoulettePlay>(stream); }
		public static ResponseLuckyRoulettePlay Deserialize(Stream stream, ResponseLuckyRoulettePlay instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestLuckyRouletteOpenSpecialGift
	{
		/// <summary>
		/// Same single int field as RequestLuckyRoulettePlay, with the same field number. A body
		/// from one can be deserialized as the other without error, because the wire format carries
		/// no type name.
		/// </summary>
		[ProtoMember(1)] public int ChipType { get; set; }
		public static void Serialize(Stream stream, RequestLuckyRouletteOpenSpecialGift instance) { Serializer.Serialize(stream, instance); }
		public static RequestLuckyRouletteOpenSpecialGift Deserialize(Stream stream) { return Serializer.Deserialize<RequestLuckyRouletteOpenSpecialGift>(stream); }
		public static RequestLuckyRouletteOpenSpecialGift Deserialize(Stream stream, RequestLuckyRouletteOpenSpecialGift instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseLuckyRouletteOpenSpecialGift
	{
		/// <summary>
		/// Gifts lists the items in sender order, and it is empty when none are sent.
		/// </summary>
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgItem> Gifts { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseLuckyRouletteOpenSpecialGift instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLuckyRouletteOpenSpecialGift Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLuckyRouletteOpenSpecialGift>(stream); }
		public static ResponseLuckyRouletteOpenSpecialGift Deserialize(Stream stream, ResponseLuckyRouletteOpenSpecialGift instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestLuckyRouletteGetBonus
	{
		/// <summary>
		/// Score = 0 is omitted, so this request then serializes to zero bytes.
		/// </summary>
		[ProtoMember(1)] public int Score { get; set; }
		public static void Serialize(Stream stream, RequestLuckyRouletteGetBonus instance) { Serializer.Serialize(stream, instance); }
		public static RequestLuckyRouletteGetBonus Deserialize(Stream stream) { return Serializer.Deserialize<RequestLuckyRouletteGetBonus>(stream); }
		public static RequestLuckyRouletteGetBonus Deserialize(Stream stream, RequestLuckyRouletteGetBonus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseLuckyRouletteGetBonus
	{
		/// <summary>
		/// Same layout as the other roulette responses: a result code, then a repeated item list at
		/// field 2.
		/// </summary>
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgItem> Gifts { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseLuckyRouletteGetBonus instance) { Serializer.Serialize(stream, instance); }
		public static ResponseLuckyRouletteGetBonus Deserialize(Stream stream) { return Serializer.Deserialize<ResponseLuckyRouletteGetBonus>(stream); }
		public static ResponseLuckyRouletteGetBonus Deserialize(Stream stream, ResponseLuckyRouletteGetBonus instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less request; it always serializes to zero bytes.
	/// </summary>
	[ProtoContract]
	public class RequestGetRanking
	{
		public static void Serialize(Stream stream, RequestGetRanking instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetRanking Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetRanking>(stream); }
		public static RequestGetRanking Deserialize(Stream stream, RequestGetRanking instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// User is a nested avatar message that is null when omitted. Score = 0 is not written, so a
	/// ranked entry with zero score carries only the user.
	/// </summary>
	[ProtoContract]
	public class MsgLuckyRank
	{
		[ProtoMember(1)] public MsgUserAvatar User { get; set; }
		[ProtoMember(2)] public int Score { get; set; }
	}

	[ProtoContract]
	public class ResponseGetRanking
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// The order of Ranking entries is preserved on the wire. Any ranking order is whatever
		/// order the sender filled the list in, since nothing here sorts by Score.
		/// </summary>
		[ProtoMember(2)] public List<MsgLuckyRank> Ranking { get; set; } = new List<MsgLuckyRank>();
		public static void Serialize(Stream stream, ResponseGetRanking instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetRanking Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetRanking>(stream); }
		public static ResponseGetRanking Deserialize(Stream stream, ResponseGetRanking instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Field-less request; it serializes to zero bytes, and an empty stream deserializes to a
	/// default instance.
	/// </summary>
	[ProtoContract]
	public class RequestSpecialDayGift
	{
		public static void Serialize(Stream stream, RequestSpecialDayGift instance) { Serializer.Serialize(stream, instance); }
		public static RequestSpecialDayGift Deserialize(Stream stream) { return Serializer.Deserialize<RequestSpecialDayGift>(stream); }
		public static RequestSpecialDayGift Deserialize(Stream stream, RequestSpecialDayGift instance) { return Serializer.Merge(stream, instance); }
	}
}
