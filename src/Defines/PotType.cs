/*
 * Pot categories 0 to 4, where 0 is the default type and not an invalid one.
 */
namespace Defines {
	public class PotType {
		public const int POT_TYPE_DEFAULT 		= 0;
		public const int POT_TYPE_GOLD 			= 1;  
		public const int POT_TYPE_DIAMOND 		= 2;  
		public const int POT_TYPE_ZODIAC 		= 3; 
		public const int POT_TYPE_EVENT			= 4;
	}
}
