/*
 * Two mode ids, 0 and 1; EXP_FIX is 0, so an unset int mode reads as it.
 */
namespace Defines {
	public class Exp {
		public const int EXP_FIX 				= 0;
		public const int EXP_BASISPOINT_LEVEL 	= 1;
	}
}
