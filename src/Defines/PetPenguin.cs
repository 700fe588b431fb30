/*
 * Declares one public compile-time integer constant with value 1.
 */
namespace Defines {
	public class PetPenguin {
		/// <summary>
		/// Const values get copied into other assemblies that use them, so changing this needs
		/// those assemblies rebuilt.
		/// </summary>
		public const int PET_PENGUIN_1			= 1;
	}
}
