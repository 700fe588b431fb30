/*
 * Garden ids as constants, one for each number from 1 to 27 and 0 for an invalid garden; every
 * name carries its number, so GARDEN_n equals n.
 */
namespace Defines {
	public class GardenId {
		/// <summary>
		/// These are C# const fields, so their values are copied into every compiled caller;
		/// changing one means those callers must be rebuilt too.
		/// </summary>
		public const int GARDEN_INVALID = 0;
		public const int GARDEN_1 		= 1;
		public const int GARDEN_2 		= 2; 
		public const int GARDEN_3 		= 3; 
		public const int GARDEN_4 		= 4;
		public const int GARDEN_5 		= 5;
		public const int GARDEN_6 		= 6;
		public const int GARDEN_7 		= 7;
		public const int GARDEN_8 		= 8;
		public const int GARDEN_9 		= 9;
		public const int GARDEN_10 		= 10;
		public const int GARDEN_11 		= 11;
		public const int GARDEN_12 		= 12;
		public const int GARDEN_13 		= 13;
		public const int GARDEN_14 		= 14;
		public const int GARDEN_15 		= 15;
		public const int GARDEN_16 		= 16;
		public const int GARDEN_17 		= 17;
		public const int GARDEN_18 		= 18;
		public const int GARDEN_19 		= 19;
		public const int GARDEN_20 		= 20;
		public const int GARDEN_21 		= 21;
		public const int GARDEN_22 		= 22;
		public const int GARDEN_23 		= 23;
		public const int GARDEN_24 		= 24;
		public const int GARDEN_25 		= 25;
		public const int GARDEN_26 		= 26;
		public const int GARDEN_27 		= 27;
	}
}
