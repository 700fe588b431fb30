/*
 * Kinds of plant info, from 0 to 5; the value 2 is not used.
 */
namespace Defines {
	public class PlantInfo {
		public const int PLANT_INFO_DEFAULT 	= 0;
		public const int PLANT_INFO_SHOP 		= 1;  
		public const int PLANT_INFO_MIX 		= 3;
		public const int PLANT_INFO_LEVEL 		= 4;
		public const int PLANT_INFO_EVENT 		= 5;
	}
}
