/*
 * Protocol buffer contracts for the bird nest, read and written by protobuf-net. The request and
 * response types also carry a static Serialize and two Deserialize helpers; the overload that
 * takes an instance merges the stream into that object. RequestGetBirdNestInfo asks for the nest,
 * and ResponseGetBirdNestInfo returns the birds and the eggs in it. RequestExchangeBirdEgg sends a
 * nest key, and ResponseExchangeBirdEgg returns a result, a key and the gifts. The Const and
 * Define lists each wrap their repeated entries in one message.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	[ProtoContract]
	public class MsgBird
	{
		/// <summary>
		/// The ProtoMember numbers are the field tags on the wire: renumbering or reusing one makes
		/// both sides read the wrong field.
		/// </summary>
		[ProtoMember(1)] public int BirdId { get; set; }
		[ProtoMember(2)] public long SpawningTime { get; set; }
		[ProtoMember(3)] public long ExpireTime { get; set; }
	}

	[ProtoContract]
	public class MsgBirdEgg
	{
		[ProtoMember(1)] public int BirdId { get; set; }
		[ProtoMember(2)] public long SpawningTime { get; set; }
	}

	[ProtoContract]
	public class MsgUserBirdNest
	{
		/// <summary>
		/// Lists start empty, so a message without entries decodes to an empty list, not null.
		/// </summary>
		[ProtoMember(1)] public List<MsgBirdEgg> Nest { get; set; } = new List<MsgBirdEgg>();
	}

	[ProtoContract]
	public class MsgBirdsConst
	{
		[ProtoMember(1)] public int BirdId { get; set; }
		[ProtoMember(2)] public long LifeTime { get; set; }
		/// <summary>
		/// SpawningTime is an int here but a long in MsgBird and MsgBirdEgg; each type is decoded
		/// by its own declared field type.
		/// </summary>
		[ProtoMember(3)] public int SpawningTime { get; set; }
	}

	[ProtoContract]
	public class MsgBirdGift
	{
		[ProtoMember(1)] public int BirdId { get; set; }
		[ProtoMember(2)] public int DiamondMin { get; set; }
		[ProtoMember(3)] public int DiamondMax { get; set; }
		[ProtoMember(4)] public List<MsgItem> GiftItems { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public List<MsgItem> SpecialGiftItems { get; set; } = new List<MsgItem>();
	}

	[ProtoContract]
	public class MsgBirdsConstList
	{
		[ProtoMember(1)] public List<MsgBirdsConst> Birds { get; set; } = new List<MsgBirdsConst>();
	}

	[ProtoContract]
	public class MsgBirdGiftConstList
	{
		[ProtoMember(1)] public List<MsgBirdGift> BirdGifts { get; set; } = new List<MsgBirdGift>();
	}

	[ProtoContract]
	public class MsgBirdDefineList
	{
		[ProtoMember(1)] public List<MsgConstantDefine> BirdDefine { get; set; } = new List<MsgConstantDefine>();
	}

	[ProtoContract]
	public class ResponseExchangeBirdEgg
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public string NestKey { get; set; }
		[ProtoMember(3)] public List<MsgItem> Gifts { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseExchangeBirdEgg instance) { Serializer.Serialize(stream, instance); }
		public static ResponseExchangeBirdEgg Deserialize(Stream stream) { return Serializer.Deserialize<ResponseExchangeBirdEgg>(stream); }
		/// <summary>
		/// Merge keeps the given instance: fields in the stream overwrite its scalars, and list
		/// entries are appended to the lists already there.
		/// </summary>
		public static ResponseExchangeBirdEgg Deserialize(Stream stream, ResponseExchangeBirdEgg instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestGetBirdNestInfo
	{
		/// <summary>
		/// It has no members, so the request is an empty message of zero bytes.
		/// </summary>
		public static void Serialize(Stream stream, RequestGetBirdNestInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetBirdNestInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetBirdNestInfo>(stream); }
		public static RequestGetBirdNestInfo Deserialize(Stream stream, RequestGetBirdNestInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseGetBirdNestInfo
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgBird> Birds { get; set; } = new List<MsgBird>();
		/// <summary>
		/// Nest has no initialiser, so it stays null when the reply has no nest field.
		/// </summary>
		[ProtoMember(3)] public MsgUserBirdNest Nest { get; set; }
		public static void Serialize(Stream stream, ResponseGetBirdNestInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetBirdNestInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetBirdNestInfo>(stream); }
		public static ResponseGetBirdNestInfo Deserialize(Stream stream, ResponseGetBirdNestInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class RequestExchangeBirdEgg
	{
		[ProtoMember(1)] public string NestKey { get; set; }
		public static void Serialize(Stream stream, RequestExchangeBirdEgg instance) { Serializer.Serialize(stream, instance); }
		public static RequestExchangeBirdEgg Deserialize(Stream stream) { return Serializer.Deserialize<RequestExchangeBirdEgg>(stream); }
		public static RequestExchangeBirdEgg Deserialize(Stream stream, RequestExchangeBirdEgg instance) { return Serializer.Merge(stream, instance); }
	}
}
