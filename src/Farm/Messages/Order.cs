/*
 * Protobuf-net contracts for two exchanges: penguin orders (cancel, exchange, skip-time cancel and
 * an update with no fields) and fishing. Each order request carries only an order id, and the
 * fishing request carries an exchange id plus a MoneyType. Each response pairs a ResponseCode with
 * the affected id and with lists of MsgPenguinOrder or MsgItem entries. Every top-level request
 * and response has the same three static helpers that forward to ProtoBuf.Serializer.
 * MsgPenguinOrder has no helpers and appears here only as a list element in the order responses.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// Source and Dest are nested messages. When null they are left out of the output and stay null
	/// after reading, so code that uses them must check for null. CancelTime is a long and
	/// SkipTime1Diamond an int; both are varints, so widening an int member to long later keeps old
	/// payloads readable.
	/// </summary>
	[ProtoContract]
	public class MsgPenguinOrder
	{
		[ProtoMember(1)] public int OrderId { get; set; }
		[ProtoMember(2)] public MsgItem Source { get; set; }
		[ProtoMember(3)] public MsgItem Dest { get; set; }
		[ProtoMember(4)] public long CancelTime { get; set; }
		[ProtoMember(5)] public int SkipTime1Diamond { get; set; }
	}

	[ProtoContract]
	public class RequestPenguinCancelOrder
	{
		/// <summary>
		/// An OrderId of zero is not written and reads back as zero, so zero cannot act as a
		/// distinct id on the wire.
		/// </summary>
		[ProtoMember(1)] public int OrderId { get; set; }
		public static void Serialize(Stream stream, RequestPenguinCancelOrder instance) { Serializer.Serialize(stream, instance); }
		public static RequestPenguinCancelOrder Deserialize(Stream stream) { return Serializer.Deserialize<RequestPenguinCancelOrder>(stream); }
		/// <summary>
		/// Merge keeps the instance passed in and overwrites only the members present in the
		/// stream; an empty stream leaves OrderId unchanged.
		/// </summary>
		public static RequestPenguinCancelOrder Deserialize(Stream stream, RequestPenguinCancelOrder instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestPenguinExchangeOrder
	{
		[ProtoMember(1)] public int OrderId { get; set; }
		public static void Serialize(Stream stream, RequestPenguinExchangeOrder instance) { Serializer.Serialize(stream, instance); }
		public static RequestPenguinExchangeOrder Deserialize(Stream stream) { return Serializer.Deserialize<RequestPenguinExchangeOrder>(stream); }
		public static RequestPenguinExchangeOrder Deserialize(Stream stream, RequestPenguinExchangeOrder instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestPenguinSkipTimeCancelOrder
	{
		[ProtoMember(1)] public int OrderId { get; set; }
		public static void Serialize(Stream stream, RequestPenguinSkipTimeCancelOrder instance) { Serializer.Serialize(stream, instance); }
		public static RequestPenguinSkipTimeCancelOrder Deserialize(Stream stream) { return Serializer.Deserialize<RequestPenguinSkipTimeCancelOrder>(stream); }
		public static RequestPenguinSkipTimeCancelOrder Deserialize(Stream stream, RequestPenguinSkipTimeCancelOrder instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// No members: Serialize writes zero bytes and Deserialize of an empty stream returns a fresh
	/// instance, so the message type itself is the whole request.
	/// </summary>
	[ProtoContract]
	public class RequestPenguinUpdateOrder
	{
		public static void Serialize(Stream stream, RequestPenguinUpdateOrder instance) { Serializer.Serialize(stream, instance); }
		public static RequestPenguinUpdateOrder Deserialize(Stream stream) { return Serializer.Deserialize<RequestPenguinUpdateOrder>(stream); }
		public static RequestPenguinUpdateOrder Deserialize(Stream stream, RequestPenguinUpdateOrder instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestPlayFishing
	{
		/// <summary>
		/// The same two fields reappear in ResponsePlayFishing at tags 2 and 3, not 1 and 2,
		/// because tag 1 there holds Result. Tag numbers are set per contract, not shared across
		/// types.
		/// </summary>
		[ProtoMember(1)] public int IdExchange { get; set; }
		[ProtoMember(2)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestPlayFishing instance) { Serializer.Serialize(stream, instance); }
		public static RequestPlayFishing Deserialize(Stream stream) { return Serializer.Deserialize<RequestPlayFishing>(stream); }
		public static RequestPlayFishing Deserialize(Stream stream, RequestPlayFishing instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponsePenguinCancelOrder
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int OrderId { get; set; }
		/// <summary>
		/// Starts empty, so a response with no orders reads back as an empty list, not null; the
		/// cancel, exchange, skip-time and update responses all hold their order list this way.
		/// </summary>
		[ProtoMember(3)] public List<MsgPenguinOrder> PenguinOrder { get; set; } = new List<MsgPenguinOrder>();
		public static void Serialize(Stream stream, ResponsePenguinCancelOrder instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePenguinCancelOrder Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePenguinCancelOrder>(stream); }
		public static ResponsePenguinCancelOrder Deserialize(Stream stream, ResponsePenguinCancelOrder instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponsePenguinExchangeOrder
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int OrderId { get; set; }
		[ProtoMember(3)] public List<MsgPenguinOrder> PenguinOrder { get; set; } = new List<MsgPenguinOrder>();
		/// <summary>
		/// ItemSource is repeated while ItemDes is a single nested MsgItem, which is null after
		/// reading if the sender left it unset.
		/// </summary>
		[ProtoMember(4)] public List<MsgItem> ItemSource { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public MsgItem ItemDes { get; set; }
		public static void Serialize(Stream stream, ResponsePenguinExchangeOrder instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePenguinExchangeOrder Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePenguinExchangeOrder>(stream); }
		public static ResponsePenguinExchangeOrder Deserialize(Stream stream, ResponsePenguinExchangeOrder instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponsePenguinSkipTimeCancelOrder
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int OrderId { get; set; }
		[ProtoMember(3)] public List<MsgPenguinOrder> PenguinOrder { get; set; } = new List<MsgPenguinOrder>();
		/// <summary>
		/// Single nested MsgItem; null after reading when the payload leaves it out.
		/// </summary>
		[ProtoMember(4)] public MsgItem PriceDiamond { get; set; }
		public static void Serialize(Stream stream, ResponsePenguinSkipTimeCancelOrder instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePenguinSkipTimeCancelOrder Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePenguinSkipTimeCancelOrder>(stream); }
		public static ResponsePenguinSkipTimeCancelOrder Deserialize(Stream stream, ResponsePenguinSkipTimeCancelOrder instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponsePenguinUpdateOrder
	{
		/// <summary>
		/// The only member of the update response, so an update that returns no orders serializes
		/// to zero bytes.
		/// </summary>
		[ProtoMember(1)] public List<MsgPenguinOrder> PenguinOrder { get; set; } = new List<MsgPenguinOrder>();
		public static void Serialize(Stream stream, ResponsePenguinUpdateOrder instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePenguinUpdateOrder Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePenguinUpdateOrder>(stream); }
		public static ResponsePenguinUpdateOrder Deserialize(Stream stream, ResponsePenguinUpdateOrder instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponsePlayFishing
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int IdExchange { get; set; }
		[ProtoMember(3)] public MoneyType MoneyType { get; set; }
		/// <summary>
		/// Fish is a nested MsgItem and is null when absent. FishWeight is an int and TotalWeight a
		/// long; both are varints and differ only in range.
		/// </summary>
		[ProtoMember(4)] public MsgItem Fish { get; set; }
		[ProtoMember(5)] public int FishWeight { get; set; }
		[ProtoMember(6)] public long TotalWeight { get; set; }
		[ProtoMember(7)] public int LastFishing { get; set; }
		[ProtoMember(8)] public List<MsgItem> ListItemsSource { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponsePlayFishing instance) { Serializer.Serialize(stream, instance); }
		public static ResponsePlayFishing Deserialize(Stream stream) { return Serializer.Deserialize<ResponsePlayFishing>(stream); }
		public static ResponsePlayFishing Deserialize(Stream stream, ResponsePlayFishing instance) { return Serializer.Merge(stream, instance); }
	}
}
