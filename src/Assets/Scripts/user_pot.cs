/*
 * Lists four pot-upgrade outcomes: success or failure, each with or without a level change.
 */
using SilentOrbit.ProtocolBuffers;

namespace Farm
{
	public enum UpgradePotResult
	{
		UPGRADE_SUCCESS = 1,
		UPGRADE_SUCCESS_GAIN_LEVEL = 2,
		UPGRADE_FAIL = 3,
		UPGRADE_FAIL_DECREASE_LEVEL = 4,
	}
}
