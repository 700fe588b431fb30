/*
 * Boost kinds 0 to 4 and two nest types share one class.
 */
namespace Defines {
	public class GardenBoost {
		public const int GARDEN_BOOST_INVALID = 0;
		public const int GARDEN_BOOST_BUTTERFLY_BLUE = 1;
		public const int GARDEN_BOOST_BUTTERFLY_PINK = 2;
		public const int GARDEN_BOOST_BEE_FATTY = 3;
		public const int GARDEN_BOOST_BEE_SKINNY = 4;

		/// <summary>
		/// Nest types reuse the values 1 and 2 of the boost ids, so what a value means depends on
		/// which field holds it.
		/// </summary>
		public const int NEST_TYPE_1 = 1;
		public const int NEST_TYPE_2 = 2;
	}
}
