/*
 * Two cat ids, 1 and 2, for the male and female variants of cat 1.
 */
namespace Defines {
	public class PetCat {
		public const int PET_CAT_1_MALE				= 1;
		public const int PET_CAT_1_FEMALE			= 2;
	}
}
