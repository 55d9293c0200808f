/*
 * Declares a two-value enum naming the destinations an eject can choose.
 */
namespace Quanedex.PrinterSdk.Enums
{
	public enum EjectDestination
	{
		Reject,
		Eject,
	}
}
