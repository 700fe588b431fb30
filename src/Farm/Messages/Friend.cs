/*
 * Defines the protobuf-net data contracts for the game's friend, gift and social-network messages,
 * and most Request classes have a Response class of matching name. Each class maps its properties
 * to numbered protobuf fields through ProtoMember, and the Request and Response classes add three
 * static helpers over protobuf-net's Serializer. Serialize writes an instance to a stream, the
 * one-argument Deserialize builds a new instance, and the two-argument Deserialize merges stream
 * data into an existing one. The small Msg shapes (gift, gift-visit entry, hire price, avatar,
 * gift box) are nested inside the requests and responses. A message is written with no length
 * prefix, so a stream being read must hold exactly one message.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Farm
{
	/// <summary>
	/// Has no members, so Serialize-style writing produces zero bytes, and any fields present when
	/// reading are skipped because the class has nowhere to store them.
	/// </summary>
	[ProtoContract]
	public class MsgFriend
	{
	}

	/// <summary>
	/// One gift entry, held singly as MsgUserGiftBox.DailyGift or in its GBox list, and returned in
	/// ResponseAcceptGift.Gift.
	/// </summary>
	[ProtoContract]
	public class MsgGift
	{
		/// <summary>
		/// An int, the same type as the GiftId in RequestAcceptGift, RequestRejectGift and
		/// RequestHireGiftBox, but narrower than the long GiftId of MsgGiftVisitConst. A value of
		/// zero is not written, so a reader cannot tell zero from an absent field.
		/// </summary>
		[ProtoMember(1)] public int GiftId { get; set; }
		/// <summary>
		/// A nested MsgItem. Null is not written, and reading leaves the property null rather than
		/// creating an empty item, so readers must check for null.
		/// </summary>
		[ProtoMember(2)] public MsgItem MGift { get; set; }
		[ProtoMember(3)] public string SenderAvatar { get; set; }
	}

	/// <summary>
	/// Entry type for the GiftsList of RequestGiftFriend, ResponseGiftFriend and ResponseListGift,
	/// so the same shape goes out in a request and comes back in both responses.
	/// </summary>
	[ProtoContract]
	public class MsgGiftVisitConst
	{
		/// <summary>
		/// A long, so it can hold ids above int range. Those ids do not fit the int GiftId carried
		/// by MsgGift and by the accept, reject and hire requests.
		/// </summary>
		[ProtoMember(1)] public long GiftId { get; set; }
		[ProtoMember(2)] public MsgItem Gift { get; set; }
		/// <summary>
		/// A bool that is written only when true. An absent field and false read back the same way.
		/// </summary>
		[ProtoMember(3)] public bool IsReturn { get; set; }
		[ProtoMember(4)] public int Level { get; set; }
	}

	/// <summary>
	/// Used singly as RequestHireGiftBox.HirePrice and as the HirePriceList of ResponseGiftBox.
	/// </summary>
	[ProtoContract]
	public class MsgHireGiftConst
	{
		[ProtoMember(1)] public MsgItem Currency { get; set; }
		/// <summary>
		/// A long with the same wire tag rules as the other numbers: zero is not written and reads
		/// back as zero.
		/// </summary>
		[ProtoMember(2)] public long TimeSec { get; set; }
	}

	/// <summary>
	/// Avatar record listed in RequestGetFriendInfo.Friends, ResponseGetFriendInfo.Friends and
	/// ResponseGetStrangerFriend.Strangers. Its nine fields are numbered 1 to 9 in declaration
	/// order, and peers reading the bytes depend on those numbers, not on the property names.
	/// </summary>
	[ProtoContract]
	public class MsgUserAvatar
	{
		[ProtoMember(1)] public string UserId { get; set; }
		/// <summary>
		/// An enum field. Its numeric value travels on the wire, so reordering or renumbering the
		/// enum's members changes what older peers read.
		/// </summary>
		[ProtoMember(2)] public AccountType AccountType { get; set; }
		[ProtoMember(3)] public string SnsId { get; set; }
		/// <summary>
		/// An int, the same type as the FriendCode sent in the friend action requests. A negative
		/// value is encoded as a ten-byte varint, so -1 takes ten bytes where 1 takes one.
		/// </summary>
		[ProtoMember(4)] public int FriendCode { get; set; }
		[ProtoMember(5)] public string DisplayName { get; set; }
		[ProtoMember(6)] public string Avatar { get; set; }
		[ProtoMember(7)] public int Level { get; set; }
		/// <summary>
		/// Exp and Gold are longs, so values above int range survive a round trip here, unlike the
		/// int Level.
		/// </summary>
		[ProtoMember(8)] public long Exp { get; set; }
		[ProtoMember(9)] public long Gold { get; set; }
	}

	[ProtoContract]
	public class MsgUserGiftBox
	{
		/// <summary>
		/// Initialised to an empty list, so the property is non-null after construction and after
		/// Deserialize even when no gifts were sent. Merging appends the incoming gifts, so merging
		/// three gifts into a box that already holds two leaves five.
		/// </summary>
		[ProtoMember(1)] public List<MsgGift> GBox { get; set; } = new List<MsgGift>();
		/// <summary>
		/// A single gift kept apart from GBox. It is null when not sent, and merging combines its
		/// fields with any gift already present.
		/// </summary>
		[ProtoMember(2)] public MsgGift DailyGift { get; set; }
	}

	/// <summary>
	/// Field layout shared with RequestRejectGift: UserId at tag 1 and an int GiftId at tag 2.
	/// </summary>
	[ProtoContract]
	public class RequestAcceptGift
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public int GiftId { get; set; }
		/// <summary>
		/// Writes only fields with a non-default value, with no length prefix. An instance with a
		/// null UserId and GiftId 0 therefore writes zero bytes.
		/// </summary>
		public static void Serialize(Stream stream, RequestAcceptGift instance) { Serializer.Serialize(stream, instance); }
		/// <summary>
		/// Reads until the end of the stream, so a stream holding two messages back to back yields
		/// one instance with the later values winning.
		/// </summary>
		public static RequestAcceptGift Deserialize(Stream stream) { return Serializer.Deserialize<RequestAcceptGift>(stream); }
		/// <summary>
		/// Reads into the given instance and returns it. Fields present in the stream overwrite,
		/// absent fields stay as they were, and list fields append. An instance with UserId "a" and
		/// GiftId 5, merged with a stream holding only GiftId 7, becomes UserId "a" with GiftId 7.
		/// </summary>
		public static RequestAcceptGift Deserialize(Stream stream, RequestAcceptGift instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries both the user and the friend id, plus a currency category and amount.
	/// </summary>
	[ProtoContract]
	public class RequestAcceptGiftChest
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public string FriendId { get; set; }
		/// <summary>
		/// CurrencyCat and CurrencyAmount use the same names and int type as tags 2 and 3 of
		/// ResponseAcceptGiftChest, where they sit after the Result at tag 1.
		/// </summary>
		[ProtoMember(3)] public int CurrencyCat { get; set; }
		[ProtoMember(4)] public int CurrencyAmount { get; set; }
		public static void Serialize(Stream stream, RequestAcceptGiftChest instance) { Serializer.Serialize(stream, instance); }
		public static RequestAcceptGiftChest Deserialize(Stream stream) { return Serializer.Deserialize<RequestAcceptGiftChest>(stream); }
		public static RequestAcceptGiftChest Deserialize(Stream stream, RequestAcceptGiftChest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Five string and enum fields. Any of them left null or at the enum's zero value is not
	/// written.
	/// </summary>
	[ProtoContract]
	public class RequestFaceBookPushFeed
	{
		[ProtoMember(1)] public string FacebookId { get; set; }
		[ProtoMember(2)] public string AccessToken { get; set; }
		/// <summary>
		/// Uses the same ActionType enum as RequestInviteFriend, RequestZaloPushFeed,
		/// RequestRewardFaceBookInvite and ResponseZaloPushFeed.
		/// </summary>
		[ProtoMember(3)] public ActionType Action { get; set; }
		[ProtoMember(4)] public string Message { get; set; }
		[ProtoMember(5)] public string ImageName { get; set; }
		public static void Serialize(Stream stream, RequestFaceBookPushFeed instance) { Serializer.Serialize(stream, instance); }
		public static RequestFaceBookPushFeed Deserialize(Stream stream) { return Serializer.Deserialize<RequestFaceBookPushFeed>(stream); }
		public static RequestFaceBookPushFeed Deserialize(Stream stream, RequestFaceBookPushFeed instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// The friend action requests share FriendCode and FriendGardenID fields, but under different
	/// tag numbers. FriendCode is tag 2 here and tag 3 in RequestFriendPutWorm, so bytes written
	/// for one class cannot be read as another.
	/// </summary>
	[ProtoContract]
	public class RequestFriendCatchBug
	{
		[ProtoMember(1)] public string FriendId { get; set; }
		[ProtoMember(2)] public int FriendCode { get; set; }
		[ProtoMember(3)] public int FriendGardenID { get; set; }
		/// <summary>
		/// Slot id for the action. The matching ResponseFriendCatchBug returns a SlotId at its tag
		/// 3.
		/// </summary>
		[ProtoMember(4)] public int SlotId { get; set; }
		public static void Serialize(Stream stream, RequestFriendCatchBug instance) { Serializer.Serialize(stream, instance); }
		public static RequestFriendCatchBug Deserialize(Stream stream) { return Serializer.Deserialize<RequestFriendCatchBug>(stream); }
		public static RequestFriendCatchBug Deserialize(Stream stream, RequestFriendCatchBug instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Names its slot OwnerSlotId, the same name the response uses at tag 3, and adds a requested
	/// CollectAmount.
	/// </summary>
	[ProtoContract]
	public class RequestFriendCollectGold
	{
		[ProtoMember(1)] public string OwnerId { get; set; }
		[ProtoMember(2)] public int FriendCode { get; set; }
		[ProtoMember(3)] public int FriendGardenID { get; set; }
		[ProtoMember(4)] public int OwnerSlotId { get; set; }
		/// <summary>
		/// An int, while ResponseFriendCollectGold reports CollectedGold as a long.
		/// </summary>
		[ProtoMember(5)] public int CollectAmount { get; set; }
		public static void Serialize(Stream stream, RequestFriendCollectGold instance) { Serializer.Serialize(stream, instance); }
		public static RequestFriendCollectGold Deserialize(Stream stream) { return Serializer.Deserialize<RequestFriendCollectGold>(stream); }
		public static RequestFriendCollectGold Deserialize(Stream stream, RequestFriendCollectGold instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Chooses a bonus by BonusIndex and a MoneyType enum. The response carries only a Result.
	/// </summary>
	[ProtoContract]
	public class RequestFriendGetBonus
	{
		[ProtoMember(1)] public string FriendId { get; set; }
		[ProtoMember(2)] public int FriendCode { get; set; }
		/// <summary>
		/// Index zero is not written and reads back as zero, the same as an absent field.
		/// </summary>
		[ProtoMember(3)] public int BonusIndex { get; set; }
		[ProtoMember(4)] public MoneyType MoneyType { get; set; }
		public static void Serialize(Stream stream, RequestFriendGetBonus instance) { Serializer.Serialize(stream, instance); }
		public static RequestFriendGetBonus Deserialize(Stream stream) { return Serializer.Deserialize<RequestFriendGetBonus>(stream); }
		public static RequestFriendGetBonus Deserialize(Stream stream, RequestFriendGetBonus instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same five fields and tag numbers as RequestFriendWaterPlant, so each type can read the
	/// other's bytes field for field.
	/// </summary>
	[ProtoContract]
	public class RequestFriendPutWorm
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public string FriendId { get; set; }
		[ProtoMember(3)] public int FriendCode { get; set; }
		[ProtoMember(4)] public int FriendGardenID { get; set; }
		[ProtoMember(5)] public int SlotId { get; set; }
		public static void Serialize(Stream stream, RequestFriendPutWorm instance) { Serializer.Serialize(stream, instance); }
		public static RequestFriendPutWorm Deserialize(Stream stream) { return Serializer.Deserialize<RequestFriendPutWorm>(stream); }
		public static RequestFriendPutWorm Deserialize(Stream stream, RequestFriendPutWorm instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Identifies both the helper and the owner by id, unlike the other friend actions, which carry
	/// one or two of UserId and FriendId.
	/// </summary>
	[ProtoContract]
	public class RequestFriendSprayPest
	{
		[ProtoMember(1)] public string HelperId { get; set; }
		[ProtoMember(2)] public string OwnerId { get; set; }
		[ProtoMember(3)] public int FriendCode { get; set; }
		[ProtoMember(4)] public int FriendGardenID { get; set; }
		[ProtoMember(5)] public int OwnerSlotId { get; set; }
		/// <summary>
		/// An int field, not an enum, so any int value passes through unchecked by the contract.
		/// </summary>
		[ProtoMember(6)] public int HelperSpayType { get; set; }
		public static void Serialize(Stream stream, RequestFriendSprayPest instance) { Serializer.Serialize(stream, instance); }
		public static RequestFriendSprayPest Deserialize(Stream stream) { return Serializer.Deserialize<RequestFriendSprayPest>(stream); }
		public static RequestFriendSprayPest Deserialize(Stream stream, RequestFriendSprayPest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Names the friend to visit by FriendId, FriendCode and FriendGardenID. The reply,
	/// ResponseFriendVisit, returns a FriendId at its tag 2 together with the garden and pet data.
	/// </summary>
	[ProtoContract]
	public class RequestFriendVisit
	{
		[ProtoMember(1)] public string FriendId { get; set; }
		[ProtoMember(2)] public int FriendCode { get; set; }
		[ProtoMember(3)] public int FriendGardenID { get; set; }
		public static void Serialize(Stream stream, RequestFriendVisit instance) { Serializer.Serialize(stream, instance); }
		public static RequestFriendVisit Deserialize(Stream stream) { return Serializer.Deserialize<RequestFriendVisit>(stream); }
		public static RequestFriendVisit Deserialize(Stream stream, RequestFriendVisit instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Mirrors RequestFriendPutWorm field for field. Its response is smaller and has no
	/// ActionResult or losses.
	/// </summary>
	[ProtoContract]
	public class RequestFriendWaterPlant
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public string FriendId { get; set; }
		[ProtoMember(3)] public int FriendCode { get; set; }
		[ProtoMember(4)] public int FriendGardenID { get; set; }
		[ProtoMember(5)] public int SlotId { get; set; }
		public static void Serialize(Stream stream, RequestFriendWaterPlant instance) { Serializer.Serialize(stream, instance); }
		public static RequestFriendWaterPlant Deserialize(Stream stream) { return Serializer.Deserialize<RequestFriendWaterPlant>(stream); }
		public static RequestFriendWaterPlant Deserialize(Stream stream, RequestFriendWaterPlant instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Holds a list of avatars plus a Finish flag. Finish is written only when true.
	/// </summary>
	[ProtoContract]
	public class RequestGetFriendInfo
	{
		/// <summary>
		/// Non-null after construction. Merging a second batch of friends appends to the first, so
		/// merging two messages of 50 avatars each leaves 100.
		/// </summary>
		[ProtoMember(1)] public List<MsgUserAvatar> Friends { get; set; } = new List<MsgUserAvatar>();
		[ProtoMember(2)] public bool Finish { get; set; }
		public static void Serialize(Stream stream, RequestGetFriendInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetFriendInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetFriendInfo>(stream); }
		public static RequestGetFriendInfo Deserialize(Stream stream, RequestGetFriendInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Four display-name and avatar strings, any of which may be null because null strings are not
	/// written.
	/// </summary>
	[ProtoContract]
	public class RequestGetSnsInfo
	{
		[ProtoMember(1)] public string FacebookDisplayname { get; set; }
		[ProtoMember(2)] public string FacebookAvatar { get; set; }
		[ProtoMember(3)] public string ZaloDisplayname { get; set; }
		[ProtoMember(4)] public string ZaloAvatar { get; set; }
		public static void Serialize(Stream stream, RequestGetSnsInfo instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetSnsInfo Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetSnsInfo>(stream); }
		public static RequestGetSnsInfo Deserialize(Stream stream, RequestGetSnsInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries only a UserId. ResponseGiftBox returns the box and the list of hire prices.
	/// </summary>
	[ProtoContract]
	public class RequestGiftBox
	{
		[ProtoMember(1)] public string UserId { get; set; }
		public static void Serialize(Stream stream, RequestGiftBox instance) { Serializer.Serialize(stream, instance); }
		public static RequestGiftBox Deserialize(Stream stream) { return Serializer.Deserialize<RequestGiftBox>(stream); }
		public static RequestGiftBox Deserialize(Stream stream, RequestGiftBox instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Sends sender details and a list of MsgGiftVisitConst. ResponseGiftFriend returns a Result
	/// and a GiftsList of the same entry type.
	/// </summary>
	[ProtoContract]
	public class RequestGiftFriend
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public string FriendId { get; set; }
		[ProtoMember(3)] public string UserName { get; set; }
		[ProtoMember(4)] public string UserAvar { get; set; }
		[ProtoMember(5)] public string UserSnsId { get; set; }
		[ProtoMember(6)] public AccountType FriendSnsType { get; set; }
		/// <summary>
		/// Starts empty. A request with no gifts writes nothing for tag 7, and reading it back
		/// still gives an empty, non-null list.
		/// </summary>
		[ProtoMember(7)] public List<MsgGiftVisitConst> GiftsList { get; set; } = new List<MsgGiftVisitConst>();
		public static void Serialize(Stream stream, RequestGiftFriend instance) { Serializer.Serialize(stream, instance); }
		public static RequestGiftFriend Deserialize(Stream stream) { return Serializer.Deserialize<RequestGiftFriend>(stream); }
		public static RequestGiftFriend Deserialize(Stream stream, RequestGiftFriend instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Holds a list of mail and an int Status. Status zero is not written.
	/// </summary>
	[ProtoContract]
	public class RequestHelpFromFriend
	{
		[ProtoMember(1)] public List<MsgMail> Mail { get; set; } = new List<MsgMail>();
		[ProtoMember(2)] public int Status { get; set; }
		public static void Serialize(Stream stream, RequestHelpFromFriend instance) { Serializer.Serialize(stream, instance); }
		public static RequestHelpFromFriend Deserialize(Stream stream) { return Serializer.Deserialize<RequestHelpFromFriend>(stream); }
		public static RequestHelpFromFriend Deserialize(Stream stream, RequestHelpFromFriend instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Names the gift by int GiftId and carries the chosen hire price as a nested MsgHireGiftConst.
	/// </summary>
	[ProtoContract]
	public class RequestHireGiftBox
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public int GiftId { get; set; }
		/// <summary>
		/// Null when not set, and a null value is not written, so a reader gets null.
		/// </summary>
		[ProtoMember(3)] public MsgHireGiftConst HirePrice { get; set; }
		public static void Serialize(Stream stream, RequestHireGiftBox instance) { Serializer.Serialize(stream, instance); }
		public static RequestHireGiftBox Deserialize(Stream stream) { return Serializer.Deserialize<RequestHireGiftBox>(stream); }
		public static RequestHireGiftBox Deserialize(Stream stream, RequestHireGiftBox instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Combines Zalo ids, a list of friend ids, a message, mail and flags. Its two list fields
	/// start empty, so they are never null after reading.
	/// </summary>
	[ProtoContract]
	public class RequestInviteFriend
	{
		[ProtoMember(1)] public string UserZaloId { get; set; }
		[ProtoMember(2)] public string ZaloVerifierCode { get; set; }
		/// <summary>
		/// Each string is a separate repeated entry in order. Merging appends, so merging two ids
		/// into a request that already has three leaves five.
		/// </summary>
		[ProtoMember(3)] public List<string> FriendZaloId { get; set; } = new List<string>();
		[ProtoMember(4)] public string Message { get; set; }
		[ProtoMember(5)] public bool IsNotify { get; set; }
		[ProtoMember(6)] public List<MsgMail> ListMail { get; set; } = new List<MsgMail>();
		[ProtoMember(7)] public ActionType Action { get; set; }
		[ProtoMember(8)] public string ImageName { get; set; }
		/// <summary>
		/// A bool written only when true, like IsNotify at tag 5.
		/// </summary>
		[ProtoMember(9)] public bool IsInGame { get; set; }
		public static void Serialize(Stream stream, RequestInviteFriend instance) { Serializer.Serialize(stream, instance); }
		public static RequestInviteFriend Deserialize(Stream stream) { return Serializer.Deserialize<RequestInviteFriend>(stream); }
		public static RequestInviteFriend Deserialize(Stream stream, RequestInviteFriend instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries a UserId. ResponseListGift answers with a GiftsList.
	/// </summary>
	[ProtoContract]
	public class RequestListGift
	{
		[ProtoMember(1)] public string UserId { get; set; }
		public static void Serialize(Stream stream, RequestListGift instance) { Serializer.Serialize(stream, instance); }
		public static RequestListGift Deserialize(Stream stream) { return Serializer.Deserialize<RequestListGift>(stream); }
		public static RequestListGift Deserialize(Stream stream, RequestListGift instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries only a list of friend id strings. An empty list writes zero bytes.
	/// </summary>
	[ProtoContract]
	public class RequestNotifyFriend
	{
		[ProtoMember(1)] public List<string> FriendId { get; set; } = new List<string>();
		public static void Serialize(Stream stream, RequestNotifyFriend instance) { Serializer.Serialize(stream, instance); }
		public static RequestNotifyFriend Deserialize(Stream stream) { return Serializer.Deserialize<RequestNotifyFriend>(stream); }
		public static RequestNotifyFriend Deserialize(Stream stream, RequestNotifyFriend instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same layout as RequestAcceptGift. ResponseRejectGift returns a Result and the updated gift
	/// box.
	/// </summary>
	[ProtoContract]
	public class RequestRejectGift
	{
		[ProtoMember(1)] public string UserId { get; set; }
		[ProtoMember(2)] public int GiftId { get; set; }
		public static void Serialize(Stream stream, RequestRejectGift instance) { Serializer.Serialize(stream, instance); }
		public static RequestRejectGift Deserialize(Stream stream) { return Serializer.Deserialize<RequestRejectGift>(stream); }
		public static RequestRejectGift Deserialize(Stream stream, RequestRejectGift instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Pairs an action, a friend's Facebook id and a request id with a list of items.
	/// ResponseRewardFaceBookInvite carries a FacebookRequestId string back at its tag 2.
	/// </summary>
	[ProtoContract]
	public class RequestRewardFaceBookInvite
	{
		[ProtoMember(1)] public ActionType Action { get; set; }
		[ProtoMember(2)] public string FriendFacebookId { get; set; }
		[ProtoMember(3)] public string FacebookRequestId { get; set; }
		[ProtoMember(4)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, RequestRewardFaceBookInvite instance) { Serializer.Serialize(stream, instance); }
		public static RequestRewardFaceBookInvite Deserialize(Stream stream) { return Serializer.Deserialize<RequestRewardFaceBookInvite>(stream); }
		public static RequestRewardFaceBookInvite Deserialize(Stream stream, RequestRewardFaceBookInvite instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries eight account fields. AccountType and SnsId use the same names as tags 2 and 3 of
	/// ResponseSnsMapAccount.
	/// </summary>
	[ProtoContract]
	public class RequestSnsMapAccount
	{
		[ProtoMember(1)] public AccountType AccountType { get; set; }
		[ProtoMember(2)] public string SnsId { get; set; }
		[ProtoMember(3)] public string Avatar { get; set; }
		[ProtoMember(4)] public string DisplayName { get; set; }
		[ProtoMember(5)] public string ZaloVerifierCodeCode { get; set; }
		[ProtoMember(6)] public string Birthday { get; set; }
		/// <summary>
		/// An int, so zero is not written and cannot be told apart from an absent value.
		/// </summary>
		[ProtoMember(7)] public int Gender { get; set; }
		[ProtoMember(8)] public string Phonenumber { get; set; }
		public static void Serialize(Stream stream, RequestSnsMapAccount instance) { Serializer.Serialize(stream, instance); }
		public static RequestSnsMapAccount Deserialize(Stream stream) { return Serializer.Deserialize<RequestSnsMapAccount>(stream); }
		public static RequestSnsMapAccount Deserialize(Stream stream, RequestSnsMapAccount instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Shares tags 1 to 4 and 6 to 8 with RequestInviteFriend. Tag 5 differs: it holds a string
	/// UserGameId here but a bool IsNotify there.
	/// </summary>
	[ProtoContract]
	public class RequestZaloPushFeed
	{
		[ProtoMember(1)] public string UserZaloId { get; set; }
		[ProtoMember(2)] public string ZaloVerifierCode { get; set; }
		[ProtoMember(3)] public List<string> FriendZaloId { get; set; } = new List<string>();
		[ProtoMember(4)] public string Message { get; set; }
		[ProtoMember(5)] public string UserGameId { get; set; }
		[ProtoMember(6)] public List<MsgMail> ListMail { get; set; } = new List<MsgMail>();
		[ProtoMember(7)] public ActionType Action { get; set; }
		[ProtoMember(8)] public string ImageName { get; set; }
		public static void Serialize(Stream stream, RequestZaloPushFeed instance) { Serializer.Serialize(stream, instance); }
		public static RequestZaloPushFeed Deserialize(Stream stream) { return Serializer.Deserialize<RequestZaloPushFeed>(stream); }
		public static RequestZaloPushFeed Deserialize(Stream stream, RequestZaloPushFeed instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Responses put a ResponseCode Result at tag 1, except ResponseFaceBookPushFeed,
	/// ResponseGetFriendInfo, ResponseGiftBox and ResponseListGift, which have no Result. In
	/// ResponseInviteFriend and ResponseZaloPushFeed, Result is a list.
	/// </summary>
	[ProtoContract]
	public class ResponseAcceptGift
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgGift Gift { get; set; }
		/// <summary>
		/// Full gift box after the operation, null when not sent.
		/// </summary>
		[ProtoMember(3)] public MsgUserGiftBox GiftBox { get; set; }
		public static void Serialize(Stream stream, ResponseAcceptGift instance) { Serializer.Serialize(stream, instance); }
		public static ResponseAcceptGift Deserialize(Stream stream) { return Serializer.Deserialize<ResponseAcceptGift>(stream); }
		public static ResponseAcceptGift Deserialize(Stream stream, ResponseAcceptGift instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the currency fields at tags 2 and 3 and three item lists, each non-null after
	/// reading even when empty.
	/// </summary>
	[ProtoContract]
	public class ResponseAcceptGiftChest
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int CurrencyCat { get; set; }
		[ProtoMember(3)] public int CurrencyAmount { get; set; }
		[ProtoMember(4)] public List<MsgItem> RewardItems { get; set; } = new List<MsgItem>();
		/// <summary>
		/// A separate list from RewardItems and EventItem, each read and merged on its own.
		/// </summary>
		[ProtoMember(5)] public List<MsgItem> BonusIems { get; set; } = new List<MsgItem>();
		[ProtoMember(6)] public List<MsgItem> EventItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseAcceptGiftChest instance) { Serializer.Serialize(stream, instance); }
		public static ResponseAcceptGiftChest Deserialize(Stream stream) { return Serializer.Deserialize<ResponseAcceptGiftChest>(stream); }
		public static ResponseAcceptGiftChest Deserialize(Stream stream, ResponseAcceptGiftChest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Holds only a list of items. An empty response writes zero bytes.
	/// </summary>
	[ProtoContract]
	public class ResponseFaceBookPushFeed
	{
		[ProtoMember(1)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseFaceBookPushFeed instance) { Serializer.Serialize(stream, instance); }
		public static ResponseFaceBookPushFeed Deserialize(Stream stream) { return Serializer.Deserialize<ResponseFaceBookPushFeed>(stream); }
		public static ResponseFaceBookPushFeed Deserialize(Stream stream, ResponseFaceBookPushFeed instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// ResponseFriendCatchBug and ResponseFriendPutWorm have the same seven tags and types, so the
	/// bytes of either read cleanly into the other.
	/// </summary>
	[ProtoContract]
	public class ResponseFriendCatchBug
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		/// <summary>
		/// A FriendActionResult, separate from the ResponseCode at tag 1, so a reader checks both.
		/// </summary>
		[ProtoMember(2)] public FriendActionResult ActionResult { get; set; }
		[ProtoMember(3)] public int SlotId { get; set; }
		/// <summary>
		/// Owner's slot as a nested MsgGardenSlot, null when not sent.
		/// </summary>
		[ProtoMember(4)] public MsgGardenSlot OwnerSlot { get; set; }
		[ProtoMember(5)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		/// <summary>
		/// LostGold and LostLadyBug are longs. Zero is not written and reads back as zero.
		/// </summary>
		[ProtoMember(6)] public long LostGold { get; set; }
		[ProtoMember(7)] public long LostLadyBug { get; set; }
		public static void Serialize(Stream stream, ResponseFriendCatchBug instance) { Serializer.Serialize(stream, instance); }
		public static ResponseFriendCatchBug Deserialize(Stream stream) { return Serializer.Deserialize<ResponseFriendCatchBug>(stream); }
		public static ResponseFriendCatchBug Deserialize(Stream stream, ResponseFriendCatchBug instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same tags as the catch-bug response except tag 5, which here is a long CollectedGold instead
	/// of an item list.
	/// </summary>
	[ProtoContract]
	public class ResponseFriendCollectGold
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public FriendActionResult ActionResult { get; set; }
		[ProtoMember(3)] public int OwnerSlotId { get; set; }
		[ProtoMember(4)] public MsgGardenSlot OwnerSlot { get; set; }
		[ProtoMember(5)] public long CollectedGold { get; set; }
		[ProtoMember(6)] public long LostGold { get; set; }
		[ProtoMember(7)] public long LostLadyBug { get; set; }
		public static void Serialize(Stream stream, ResponseFriendCollectGold instance) { Serializer.Serialize(stream, instance); }
		public static ResponseFriendCollectGold Deserialize(Stream stream) { return Serializer.Deserialize<ResponseFriendCollectGold>(stream); }
		public static ResponseFriendCollectGold Deserialize(Stream stream, ResponseFriendCollectGold instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Contains only a Result. Whether zero bytes are written depends on whether the Result value
	/// counts as the default.
	/// </summary>
	[ProtoContract]
	public class ResponseFriendGetBonus
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		public static void Serialize(Stream stream, ResponseFriendGetBonus instance) { Serializer.Serialize(stream, instance); }
		public static ResponseFriendGetBonus Deserialize(Stream stream) { return Serializer.Deserialize<ResponseFriendGetBonus>(stream); }
		public static ResponseFriendGetBonus Deserialize(Stream stream, ResponseFriendGetBonus instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Identical in shape to ResponseFriendCatchBug.
	/// </summary>
	[ProtoContract]
	public class ResponseFriendPutWorm
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public FriendActionResult ActionResult { get; set; }
		[ProtoMember(3)] public int SlotId { get; set; }
		[ProtoMember(4)] public MsgGardenSlot OwnerSlot { get; set; }
		[ProtoMember(5)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		[ProtoMember(6)] public long LostGold { get; set; }
		[ProtoMember(7)] public long LostLadyBug { get; set; }
		public static void Serialize(Stream stream, ResponseFriendPutWorm instance) { Serializer.Serialize(stream, instance); }
		public static ResponseFriendPutWorm Deserialize(Stream stream) { return Serializer.Deserialize<ResponseFriendPutWorm>(stream); }
		public static ResponseFriendPutWorm Deserialize(Stream stream, ResponseFriendPutWorm instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the owner slot id and slot plus two item lists. It has no FriendActionResult field.
	/// </summary>
	[ProtoContract]
	public class ResponseFriendSprayPest
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int OwnerSlotId { get; set; }
		[ProtoMember(3)] public MsgGardenSlot OwnerSlot { get; set; }
		[ProtoMember(4)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		[ProtoMember(5)] public List<MsgItem> EventItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseFriendSprayPest instance) { Serializer.Serialize(stream, instance); }
		public static ResponseFriendSprayPest Deserialize(Stream stream) { return Serializer.Deserialize<ResponseFriendSprayPest>(stream); }
		public static ResponseFriendSprayPest Deserialize(Stream stream, ResponseFriendSprayPest instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// The largest response here, with eleven fields. It nests the indexer, garden, gift box and
	/// pet data, any of which may come back null.
	/// </summary>
	[ProtoContract]
	public class ResponseFriendVisit
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public string FriendId { get; set; }
		[ProtoMember(3)] public UserIndexerMsg Indexer { get; set; }
		[ProtoMember(4)] public MsgUserGarden Garden { get; set; }
		[ProtoMember(5)] public MsgUserGiftBox GiftBox { get; set; }
		/// <summary>
		/// HasDog and HasPetauto are separate bools beside the Pet and PetAuto objects. Nothing in
		/// this contract links each flag to whether its object is present.
		/// </summary>
		[ProtoMember(6)] public bool HasDog { get; set; }
		[ProtoMember(7)] public MsgPet Pet { get; set; }
		/// <summary>
		/// An int PetHouse at tag 8, separate from the MsgUserPetHouse Pets at tag 9.
		/// </summary>
		[ProtoMember(8)] public int PetHouse { get; set; }
		[ProtoMember(9)] public MsgUserPetHouse Pets { get; set; }
		[ProtoMember(10)] public bool HasPetauto { get; set; }
		[ProtoMember(11)] public MsgPetAuto PetAuto { get; set; }
		public static void Serialize(Stream stream, ResponseFriendVisit instance) { Serializer.Serialize(stream, instance); }
		public static ResponseFriendVisit Deserialize(Stream stream) { return Serializer.Deserialize<ResponseFriendVisit>(stream); }
		public static ResponseFriendVisit Deserialize(Stream stream, ResponseFriendVisit instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns a slot id, owner slot and item list. ResponseFriendPutWorm has the same Result,
	/// SlotId and OwnerSlot fields plus more.
	/// </summary>
	[ProtoContract]
	public class ResponseFriendWaterPlant
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public int SlotId { get; set; }
		[ProtoMember(3)] public MsgGardenSlot OwnerSlot { get; set; }
		[ProtoMember(4)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseFriendWaterPlant instance) { Serializer.Serialize(stream, instance); }
		public static ResponseFriendWaterPlant Deserialize(Stream stream) { return Serializer.Deserialize<ResponseFriendWaterPlant>(stream); }
		public static ResponseFriendWaterPlant Deserialize(Stream stream, ResponseFriendWaterPlant instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Holds only the avatar list. It has no Finish flag or Result, unlike the request of similar
	/// name.
	/// </summary>
	[ProtoContract]
	public class ResponseGetFriendInfo
	{
		[ProtoMember(1)] public List<MsgUserAvatar> Friends { get; set; } = new List<MsgUserAvatar>();
		public static void Serialize(Stream stream, ResponseGetFriendInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetFriendInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetFriendInfo>(stream); }
		public static ResponseGetFriendInfo Deserialize(Stream stream, ResponseGetFriendInfo instance) { return Serializer.Merge(stream, instance); }
	}

	[ProtoContract]
	public class ResponseGetSnsInfo
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		public static void Serialize(Stream stream, ResponseGetSnsInfo instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetSnsInfo Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetSnsInfo>(stream); }
		public static ResponseGetSnsInfo Deserialize(Stream stream, ResponseGetSnsInfo instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Gives the gift box and all hire price choices, and has no Result field.
	/// </summary>
	[ProtoContract]
	public class ResponseGiftBox
	{
		[ProtoMember(1)] public MsgUserGiftBox GiftBox { get; set; }
		/// <summary>
		/// Non-null after reading. Each MsgHireGiftConst entry can be sent back as
		/// RequestHireGiftBox.HirePrice.
		/// </summary>
		[ProtoMember(2)] public List<MsgHireGiftConst> HirePriceList { get; set; } = new List<MsgHireGiftConst>();
		public static void Serialize(Stream stream, ResponseGiftBox instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGiftBox Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGiftBox>(stream); }
		public static ResponseGiftBox Deserialize(Stream stream, ResponseGiftBox instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns a Result and the gift entries in the same MsgGiftVisitConst shape as the request.
	/// </summary>
	[ProtoContract]
	public class ResponseGiftFriend
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgGiftVisitConst> GiftsList { get; set; } = new List<MsgGiftVisitConst>();
		public static void Serialize(Stream stream, ResponseGiftFriend instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGiftFriend Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGiftFriend>(stream); }
		public static ResponseGiftFriend Deserialize(Stream stream, ResponseGiftFriend instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the user indexer alongside the gift box, both nested and possibly null.
	/// </summary>
	[ProtoContract]
	public class ResponseHireGiftBox
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public UserIndexerMsg Indexer { get; set; }
		[ProtoMember(3)] public MsgUserGiftBox GiftBox { get; set; }
		public static void Serialize(Stream stream, ResponseHireGiftBox instance) { Serializer.Serialize(stream, instance); }
		public static ResponseHireGiftBox Deserialize(Stream stream) { return Serializer.Deserialize<ResponseHireGiftBox>(stream); }
		public static ResponseHireGiftBox Deserialize(Stream stream, ResponseHireGiftBox instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Four independent lists. The contract keeps Result and FriendZaloId as separate lists, so any
	/// pairing by index depends on how they are filled.
	/// </summary>
	[ProtoContract]
	public class ResponseInviteFriend
	{
		/// <summary>
		/// A repeated enum. An empty list writes nothing and reads back empty.
		/// </summary>
		[ProtoMember(1)] public List<ResponseCode> Result { get; set; } = new List<ResponseCode>();
		[ProtoMember(2)] public List<string> FriendZaloId { get; set; } = new List<string>();
		[ProtoMember(3)] public List<MsgMail> ListMail { get; set; } = new List<MsgMail>();
		[ProtoMember(4)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseInviteFriend instance) { Serializer.Serialize(stream, instance); }
		public static ResponseInviteFriend Deserialize(Stream stream) { return Serializer.Deserialize<ResponseInviteFriend>(stream); }
		public static ResponseInviteFriend Deserialize(Stream stream, ResponseInviteFriend instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Holds only the gift list and has no Result.
	/// </summary>
	[ProtoContract]
	public class ResponseListGift
	{
		[ProtoMember(1)] public List<MsgGiftVisitConst> GiftsList { get; set; } = new List<MsgGiftVisitConst>();
		public static void Serialize(Stream stream, ResponseListGift instance) { Serializer.Serialize(stream, instance); }
		public static ResponseListGift Deserialize(Stream stream) { return Serializer.Deserialize<ResponseListGift>(stream); }
		public static ResponseListGift Deserialize(Stream stream, ResponseListGift instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Same Result and GiftBox tags as tags 1 and 3 of ResponseAcceptGift, but here the GiftBox
	/// sits at tag 2.
	/// </summary>
	[ProtoContract]
	public class ResponseRejectGift
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public MsgUserGiftBox GiftBox { get; set; }
		public static void Serialize(Stream stream, ResponseRejectGift instance) { Serializer.Serialize(stream, instance); }
		public static ResponseRejectGift Deserialize(Stream stream) { return Serializer.Deserialize<ResponseRejectGift>(stream); }
		public static ResponseRejectGift Deserialize(Stream stream, ResponseRejectGift instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries a Result and the FacebookRequestId string.
	/// </summary>
	[ProtoContract]
	public class ResponseRewardFaceBookInvite
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public string FacebookRequestId { get; set; }
		public static void Serialize(Stream stream, ResponseRewardFaceBookInvite instance) { Serializer.Serialize(stream, instance); }
		public static ResponseRewardFaceBookInvite Deserialize(Stream stream) { return Serializer.Deserialize<ResponseRewardFaceBookInvite>(stream); }
		public static ResponseRewardFaceBookInvite Deserialize(Stream stream, ResponseRewardFaceBookInvite instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries the account type and SnS id at the same names and types as the request, plus a
	/// nested PreviousIndexer that may be null.
	/// </summary>
	[ProtoContract]
	public class ResponseSnsMapAccount
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public AccountType AccountType { get; set; }
		[ProtoMember(3)] public string SnsId { get; set; }
		[ProtoMember(4)] public UserIndexerMsg PreviousIndexer { get; set; }
		public static void Serialize(Stream stream, ResponseSnsMapAccount instance) { Serializer.Serialize(stream, instance); }
		public static ResponseSnsMapAccount Deserialize(Stream stream) { return Serializer.Deserialize<ResponseSnsMapAccount>(stream); }
		public static ResponseSnsMapAccount Deserialize(Stream stream, ResponseSnsMapAccount instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Like ResponseInviteFriend, but with an ActionType at tag 2 that moves the later lists up one
	/// tag.
	/// </summary>
	[ProtoContract]
	public class ResponseZaloPushFeed
	{
		[ProtoMember(1)] public List<ResponseCode> Result { get; set; } = new List<ResponseCode>();
		[ProtoMember(2)] public ActionType Action { get; set; }
		[ProtoMember(3)] public List<string> FriendZaloId { get; set; } = new List<string>();
		[ProtoMember(4)] public List<MsgMail> ListMail { get; set; } = new List<MsgMail>();
		[ProtoMember(5)] public List<MsgItem> ListItem { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseZaloPushFeed instance) { Serializer.Serialize(stream, instance); }
		public static ResponseZaloPushFeed Deserialize(Stream stream) { return Serializer.Deserialize<ResponseZaloPushFeed>(stream); }
		public static ResponseZaloPushFeed Deserialize(Stream stream, ResponseZaloPushFeed instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Carries only the requesting UserId.
	/// </summary>
	[ProtoContract]
	public class RequestGetStrangerFriend
	{
		[ProtoMember(1)] public string UserId { get; set; }
		public static void Serialize(Stream stream, RequestGetStrangerFriend instance) { Serializer.Serialize(stream, instance); }
		public static RequestGetStrangerFriend Deserialize(Stream stream) { return Serializer.Deserialize<RequestGetStrangerFriend>(stream); }
		public static RequestGetStrangerFriend Deserialize(Stream stream, RequestGetStrangerFriend instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns the stranger avatars and an int VisitStrangerfriend along with the indexer.
	/// </summary>
	[ProtoContract]
	public class ResponseGetStrangerFriend
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public UserIndexerMsg Indexer { get; set; }
		/// <summary>
		/// Non-null after reading. Merge appends, so merging two batches combines their strangers.
		/// </summary>
		[ProtoMember(3)] public List<MsgUserAvatar> Strangers { get; set; } = new List<MsgUserAvatar>();
		[ProtoMember(4)] public int VisitStrangerfriend { get; set; }
		public static void Serialize(Stream stream, ResponseGetStrangerFriend instance) { Serializer.Serialize(stream, instance); }
		public static ResponseGetStrangerFriend Deserialize(Stream stream) { return Serializer.Deserialize<ResponseGetStrangerFriend>(stream); }
		public static ResponseGetStrangerFriend Deserialize(Stream stream, ResponseGetStrangerFriend instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Contains only a Result. No request of matching name is declared here.
	/// </summary>
	[ProtoContract]
	public class ResponseSnsUpdate
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		public static void Serialize(Stream stream, ResponseSnsUpdate instance) { Serializer.Serialize(stream, instance); }
		public static ResponseSnsUpdate Deserialize(Stream stream) { return Serializer.Deserialize<ResponseSnsUpdate>(stream); }
		public static ResponseSnsUpdate Deserialize(Stream stream, ResponseSnsUpdate instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Has no fields, so Serialize writes zero bytes, and Deserialize of an empty stream returns a
	/// new instance.
	/// </summary>
	[ProtoContract]
	public class RequestZaloFeedUserPhoto
	{
		public static void Serialize(Stream stream, RequestZaloFeedUserPhoto instance) { Serializer.Serialize(stream, instance); }
		public static RequestZaloFeedUserPhoto Deserialize(Stream stream) { return Serializer.Deserialize<RequestZaloFeedUserPhoto>(stream); }
		public static RequestZaloFeedUserPhoto Deserialize(Stream stream, RequestZaloFeedUserPhoto instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns only a Result.
	/// </summary>
	[ProtoContract]
	public class ResponseZaloFeedUserPhoto
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		public static void Serialize(Stream stream, ResponseZaloFeedUserPhoto instance) { Serializer.Serialize(stream, instance); }
		public static ResponseZaloFeedUserPhoto Deserialize(Stream stream) { return Serializer.Deserialize<ResponseZaloFeedUserPhoto>(stream); }
		public static ResponseZaloFeedUserPhoto Deserialize(Stream stream, ResponseZaloFeedUserPhoto instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Returns a Result and a Bonus item list, which is non-null after reading.
	/// </summary>
	[ProtoContract]
	public class ResponseZaloCountFeedPhoto
	{
		[ProtoMember(1)] public ResponseCode Result { get; set; }
		[ProtoMember(2)] public List<MsgItem> Bonus { get; set; } = new List<MsgItem>();
		public static void Serialize(Stream stream, ResponseZaloCountFeedPhoto instance) { Serializer.Serialize(stream, instance); }
		public static ResponseZaloCountFeedPhoto Deserialize(Stream stream) { return Serializer.Deserialize<ResponseZaloCountFeedPhoto>(stream); }
		public static ResponseZaloCountFeedPhoto Deserialize(Stream stream, ResponseZaloCountFeedPhoto instance) { return Serializer.Merge(stream, instance); }
	}

	/// <summary>
	/// Has no fields, like RequestZaloFeedUserPhoto. Any field numbers found in the stream are
	/// skipped on reading.
	/// </summary>
	[ProtoContract]
	public class RequestZaloCountFeedPhoto
	{
		public static void Serialize(Stream stream, RequestZaloCountFeedPhoto instance) { Serializer.Serialize(stream, instance); }
		public static RequestZaloCountFeedPhoto Deserialize(Stream stream) { return Serializer.Deserialize<RequestZaloCountFeedPhoto>(stream); }
		public static RequestZaloCountFeedPhoto Deserialize(Stream stream, RequestZaloCountFeedPhoto instance) { return Serializer.Merge(stream, instance); }
	}
}
