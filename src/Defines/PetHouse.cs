/*
 * Pet house ids: 0 is invalid and 1 to 25 are houses; PET_HOUSE_n equals n for every name.
 */
namespace Defines {
	public class PetHouse {
		/// <summary>
		/// Because these are const fields, callers compiled against them keep the old numbers until
		/// they are rebuilt, so renumbering a house must go with a full rebuild.
		/// </summary>
		public const int PET_HOUSE_INVALID 			= 0;
		public const int PET_HOUSE_1 				= 1;
		public const int PET_HOUSE_2 				= 2;
		public const int PET_HOUSE_3 				= 3;
		public const int PET_HOUSE_4 				= 4;
		public const int PET_HOUSE_5 				= 5;
		public const int PET_HOUSE_6 				= 6;
		public const int PET_HOUSE_7 				= 7;
		public const int PET_HOUSE_8 				= 8;
		public const int PET_HOUSE_9 				= 9;
		public const int PET_HOUSE_10 				= 10;
		public const int PET_HOUSE_11 				= 11;
		public const int PET_HOUSE_12 				= 12;
		public const int PET_HOUSE_13 				= 13;
		public const int PET_HOUSE_14 				= 14;
		public const int PET_HOUSE_15 				= 15;
		public const int PET_HOUSE_16 				= 16;
		public const int PET_HOUSE_17 				= 17;
		public const int PET_HOUSE_18 				= 18;
		public const int PET_HOUSE_19 				= 19;
		public const int PET_HOUSE_20 				= 20;
		public const int PET_HOUSE_21 				= 21;
		public const int PET_HOUSE_22 				= 22;
		public const int PET_HOUSE_23 				= 23;
		public const int PET_HOUSE_24 				= 24;
		public const int PET_HOUSE_25 				= 25;
	}
}
