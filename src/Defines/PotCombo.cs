/*
 * Combo ids 1 to 13 for sets of pots, such as zodiac or mermaid, with 0 as invalid; the names echo
 * pot names in Pot, but the numbers are separate.
 */
namespace Defines {
	public class PotCombo {
		public const int INVALID_ID 			= 0;  
		public const int COMBO_NEW_YEAR_MONKEY	= 1; 
		public const int COMBO_NEW_YEAR_LOVE	= 2; 
		public const int COMBO_ZODIAC			= 3; 
		public const int COMBO_FOUR_HOLY		= 4;
		public const int COMBO_MERMAID			= 5;
		public const int COMBO_BUTTERFLY		= 6;
		public const int COMBO_DRAGONFLY		= 7; 
		public const int COMBO_BUTTERFLY_DRAGONFLY	= 8;
		public const int COMBO_PHOENIX			= 9;
		public const int COMBO_WOMAN			= 10;
		public const int COMBO_SUMMER			= 11;
		public const int COMBO_EGGS				= 12;
		public const int COMBO_AUTUMN			= 13;
	}
}
