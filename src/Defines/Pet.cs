/*
 * Pet constants in three independent sets: pet types, growth or sleep statuses, and pet ids 1 to
 * 10.
 */
namespace Defines {
	public class Pet {
		/// <summary>
		/// Dog is 0, the same value as PET_INVALID and the int default, so an unset type field
		/// reads as a dog.
		/// </summary>
		public const int TYPE_DOG 				= 0;
		public const int TYPE_CAT 				= 1;
		public const int TYPE_PENGUIN 			= 2;
		public const int TYPE_PET_AUTO 			= 100;

		public const int STATUS_SMALL 			= 1;
		public const int STATUS_MEDIUM 			= 2;
		public const int STATUS_SLEEP 			= 3;
		/// <summary>
		/// STATUS_BIG jumps to 10, which leaves 4 to 9 unused.
		/// </summary>
		public const int STATUS_BIG 			= 10;

		public const int PET_INVALID 			= 0;
		public const int PET_1					= 1;
		public const int PET_2					= 2;
		public const int PET_3					= 3;
		public const int PET_4					= 4;
		public const int PET_5					= 5;
		public const int PET_6					= 6;
		public const int PET_7					= 7;
		public const int PET_8					= 8;
		public const int PET_9					= 9;
		public const int PET_10					= 10;
	}
}
