/*
 * Declares shared callback delegate types, a price pair, enums for timer kind and time display
 * format, and, inside namespace Farm, numeric codes for actions and payment kinds. Nothing here
 * runs any logic. Several delegates pass Farm response or message objects, so one handler
 * signature can receive a whole result.
 */
using UnityEngine;

/// <summary>
/// Callback and CallbackNonParam have the same no-argument signature but are distinct delegate
/// types, so one cannot be assigned to the other without wrapping it.
/// </summary>
public delegate void Callback();
public delegate void CallbackBuyMultiItems(Farm.ResponseShopBuyMulti response);
public delegate void CallbackParameterGameObject(GameObject gameObject);
public delegate void CallbackBooleanParam(bool result);
public delegate void CallbackNonParam();
public delegate void CallbackParamResponsePlayFishing(Farm.ResponsePlayFishing response);
public delegate void CallbackParamResponseExchangeItem(Farm.ResponseExchangeItem response);
public delegate void CallbackParamMsgItem(Farm.MsgItem item);
/// <summary>
/// The list is fully qualified because the file imports only UnityEngine.
/// </summary>
public delegate void CallbackParamMsgItems(System.Collections.Generic.List<Farm.MsgItem> item);
public delegate void CallbackIntParam(int param);

/// <summary>
/// With no access modifier this struct is internal, and both fields start at 0.
/// </summary>
struct PriceItem
{
    public int price;
    public int salePrice;
}
public enum TIME_FORMAT
{
    FULL,
    FULL_WITH_STRING,
    SHORT,
    SHORT_WITH_STRING,
    SHORT_WITH_FULL_STRING,
    HOURS,
    DAY,
    IF_SHORT_THEN_MORE_DETAILS,
    DAY_THEN_MORE_DETAILS,
    DAY_HOUR_THEN_MORE_DETAILS,
    DAY_AND_FULL,
    /// <summary>
    /// NONE comes last, so its value, 11, equals the count of the real formats.
    /// </summary>
    NONE
}
public enum TIMER_TYPE
{
    COUNT_DOWN,
    ELAPSE,
    /// <summary>
    /// NONE is 2 here, following COUNT_DOWN at 0 and ELAPSE at 1.
    /// </summary>
    NONE
}
namespace Farm
{
    /// <summary>
    /// Every value is explicit, so reordering members keeps each numeric code; the next free value
    /// is 44.
    /// </summary>
    public enum ActionType
    {
        ACTION_DEFAULT = 0,
        ACTION_DONE = 1,
        ACTION_PENDING = 2,
        INVITE_FRIEND_TO_GAME = 3,
        INVITE_FRIEND_RESCUE_PET = 4,
        INVITE_FRIEND_CHANGE_THEME = 5,
        INVITE_FRIEND_GET_ITEM = 6,
        ACCEPT_PREVIOUS_ACCOUNT = 7,
        REJECT_PREVIOUS_ACCOUNT = 8,
        LOGIN_ZALO = 9,
        VIEW_ADVERTISING = 10,
        REDUCE_GOLD = 11,
        ZALO_FEED_LEVEL_UP = 12,
        ZALO_FEED_ACHIEVEMENT = 13,
        ZALO_FEED_CATCHBUG = 14,
        ZALO_INVITE_FERTILIZER = 15,
        ZALO_FEED_GET_GOLD = 16,
        ZALO_INIVTE = 17,
        ZALO_FEED_LUCKY_GIFT = 18,
        ZALO_FEED_QUEST_DONE = 19,
        ZALO_FEED_RANKING = 20,
        ZALO_INVITE_RESCUE_DOG = 21,
        ZALO_INVITE_SPAY = 22,
        ZALO_FEED_STEAL_GOLD = 23,
        ZALO_FEED_SUPER_FERTILIZER = 24,
        ZALO_FEED_UPGRADE_POT = 25,
        ZALO_FEED_PUT_WORM = 26,
        ZALO_INVITE_WORM_KING = 27,
        ZALO_INVITE_FERTILIZER_VIP = 28,
        REWARD_BY_MAIL = 29,
        FACEBOOK_PUSH_FEED = 30,
        FACEBOOK_GET_INFO = 31,
        FACEBOOK_GET_REQUEST = 32,
        EVENT_INVITE_GET_ITEM = 33,
        ZALO_FEED_EVENT_ITEM = 34,
        ZALO_FEED_EVENT_RARE_ITEM = 35,
        ZALO_FEED_MONKEY = 36,
        ZALO_FEED_VALENTINE = 37,
        ZALO_FEED_CHERRY_BLOSSOM = 38,
        ZALO_FEED_WOMAN = 39,
        ZALO_FEED_DOG_LEVEL = 40,
        ZALO_FEED_POT_EGG_GREEN = 41,
        ZALO_FEED_POT_EGG_RED = 42,
        ZALO_FEED_POT_EGG_FIVECOLORS = 43,
    }

    /// <summary>
    /// Numbering starts at 1 with no member for 0, so default(MoneyType) is 0 and matches no name.
    /// </summary>
    public enum MoneyType
    {
        USE_GOLD = 1,
        USE_DIAMOND = 2,
        USE_ITEM = 3,
        FREE = 4,
        USE_BONUS_STAMP = 5,
        USE_PET_HEART = 6,
    }
}
