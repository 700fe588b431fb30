/*
 * Protocol Buffers messages for a mystery chest feature, mapped with protobuf-net attributes. The
 * Const classes and their List wrappers hold chest and mission definitions, and
 * MsgUserMysteryChest holds one player's chest state. The remaining classes form six
 * request/response pairs, and every response has a ResponseCode Result at tag 1 and a
 * MsgUserMysteryChest snapshot. Every request and response class has the same three static
 * helpers, which pass straight to Serializer: one writes an instance, one reads a new instance,
 * and one merges stream data into an existing instance.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// Chest definition. The ProtoMember numbers, not the property names, identify fields on the
	/// wire, so renaming a property is harmless but renumbering breaks data written with the old
	/// tags.
	/// </summary>
	[ProtoContract]
	public class MsgMysteryChestConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		/// <summary>
		/// List properties start as empty lists, so a chest read from a stream with no gift entries
		/// still has non-null Gifts and LuckyGifts.
		/// </summary>
		[ProtoMember(2)] public List<MsgLuckyItem> Gifts { get; set; } = new List<MsgLuckyItem>();
		[ProtoMember(3)] public List<MsgLuckyItem> LuckyGifts { get; set; } = new List<MsgLuckyItem>();
		[ProtoMember(4)] public int GloveRequire { get; set; }
	}

	/// <summary>
	/// Wrapper that holds all chest definitions as one repeated field at tag 1.
	/// </summary>
	[ProtoContract]
	public class MsgMysteryChestConstList
	{
		[ProtoMember(1)] public List<MsgMysteryChestConst> MysteryChestConst { get; set; } = new List<MsgMysteryChestConst>();
	}

	/// <summary>
	/// Mission definition: an id, a Condition number, a list of MsgItem and a RequiredLevel, all
	/// plain values with no checks here.
	/// </summary>
	[ProtoContract]
	public class MsgMysteryChestMissionConst
	{
		[ProtoMember(1)] public int Id { get; set; }
		[ProtoMember(2)] public int Condition { get; set; }
		[ProtoMember(3)] public List<MsgItem> Items { get; set; } = new List<MsgItem>();
		[ProtoMember(4)] public int RequiredLevel { get; set; }
	}

	[ProtoContract]
	public class MsgMysteryChestMissionConstList
	{
		[ProtoMember(1)] public List<MsgMysteryChestMissionConst> MysteryChestMissionConst { get; set; } = new List<MsgMysteryChestMissionConst>();
	}

	/// <summary>
	/// One player's chest state. ChestType and GloveCount are plain ints with no range checks here,
	/// and the two int lists start empty rather than null.
	/// </summary>
	[ProtoContract]
	public class MsgUserMysteryChest
	{
		[ProtoMember(1)] public List<int> ListMissionComplete { get; set; } = new List<int>();
		[ProtoMember(2)] public List<int> ListMissionCount { get; set; } = new List<int>();
		[ProtoMember(3)] public int ChestType { get; set; }
		[ProtoMember(4)] public int GloveCount { get; set; }
	}

	/// <summary>
	/// Request with no fields, so it serializes to an empty message; sending it is the whole
	/// request.
	/// </summary>
	[ProtoContract]
	public class RequestListMissionComplete
	{
		public static void Serialize(Stream stream, RequestListMissionComplete instance) { Serializer.Serialize(stream, instance); }
		public static RequestListMissionComplete Deserialize(Stream stream) { return Serializer.Deserialize<RequestListMissionComplete>(stream); }
		/// <summary>
		/// This overload merges into the given instance: scalar fields present in the stream
		/// overwrite it, repeated fields are appended to its lists, and the same object is
		/// returned.
		/// </summary>
		public static RequestListMissionComplete Deserialize(Stream stream, RequestListMissionComplete instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Reply to the mission list request; UserMysteryChest has no initializer, so it stays null
	/// when the stream lacks tag 2.
	/// </summary>
	[ProtoContract]
	public class ResponseListMissionComplete
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgUserMysteryChest UserMysteryChest { get; set; }
		public static void Serialize(Stream stream, ResponseListMissionComplete instance) { Serializer.Serialize(stream, instance); }
		public static ResponseListMissionComplete Deserialize(Stream stream) { return Serializer.Deserialize<ResponseListMissionComplete>(stream); }
		public static ResponseListMissionComplete Deserialize(Stream stream, ResponseListMissionComplete instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Asks for gloves from one mission, chosen by MissionIndex; the response echoes this index at
	/// tag 2.
	/// </summary>
	[ProtoContract]
	public class RequestGetGloves
	{
		[ProtoMember(1)] public int MissionIndex { get; set; }
		public static void Serialize(Stream stream, RequestGetGloves instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetGloves Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetGloves>(stream); }
		public static RequestGetGloves Deserialize(Stream stream, RequestGetGloves instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseGetGloves
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int MissionIndex { get; set; }
		[ProtoMember(3)] public MsgUserMysteryChest UserMysteryChest { get; set; }
		public static void Serialize(Stream stream, ResponseGetGloves instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetGloves Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetGloves>(stream); }
		public static ResponseGetGloves Deserialize(Stream stream, ResponseGetGloves instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Its bytes are identical to those of the other empty requests, so which request it is cannot
	/// be read from the payload alone.
	/// </summary>
	[ProtoContract]
	public class RequestMysteryChestUpdateStatus
	{
		public static void Serialize(Stream stream, RequestMysteryChestUpdateStatus instance) { Serializer.Serialize(stream, instance); }
		public static RequestMysteryChestUpdateStatus Deserialize(Stream stream) { return Serializer.Deserialize<RequestMysteryChestUpdateStatus>(stream); }
		public static RequestMysteryChestUpdateStatus Deserialize(Stream stream, RequestMysteryChestUpdateStatus instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseMysteryChestUpdateStatus
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgUserMysteryChest UserMysteryChest { get; set; }
		public static void Serialize(Stream stream, ResponseMysteryChestUpdateStatus instance) { Serializer.Serialize(stream, instance); }
		public static ResponseMysteryChestUpdateStatus Deserialize(Stream stream) { return Serializer.Deserialize<ResponseMysteryChestUpdateStatus>(stream); }
		public static ResponseMysteryChestUpdateStatus Deserialize(Stream stream, ResponseMysteryChestUpdateStatus instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Opens the chest of the given ChestType; the response repeats the type and lists the items in
	/// Items, along with the updated state.
	/// </summary>
	[ProtoContract]
	public class RequestOpenMysteryChest
	{
		[ProtoMember(1)] public int ChestType { get; set; }
		public static void Serialize(Stream stream, RequestOpenMysteryChest instance) { Serializer.Serialize(stream, instance); }
		public static RequestOpenMysteryChest Deserialize(Stream stream) { return Serializer.Deserialize<RequestOpenMysteryChest>(stream); }
		public static RequestOpenMysteryChest Deserialize(Stream stream, RequestOpenMysteryChest instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseOpenMysteryChest
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int ChestType { get; set; }
		/// <summary>
		/// Items starts empty, so a reply with no items yields an empty list rather than null.
		/// </summary>
		[ProtoMember(3)] public List<MsgItem> Items { get; set; } = new List<MsgItem>();
		[ProtoMember(4)] public MsgUserMysteryChest UserMysteryChest { get; set; }
		public static void Serialize(Stream stream, ResponseOpenMysteryChest instance) { Serializer.Serialize(stream, instance); }
		public static ResponseOpenMysteryChest Deserialize(Stream stream) { return Serializer.Deserialize<ResponseOpenMysteryChest>(stream); }
		public static ResponseOpenMysteryChest Deserialize(Stream stream, ResponseOpenMysteryChest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Upgrade request for a ChestType; the response carries only the result and the new state, not
	/// the type.
	/// </summary>
	[ProtoContract]
	public class RequestUpgradeMysteryChest
	{
		[ProtoMember(1)] public int ChestType { get; set; }
		public static void Serialize(Stream stream, RequestUpgradeMysteryChest instance) { Serializer.Serialize(stream, instance); }
		public static RequestUpgradeMysteryChest Deserialize(Stream stream) { return Serializer.Deserialize<RequestUpgradeMysteryChest>(stream); }
		public static RequestUpgradeMysteryChest Deserialize(Stream stream, RequestUpgradeMysteryChest instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseUpgradeMysteryChest
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgUserMysteryChest UserMysteryChest { get; set; }
		public static void Serialize(Stream stream, ResponseUpgradeMysteryChest instance) { Serializer.Serialize(stream, instance); }
		public static ResponseUpgradeMysteryChest Deserialize(Stream stream) { return Serializer.Deserialize<ResponseUpgradeMysteryChest>(stream); }
		public static ResponseUpgradeMysteryChest Deserialize(Stream stream, ResponseUpgradeMysteryChest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Cancel request with no fields; the response, like the others, returns the result code and
	/// the chest state.
	/// </summary>
	[ProtoContract]
	public class RequestCancelUpgradeMysteryChest
	{
		public static void Serialize(Stream stream, RequestCancelUpgradeMysteryChest instance) { Serializer.Serialize(stream, instance); }
		public static RequestCancelUpgradeMysteryChest Deserialize(Stream stream) { return Serializer.Deserialize<RequestCancelUpgradeMysteryChest>(stream); }
		public static RequestCancelUpgradeMysteryChest Deserialize(Stream stream, RequestCancelUpgradeMysteryChest instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseCancelUpgradeMysteryChest
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgUserMysteryChest UserMysteryChest { get; set; }
		public static void Serialize(Stream stream, ResponseCancelUpgradeMysteryChest instance) { Serializer.Serialize(stream, instance); }
		public static ResponseCancelUpgradeMysteryChest Deserialize(Stream stream) { return Serializer.Deserialize<ResponseCancelUpgradeMysteryChest>(stream); }
		public static ResponseCancelUpgradeMysteryChest Deserialize(Stream stream, ResponseCancelUpgradeMysteryChest instance) { return Serializer.Merge(stream, instance); }
	}
}
