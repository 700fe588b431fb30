/*
 * Names three storage kinds, barn, warehouse and silo, with codes one through three.
 */
using SilentOrbit.ProtocolBuffers;

namespace Farm
{
	public enum StorageType
	{
		STORAGE_BARN = 1,
		STORAGE_WAREHOUSE = 2,
		STORAGE_SILO = 3,
	}
}
