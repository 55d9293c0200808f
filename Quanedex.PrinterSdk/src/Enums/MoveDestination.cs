/*
 * Declares a three-value enum naming the encoding positions a move can target.
 */
namespace Quanedex.PrinterSdk.Enums
{
	public enum MoveDestination
	{
		ChipEncoding,
		ContactlessEncoding,
		MagneticEncoding,
	}
}
