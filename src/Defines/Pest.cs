/*
 * Pest ids: 0 is invalid, and the worm, 1, is the only pest defined.
 */
namespace Defines {
	public class Pest {
		public const int INVALID_ID = 0;
		public const int PEST_WORM = 1;
	}
}
