/*
 * Constants for automatic pets: action ids, of which only one is defined besides the invalid 0,
 * and pet ids running from 1 to 27.
 */
namespace Defines {
	public class PetAuto {
		public const int PET_AUTO_ACTION_INVALID	= 0;
		public const int PET_AUTO_ACTION_1			= 1;

		/// <summary>
		/// Both invalid constants are 0, so an unset action field and an unset pet field each
		/// compare equal to them; PET_AUTO_n equals n for every name.
		/// </summary>
		public const int PET_AUTO_INVALID			= 0;
		public const int PET_AUTO_1					= 1;
		public const int PET_AUTO_2					= 2;
		public const int PET_AUTO_3					= 3;
		public const int PET_AUTO_4					= 4;
		public const int PET_AUTO_5					= 5;
		public const int PET_AUTO_6					= 6;
		public const int PET_AUTO_7					= 7;
		public const int PET_AUTO_8					= 8;
		public const int PET_AUTO_9					= 9;
		public const int PET_AUTO_10				= 10;
		public const int PET_AUTO_11				= 11;
		public const int PET_AUTO_12				= 12;
		public const int PET_AUTO_13				= 13;
		public const int PET_AUTO_14				= 14;
		public const int PET_AUTO_15				= 15;
		public const int PET_AUTO_16				= 16;
		public const int PET_AUTO_17				= 17;
		public const int PET_AUTO_18				= 18;
		public const int PET_AUTO_19				= 19;
		public const int PET_AUTO_20				= 20;
		public const int PET_AUTO_21				= 21;
		public const int PET_AUTO_22				= 22;
		public const int PET_AUTO_23				= 23;
		public const int PET_AUTO_24				= 24;
		public const int PET_AUTO_25				= 25;
		public const int PET_AUTO_26				= 26;
		public const int PET_AUTO_27				= 27;
	}
}
