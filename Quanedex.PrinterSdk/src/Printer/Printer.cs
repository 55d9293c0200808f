/*
 * Declares shared printer enums: the kind of device, a combinable set of device status flags, and
 * a three-level response severity.
 */
using System;
using Quanedex.PrinterSdk.Enums;

namespace Quanedex.PrinterSdk.Printer
{
	public enum PrinterType
	{
		SingleDevice,
		ModularDevice,
	}

	/// <summary>
	/// Bits are declared out of numeric order but each name has its own shift. Statuses combine with OR.
	/// </summary>
	[Flags]
	public enum DeviceStatus
	{
		/// <summary>
		/// Unknown is zero, so it marks an empty status, and HasFlag(Unknown) is true for every
		/// value, so it cannot test for it.
		/// </summary>
		Unknown = 0,
		Ready = 1 << 0,
		InputLow = 1 << 11,
		RibbonLow = 1 << 19,
		FilmLow = 1 << 26,
		PowerSave = 1 << 1,
		Timeout = 1 << 2,
		Temperature = 1 << 3,
		MediaJam = 1 << 4,
		HardwareProblem = 1 << 5,
		Offline = 1 << 6,
		Error = 1 << 10,
		InputEmpty = 1 << 12,
		OutputFull = 1 << 13,
		RejectFull = 1 << 14,
		NotAvailable = 1 << 15,
		Initializing = 1 << 16,
		RibbonEmpty = 1 << 20,
		UserIntervention = 1 << 21,
		DoorOpen = 1 << 22,
		FilmEmpty = 1 << 23,
		FilmError = 1 << 24,
		RibbonError = 1 << 25,
		UnsupportedDevice = 1 << 27,
		IoActive = 1 << 7,
		Busy = 1 << 8,
		Printing = 1 << 9,
		WarmingUp = 1 << 17,
		CoolingDown = 1 << 18,
		/// <summary>
		/// 1 &lt;&lt; 31 sets the sign bit of the int-based enum, so Cleaning, and any status that
		/// contains it, is a negative number.
		/// </summary>
		Cleaning = 1 << 31,
		Encoding = 1 << 28,
		InvalidCommand = 1 << 29,
		InvalidParameter = 1 << 30,
	}

	public enum ResponseKind
	{
		Info,
		Warning,
		Error,
	}
}
