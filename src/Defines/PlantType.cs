/*
 * Two plant types: vegetable is 1 and flower is 2; 0 names neither.
 */
namespace Defines {
	public class PlantType {
		public const int TYPE_VEGETABLE 			= 1;
		public const int TYPE_FLOWER 				= 2;
	}
}
