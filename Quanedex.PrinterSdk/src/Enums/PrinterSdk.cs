/*
 * Declares a six-value enum with one member for each vendor printer SDK.
 */
namespace Quanedex.PrinterSdk.Enums
{
	public enum PrinterSdk
	{
		Magicard,
		Seaory,
		Jvc,
		Zebra,
		Evolis,
		Idp,
	}
}
