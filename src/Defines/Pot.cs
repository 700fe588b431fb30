/*
 * Pot ids grouped into blocks: 1–15, 100–109, 200–212 for the zodiac names, 300–306 for event pots
 * and 400–402 for egg pots, with 0 as invalid.
 */
namespace Defines {
	public class Pot {
		/// <summary>
		/// INVALID_ID and POT_INVALID both equal 0, which is also the value of an unset int.
		/// </summary>
		public const int INVALID_ID 		= 0;  
		public const int POT_INVALID 		= 0;  
		public const int POT_MUD 			= 1;  
		public const int POT_COPPER 		= 2; 
		public const int POT_SILVER 		= 3;  
		public const int POT_GOLDEN 		= 4;  
		public const int POT_DIAMOND 		= 5;  
		public const int POT_RUBY 			= 6;  
		public const int POT_SAPPHIA 		= 7;  
		public const int POT_BLOODSTONE 	= 8;
		public const int POT_ONYXSTONE 		= 9; 
		public const int POT_YELLOWDIAMOND 	= 10;  
		public const int POT_BLACKDIAMOND 	= 11;  
		public const int POT_KYLIN 			= 12;  
		public const int POT_TURTLE 		= 13;
		public const int POT_ROSEYELLOW		= 14;
		public const int POT_MERMAID		= 15;
		/// <summary>
		/// The 100 block starts with POT_EMARALD and ends at POT_109, the only name here that gives
		/// just its number.
		/// </summary>
		public const int POT_EMARALD 		= 100; 
		public const int POT_AMETHYST		= 101;  
		public const int POT_OPAL 			= 102;  
		public const int POT_IRIDESCENCE	= 103;  
		public const int POT_SWAN			= 104; 
		public const int POT_DRAGON			= 105;  
		public const int POT_PHOENIX		= 106;  
		public const int POT_BUTTERFLY		= 107;  
		public const int POT_DRAGONFLY		= 108; 
		public const int POT_109			= 109; 
		/// <summary>
		/// Twelve sign pots run from 200 to 211, and POT_ZODIAC takes 212, the last value of the
		/// block.
		/// </summary>
		public const int POT_ARIES			= 200;  
		public const int POT_TAURUS			= 201;  
		public const int POT_GEMINI			= 202;  
		public const int POT_CANCER			= 203; 
		public const int POT_LEO			= 204; 
		public const int POT_VIRGO			= 205; 
		public const int POT_LIBRA			= 206; 
		public const int POT_SCORPIO		= 207;
		public const int POT_SAGITTARIUS	= 208;
		public const int POT_CAPRICORNN		= 209;
		public const int POT_AQUARIUS		= 210;
		public const int POT_PISCES			= 211;
		public const int POT_ZODIAC			= 212;
		
		/// <summary>
		/// The gaps between blocks (16–99, 110–199, 213–299, 307–399) are unused, so a new pot can
		/// join a block without shifting any others.
		/// </summary>
		public const int POT_EVENT_MONKEY	= 300;
		public const int POT_EVENT_LOVE		= 301;
		public const int POT_EVENT_WOMAN		= 302;
		public const int POT_EVENT_SUMMER_PINK	= 303;
		public const int POT_EVENT_SUMMER_RED	= 304;
		public const int POT_EVENT_MIDAUTUMN	= 305;
		public const int POT_EVENT_MOON		= 306;
		
		public const int POT_EGG_GREEN		= 400;
		public const int POT_EGG_RED		= 401;
		public const int POT_EGG_FIVECOLORS	= 402;
	}
}
