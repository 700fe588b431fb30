/*
 * Protobuf-net contracts for mail: a mail record, MsgMail, and the request and response bodies
 * that carry mail ids, a user id, a notify code, attached items and invitation results. Each
 * top-level request or response type has three static helpers that forward to ProtoBuf.Serializer.
 * Serialize writes one message to a stream, the one-argument Deserialize builds a new instance,
 * and the two-argument Deserialize merges into an existing one. Messages are written without
 * length framing, so a read consumes the stream to its end and each stream must hold exactly one
 * message.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// Mail record with no stream helpers of its own; in this file it travels inside
	/// ResponseUserMailBox.Mail. Only the ProtoMember numbers reach the wire, so renumbering a
	/// member breaks payloads written with the old numbers.
	/// </summary>
	[ProtoContract]
	public class MsgMail
	{
		[ProtoMember(1)] public string MailId { get; set; }
		[ProtoMember(2)] public int Type { get; set; }
		[ProtoMember(3)] public int Status { get; set; }
		/// <summary>
		/// Enum members go on the wire as their numeric value. Protobuf-net leaves out zero-valued
		/// scalars such as a zero Type, Status or Action, and a reader then gets the same default,
		/// so zero and absent cannot be told apart.
		/// </summary>
		[ProtoMember(4)] public ActionType Action { get; set; }
		[ProtoMember(5)] public string SenderId { get; set; }
		[ProtoMember(6)] public AccountType SenderSnsType { get; set; }
		[ProtoMember(7)] public string SenderSnsId { get; set; }
		[ProtoMember(8)] public string UserName { get; set; }
		[ProtoMember(9)] public string UserAvatar { get; set; }
		[ProtoMember(10)] public string ReceiverId { get; set; }
		[ProtoMember(11)] public AccountType ReceiverSnsType { get; set; }
		[ProtoMember(12)] public string SnsId { get; set; }
		[ProtoMember(13)] public AccountType SnsType { get; set; }
		[ProtoMember(14)] public string MailText { get; set; }
		/// <summary>
		/// Starts as an empty list, so a mail with no items reads back as an empty list rather than
		/// null.
		/// </summary>
		[ProtoMember(15)] public List<MsgItem> MList { get; set; } = new List<MsgItem>();
		[ProtoMember(16)] public int SentTime { get; set; }
	}

	[ProtoContract]
	public class RequestUserMail
	{
		[ProtoMember(1)] public List<string> ListMailId { get; set; } = new List<string>();
		public static void Serialize(Stream stream, RequestUserMail instance) { Serializer.Serialize(stream, instance); }
		public static RequestUserMail Deserialize(Stream stream) { return Serializer.Deserialize<RequestUserMail>(stream); }
		/// <summary>
		/// Merge overwrites scalar members found in the stream and appends repeated ones. Merging a
		/// payload with ids a and b into an instance that already holds a gives a, a, b.
		/// </summary>
		public static RequestUserMail Deserialize(Stream stream, RequestUserMail instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestUserMailBox
	{
		[ProtoMember(1)] public string UserId { get; set; }
		public static void Serialize(Stream stream, RequestUserMailBox instance) { Serializer.Serialize(stream, instance); }
		public static RequestUserMailBox Deserialize(Stream stream) { return Serializer.Deserialize<RequestUserMailBox>(stream); }
		public static RequestUserMailBox Deserialize(Stream stream, RequestUserMailBox instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseMailNotify
	{
		[ProtoMember(1)] public int NotifyType { get; set; }
		public static void Serialize(Stream stream, ResponseMailNotify instance) { Serializer.Serialize(stream, instance); }
		public static ResponseMailNotify Deserialize(Stream stream) { return Serializer.Deserialize<ResponseMailNotify>(stream); }
		public static ResponseMailNotify Deserialize(Stream stream, ResponseMailNotify instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseUserMail
	{
		[ProtoMember(1)] public int Status { get; set; }
		[ProtoMember(2)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseUserMail instance) { Serializer.Serialize(stream, instance); }
		public static ResponseUserMail Deserialize(Stream stream) { return Serializer.Deserialize<ResponseUserMail>(stream); }
		public static ResponseUserMail Deserialize(Stream stream, ResponseUserMail instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseUserMailBox
	{
		[ProtoMember(1)] public List<MsgMail> Mail { get; set; } = new List<MsgMail>();
		public static void Serialize(Stream stream, ResponseUserMailBox instance) { Serializer.Serialize(stream, instance); }
		public static ResponseUserMailBox Deserialize(Stream stream) { return Serializer.Deserialize<ResponseUserMailBox>(stream); }
		public static ResponseUserMailBox Deserialize(Stream stream, ResponseUserMailBox instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class SendInvitationMail
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public string UserSnsId { get; set; }
		/// <summary>
		/// AccountType and FriendSnsId are independent repeated fields. Nothing here ties their
		/// lengths or positions together, so any pairing of entries is up to the code that fills
		/// them.
		/// </summary>
		[ProtoMember(3)] public List<AccountType> AccountType { get; set; } = new List<AccountType>();
		[ProtoMember(4)] public List<string> FriendSnsId { get; set; } = new List<string>();
		[ProtoMember(5)] public ActionType Action { get; set; }
		[ProtoMember(6)] public List<MsgItem> ItemList { get; set; } = new List<MsgItem>();
		/// <summary>
		/// Repeated enum field: each ResponseCode is written as its numeric value, one entry per
		/// element, and an empty list writes nothing.
		/// </summary>
		[ProtoMember(7)] public List<ResponseCode> Result { get; set; } = new List<ResponseCode>();
		public static void Serialize(Stream stream, SendInvitationMail instance) { Serializer.Serialize(stream, instance); }
		public static SendInvitationMail Deserialize(Stream stream) { return Serializer.Deserialize<SendInvitationMail>(stream); }
		public static SendInvitationMail Deserialize(Stream stream, SendInvitationMail instance) { return Serializer.Merge(stream, instance); }
	}
}
