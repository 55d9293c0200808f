/*
 * Translates Evolis SDK results into the library's shared status types. MapReturnCode turns an
 * integer return code into a Response that carries a severity, a message and a DeviceStatus.
 * MapMajorState gives the severity for a major state, and MapMinorState gives the DeviceStatus
 * flag for a minor state. The three methods are static, keep no state between calls, and can be
 * called in any order.
 */
using System;
using System.Runtime.InteropServices;
using Quanedex.PrinterSdk.Printer;
using static Quanedex.PrinterSdk.PrinterAPI.Evolis.EvolisSdk;

namespace Quanedex.PrinterSdk.PrinterAPI.Evolis
{
	/// <summary>
	/// Internal, so these mappings are reachable only inside this assembly.
	/// </summary>
	internal static class Helpers
	{
		/// <summary>
		/// Works from one integer in three steps: it narrows the code to a declared ReturnCode,
		/// picks the severity, then looks up the message and the status from the narrowed member.
		/// </summary>
		public static Response MapReturnCode(int code)
		{
			// Eundefined is the fallback, so an integer that names no ReturnCode member is treated
			// as that member for the message and status lookups.
			var returnCode = ReturnCode.Eundefined;
			// Only integers that match a declared member are cast, and all others keep the
			// fallback.
			if (Enum.IsDefined(typeof(ReturnCode), code))
			{
				returnCode = (ReturnCode)code;
			}
			// Severity comes from the raw integer, not from the narrowed member: zero gives Info
			// and every other value gives Error, so an undeclared nonzero code is still reported
			// as Error and never as a warning.
			var responseKind = code == 0 ? ResponseKind.Info : ResponseKind.Error;
			// The lookup receives only the narrowed member, so all undeclared codes share one
			// message and the original integer is not passed along.
			var message = GetSdkStatusMessage(returnCode);
			// Each arm yields a single flag, so several busy codes, or several no-communication
			// codes, collapse to one status, while Eundefined and any unlisted code fall to
			// Unknown. For example, a code matching SessionEbusy gives DeviceStatus.Busy, which is
			// 1 << 8 = 256.
			var deviceStatus = returnCode switch
			{
				ReturnCode.LamEdevice => DeviceStatus.UnsupportedDevice,
				ReturnCode.LamEnocom or ReturnCode.PrinterEnocom or ReturnCode.SvcEnocom => DeviceStatus.Offline,
				ReturnCode.Etimeout or ReturnCode.UserEtimeout => DeviceStatus.Timeout,
				ReturnCode.SessionEbusy or ReturnCode.PrinterEbusy or ReturnCode.SmartEbusy or ReturnCode.SystemEbusy or ReturnCode.SandboxEbusy => DeviceStatus.Busy,
				ReturnCode.Eok => DeviceStatus.Ready,
				ReturnCode.Eunsupported => DeviceStatus.UnsupportedDevice,
				_ => DeviceStatus.Unknown,
			};
			// The status placed in the Response is always one flag from the switch, or Unknown,
			// and never a combination.
			return new Response(responseKind, message, deviceStatus);
		}

		/// <summary>
		/// Only Ready maps to Info and only Warning maps to Warning; every other major state,
		/// including a cast integer with no declared name, is reported as Error.
		/// </summary>
		public static ResponseKind MapMajorState(MajorState majorState) => majorState switch
		{
			MajorState.Ready => ResponseKind.Info,
			MajorState.Warning => ResponseKind.Warning,
			_ => ResponseKind.Error,
		};

		/// <summary>
		/// The minor state is one value of a sequential enum, so it is compared by equality and
		/// adds the one flag of its arm; a state not listed gives Unknown.
		/// </summary>
		public static DeviceStatus MapMinorState(MinorState minorState)
		{
			// Starts at Unknown, which is zero, so a minor state that none of the checks below
			// match is returned as Unknown.
			var deviceStatus = DeviceStatus.Unknown;
			// The checks are independent ifs, not else-if, so every one of them runs on each call
			// and each match ORs its flag into the result.
			if (minorState == MinorState.PrinterUnknown)
				deviceStatus |= DeviceStatus.UnsupportedDevice;
			if (minorState == MinorState.PrinterUnknown)
				deviceStatus |= DeviceStatus.UnsupportedDevice;
			if (minorState == MinorState.PrinterOffline)
				deviceStatus |= DeviceStatus.Offline;
			if (minorState == MinorState.PrinterStatusDisabled)
				deviceStatus |= DeviceStatus.Offline;
			if (minorState == MinorState.PrinterReady)
				deviceStatus |= DeviceStatus.Ready;
			if (minorState == MinorState.Busy)
				deviceStatus |= DeviceStatus.Busy;
			if (minorState == MinorState.InfLamiCleaning)
				deviceStatus |= DeviceStatus.Busy;
			// Cover, receptacle, reject-box and feeder open states, in both their Def and Err
			// forms, all map to DoorOpen.
			if (minorState == MinorState.DefLamiCoverOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.ErrLamiCoverOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.DefCoverOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.DefReceptacleOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.ErrRejectBoxCoverOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.AvansiaDefCoverOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.AvansiaErrCoverOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.DefFeederOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.ErrFeederOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.ErrCoverOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState == MinorState.DefRejectBoxCoverOpen)
				deviceStatus |= DeviceStatus.DoorOpen;
			// These four cleaning states report the generic Error flag.
			if (minorState == MinorState.InfLamiCleaningRunning)
				deviceStatus |= DeviceStatus.Error;
			if (minorState == MinorState.InfCleaning)
				deviceStatus |= DeviceStatus.Error;
			if (minorState == MinorState.InfCleaningAdvanced)
				deviceStatus |= DeviceStatus.Error;
			if (minorState == MinorState.InfCleaningRunning)
				deviceStatus |= DeviceStatus.Error;
			// A near-empty feeder gives InputLow, 1 << 11. The empty-feeder states below give
			// InputEmpty, 1 << 12, which is a separate bit, so the two never overlap.
			if (minorState == MinorState.InfFeederNearEmpty)
				deviceStatus |= DeviceStatus.InputLow;
			if (minorState == MinorState.DefFeederEmpty)
				deviceStatus |= DeviceStatus.InputEmpty;
			if (minorState == MinorState.ErrFeederEmpty)
				deviceStatus |= DeviceStatus.InputEmpty;
			if (minorState == MinorState.AvansiaDefFeederEmpty)
				deviceStatus |= DeviceStatus.InputEmpty;
			if (minorState == MinorState.AvansiaErrFeederEmpty)
				deviceStatus |= DeviceStatus.InputEmpty;
			// Printing, retransfer and laminating in progress all report the same Printing flag.
			if (minorState == MinorState.InfPrintingRunning)
				deviceStatus |= DeviceStatus.Printing;
			if (minorState == MinorState.InfRetransferRunning)
				deviceStatus |= DeviceStatus.Printing;
			if (minorState == MinorState.InfLaminatingRunning)
				deviceStatus |= DeviceStatus.Printing;
			if (minorState == MinorState.InfSleepMode)
				deviceStatus |= DeviceStatus.PowerSave;
			if (minorState == MinorState.InfSleepModeFull)
				deviceStatus |= DeviceStatus.PowerSave;
			if (minorState == MinorState.InfHeating)
				deviceStatus |= DeviceStatus.WarmingUp;
			if (minorState == MinorState.DefCooling)
				deviceStatus |= DeviceStatus.CoolingDown;
			if (minorState == MinorState.ErrClearEnded)
				deviceStatus |= DeviceStatus.Error;
			// Ribbon states are split by supply: low gives RibbonLow, 1 << 19 = 524288; missing or
			// ended ribbon, including ribbon-film ended, gives RibbonEmpty; and bad, unknown,
			// wrong-zone, unsupported or must-remove ribbons give RibbonError.
			if (minorState == MinorState.InfRibbonLow)
				deviceStatus |= DeviceStatus.RibbonLow;
			if (minorState == MinorState.DefNoRibbon)
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState == MinorState.DefRibbonEnded)
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState == MinorState.ErrRibbonEnded)
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState == MinorState.AvansiaDefRibbonEnded)
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState == MinorState.AvansiaErrRibbonEnded)
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState == MinorState.AvansiaDefRibbonFilmEnded)
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState == MinorState.AvansiaErrRibbonFilmEnded)
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState == MinorState.ErrBadRibbon)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.InfUnknownRibbon1)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.InfUnknownRibbon2)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.InfWrongZoneRibbon)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.DefRemoveRibbon)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.ErrRibbonError)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.AvansiaDefRibbonError)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.AvansiaErrRibbonError)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.AvansiaInfUnknownRibbon)
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState == MinorState.DefUnsupportedRibbon)
				deviceStatus |= DeviceStatus.RibbonError;
			// Laminate film follows the same split, with low, ended and error states giving
			// FilmLow, FilmEmpty and FilmError.
			if (minorState == MinorState.InfLaminateLow)
				deviceStatus |= DeviceStatus.FilmLow;
			if (minorState == MinorState.AvansiaDefFilmEnded)
				deviceStatus |= DeviceStatus.FilmEmpty;
			if (minorState == MinorState.AvansiaErrFilmEnded)
				deviceStatus |= DeviceStatus.FilmEmpty;
			if (minorState == MinorState.AvansiaDefFilmError)
				deviceStatus |= DeviceStatus.FilmError;
			if (minorState == MinorState.AvansiaErrFilmError)
				deviceStatus |= DeviceStatus.FilmError;
			// Feeder, mechanical, clear, blank-track, card-on-eject and head-temperature faults
			// map to HardwareProblem, while a card jam gets its own MediaJam flag.
			if (minorState == MinorState.ErrFeederError)
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState == MinorState.AvansiaErrCardJam)
				deviceStatus |= DeviceStatus.MediaJam;
			if (minorState == MinorState.ErrClearError)
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState == MinorState.Internalerror)
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState == MinorState.ErrMechanical)
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState == MinorState.ErrBadClear)
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState == MinorState.ErrBlankTrack)
				deviceStatus |= DeviceStatus.HardwareProblem;
			// A feature error is the one minor state that reports NotAvailable.
			if (minorState == MinorState.ErrFeature)
				deviceStatus |= DeviceStatus.NotAvailable;
			if (minorState == MinorState.ErrCardOnEject)
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState == MinorState.ErrHeadTemp)
				deviceStatus |= DeviceStatus.HardwareProblem;
			// A full hopper and a full reject box map to OutputFull and RejectFull. ErrHopperFull,
			// for example, returns 1 << 13 = 8192.
			if (minorState == MinorState.ErrHopperFull)
				deviceStatus |= DeviceStatus.OutputFull;
			// Magnetic data and read errors, and a missing option, give the generic Error flag,
			// whereas a magnetic write error below gives HardwareProblem.
			if (minorState == MinorState.ErrMagneticData)
				deviceStatus |= DeviceStatus.Error;
			if (minorState == MinorState.ErrNoCardInserted)
				deviceStatus |= DeviceStatus.InputEmpty;
			if (minorState == MinorState.ErrNoOption)
				deviceStatus |= DeviceStatus.Error;
			if (minorState == MinorState.ErrReadMagnetic)
				deviceStatus |= DeviceStatus.Error;
			if (minorState == MinorState.ErrRejectBoxFull)
				deviceStatus |= DeviceStatus.RejectFull;
			// A retransfer temperature error is the only state that yields the Temperature flag.
			if (minorState == MinorState.ErrRetTemperature)
				deviceStatus |= DeviceStatus.Temperature;
			if (minorState == MinorState.ErrWriteMagnetic)
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState == MinorState.DefLaminateUnsupported)
				deviceStatus |= DeviceStatus.UnsupportedDevice;
			// Encoding in progress is the only minor state that yields the Encoding flag.
			if (minorState == MinorState.InfEncodingRunning)
				deviceStatus |= DeviceStatus.Encoding;
			// For InfHeating only the WarmingUp check matches, so the value returned is 1 << 17 =
			// 131072.
			return deviceStatus;
		}
	}
}
