/*
 * Integer ids for event items, kept as public constants on one class; the values run without gaps
 * from 1 to 36, and 0 is the invalid id.
 */
namespace Defines {
	public class EventItem {
		/// <summary>
		/// Zero is the default of an int field, so an item id that was never assigned compares
		/// equal to this value.
		/// </summary>
		public const int ITEM_INVALID = 0;
		public const int CARD_FOREST = 1;
		public const int CARD_DAWN = 2;
		public const int CARD_FRIEND = 3;
		public const int RICE_CAKE = 4;
		public const int WATER_MELON = 5;
		public const int LUCKY_MONEY = 6;
		public const int WIZARD_HAT = 7;
		public const int PUMPKIN_HEAD = 8;
		public const int SKULL_FACE = 9;
		/// <summary>
		/// Several runs of three share a name prefix: XMAS_* at 10–12, SCHOOL_* at 13–15, EURO_* at
		/// 28–30 and MISS_SCHOOL_* at 31–33.
		/// </summary>
		public const int XMAS_HAT = 10;
		public const int XMAS_CANDY = 11;
		public const int XMAS_ORNAMENT = 12;
		public const int SCHOOL_INK = 13;
		public const int SCHOOL_PEN = 14;
		public const int SCHOOL_BOOK = 15;
		public const int PURPLE_STICK = 16;
		public const int GREEN_STICK = 17;
		public const int YELLOW_STICK = 18;
		public const int SCARF = 19;
		public const int PERFUME = 20;
		public const int LIPSTICK = 21;
		public const int CLOCK = 22;
		public const int PICTURE = 23;
		public const int CD_PLAYER = 24;
		public const int ICE_CREAM = 25;
		public const int STARFISH = 26;
		public const int SUN = 27;
		public const int EURO_BALL = 28;
		public const int EURO_ARMORIAL = 29;
		public const int EURO_CUP = 30;
		public const int MISS_SCHOOL_NOTEBOOK = 31;
		public const int MISS_SCHOOL_INK_PEN = 32;
		public const int MISS_SCHOOL_BUTTERFLY = 33;
		public const int MOONCAKE = 34;
		public const int STARLANTERN = 35;
		public const int MOON = 36;
	}
}
