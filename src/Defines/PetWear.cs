/*
 * Wear ids: PET_WEAR_n_1 at 1–10, PET_WEAR_n_2 at 21–30, cat wear at 11–15, penguin wear at 31,
 * and BLUE and RED set apart at 9999 and 10000.
 */
namespace Defines {
	public class PetWear {
		public const int PET_WEAR_INVALID		= 0;
		public const int PET_WEAR_BLUE			= 9999;
		public const int PET_WEAR_RED			= 10000;
		public const int PET_WEAR_1_1			= 1;
		public const int PET_WEAR_2_1			= 2;
		public const int PET_WEAR_3_1			= 3;
		public const int PET_WEAR_4_1			= 4;
		public const int PET_WEAR_5_1			= 5;
		public const int PET_WEAR_6_1			= 6;
		public const int PET_WEAR_7_1			= 7;
		public const int PET_WEAR_8_1			= 8;
		public const int PET_WEAR_9_1			= 9;
		public const int PET_WEAR_10_1			= 10;
		public const int PET_CAT_WEAR_1_1		= 11;
		public const int PET_CAT_WEAR_1_2		= 12;
		public const int PET_CAT_WEAR_1_3		= 13;
		public const int PET_CAT_WEAR_2_1		= 14;
		public const int PET_CAT_WEAR_2_2		= 15;
		/// <summary>
		/// The second series follows n_2 = 20 + n, so PET_WEAR_4_2 is 24, while the first series
		/// uses n itself, so PET_WEAR_4_1 is 4.
		/// </summary>
		public const int PET_WEAR_1_2			= 21;
		public const int PET_WEAR_2_2			= 22;
		public const int PET_WEAR_3_2			= 23;
		public const int PET_WEAR_4_2			= 24;
		public const int PET_WEAR_5_2			= 25;
		public const int PET_WEAR_6_2			= 26;
		public const int PET_WEAR_7_2			= 27;
		public const int PET_WEAR_8_2			= 28;
		public const int PET_WEAR_9_2			= 29;
		public const int PET_WEAR_10_2			= 30;
		public const int PET_PENGUIN_WEAR_1		= 31;
	}
}
