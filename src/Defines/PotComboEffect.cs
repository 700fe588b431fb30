/*
 * Effect ids 0 to 11 for pot combos, numbered separately from PotCombo, so COMBO_EFFECT_BUTTERFLY
 * is 5 while COMBO_BUTTERFLY is 6.
 */
namespace Defines {
	public class PotComboEffect {
		public const int INVALID_ID 			= 0;  
		public const int COMBO_EFFECT_MAI			= 1; 
		public const int COMBO_EFFECT_HEART			= 2; 
		public const int COMBO_EFFECT_METEOR		= 3; 
		public const int COMBO_EFFECT_BUBBLE		= 4;
		public const int COMBO_EFFECT_BUTTERFLY		= 5;
		public const int COMBO_EFFECT_DRAGONFLY		= 6;
		public const int COMBO_EFFECT_GRASS			= 7; 
		public const int COMBO_EFFECT_PHOENIX		= 8;
		public const int COMBO_EFFECT_FOUR_HOLY		= 9;
		public const int COMBO_EFFECT_HOAPHUONG		= 10;
		public const int COMBO_EFFECT_FEATHER		= 11;
	}
}
