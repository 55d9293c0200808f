using System;
using System.Runtime.InteropServices;
using Quanedex.PrinterSdk.Printer;
using static Quanedex.PrinterSdk.PrinterAPI.Evolis.EvolisSdk;

namespace Quanedex.PrinterSdk.PrinterAPI.Evolis
{
	internal static class Helpers
	{
		/// <summary>
		/// Only return code zero is Info. Any other code, including one the enum does not define,
		/// is an Error. An undefined code such as 12345 gives Error kind, the Eundefined message
		/// and Unknown status.
		/// </summary>
		public static Response MapReturnCode(int code)
		{
			var returnCode = ReturnCode.Eundefined;
			// Enum.IsDefined throws ArgumentException when the boxed value's type differs from the
			// enum's underlying type, so ReturnCode must stay int-based for this call to accept
			// code.
			if (Enum.IsDefined(typeof(ReturnCode), code))
			{
				returnCode = (ReturnCode)code;
			}
			// The kind comes from the raw code, not the mapped enum, so an undefined nonzero code
			// still counts as an error.
			var responseKind = code == 0 ? ResponseKind.Info : ResponseKind.Error;
			var message = GetSdkStatusMessage(returnCode);
			// Exactly one status is chosen here, never a combination. Codes not listed, Eundefined
			// included, fall to Unknown.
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
			return new Response(responseKind, message, deviceStatus);
		}

		/// <summary>
		/// Only Ready and Warning are softened. Off, Error and any other value are treated as
		/// Error.
		/// </summary>
		public static ResponseKind MapMajorState(MajorState majorState) => majorState switch
		{
			MajorState.Ready => ResponseKind.Info,
			MajorState.Warning => ResponseKind.Warning,
			_ => ResponseKind.Error,
		};

		/// <summary>
		/// Each matching minor state adds its flag with OR, so one call can report several
		/// conditions at once. Unknown is zero, so the starting value contributes no bit.
		/// </summary>
		public static DeviceStatus MapMinorState(MinorState minorState)
		{
			var deviceStatus = DeviceStatus.Unknown;
			if (minorState.HasFlag(MinorState.PrinterUnknown))
				deviceStatus |= DeviceStatus.UnsupportedDevice;
			if (minorState.HasFlag(MinorState.PrinterUnknown))
				deviceStatus |= DeviceStatus.UnsupportedDevice;
			if (minorState.HasFlag(MinorState.PrinterOffline))
				deviceStatus |= DeviceStatus.Offline;
			if (minorState.HasFlag(MinorState.PrinterStatusDisabled))
				deviceStatus |= DeviceStatus.Offline;
			if (minorState.HasFlag(MinorState.PrinterReady))
				deviceStatus |= DeviceStatus.Ready;
			if (minorState.HasFlag(MinorState.Busy))
				deviceStatus |= DeviceStatus.Busy;
			if (minorState.HasFlag(MinorState.InfLamiCleaning))
				deviceStatus |= DeviceStatus.Busy;
			if (minorState.HasFlag(MinorState.DefLamiCoverOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.ErrLamiCoverOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.DefCoverOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.DefReceptacleOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.ErrRejectBoxCoverOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.AvansiaDefCoverOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.AvansiaErrCoverOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.DefFeederOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.ErrFeederOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.ErrCoverOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			if (minorState.HasFlag(MinorState.DefRejectBoxCoverOpen))
				deviceStatus |= DeviceStatus.DoorOpen;
			// The cleaning states are reported as Error here, not as Cleaning.
			if (minorState.HasFlag(MinorState.InfLamiCleaningRunning))
				deviceStatus |= DeviceStatus.Error;
			if (minorState.HasFlag(MinorState.InfCleaning))
				deviceStatus |= DeviceStatus.Error;
			if (minorState.HasFlag(MinorState.InfCleaningAdvanced))
				deviceStatus |= DeviceStatus.Error;
			if (minorState.HasFlag(MinorState.InfCleaningRunning))
				deviceStatus |= DeviceStatus.Error;
			if (minorState.HasFlag(MinorState.InfFeederNearEmpty))
				deviceStatus |= DeviceStatus.InputLow;
			if (minorState.HasFlag(MinorState.DefFeederEmpty))
				deviceStatus |= DeviceStatus.InputEmpty;
			if (minorState.HasFlag(MinorState.ErrFeederEmpty))
				deviceStatus |= DeviceStatus.InputEmpty;
			if (minorState.HasFlag(MinorState.AvansiaDefFeederEmpty))
				deviceStatus |= DeviceStatus.InputEmpty;
			if (minorState.HasFlag(MinorState.AvansiaErrFeederEmpty))
				deviceStatus |= DeviceStatus.InputEmpty;
			// Printing, retransfer and laminating all report Printing, so callers cannot tell
			// these stages apart from the result.
			if (minorState.HasFlag(MinorState.InfPrintingRunning))
				deviceStatus |= DeviceStatus.Printing;
			if (minorState.HasFlag(MinorState.InfRetransferRunning))
				deviceStatus |= DeviceStatus.Printing;
			if (minorState.HasFlag(MinorState.InfLaminatingRunning))
				deviceStatus |= DeviceStatus.Printing;
			if (minorState.HasFlag(MinorState.InfSleepMode))
				deviceStatus |= DeviceStatus.PowerSave;
			if (minorState.HasFlag(MinorState.InfSleepModeFull))
				deviceStatus |= DeviceStatus.PowerSave;
			if (minorState.HasFlag(MinorState.InfHeating))
				deviceStatus |= DeviceStatus.WarmingUp;
			if (minorState.HasFlag(MinorState.DefCooling))
				deviceStatus |= DeviceStatus.CoolingDown;
			if (minorState.HasFlag(MinorState.ErrClearEnded))
				deviceStatus |= DeviceStatus.Error;
			if (minorState.HasFlag(MinorState.InfRibbonLow))
				deviceStatus |= DeviceStatus.RibbonLow;
			if (minorState.HasFlag(MinorState.DefNoRibbon))
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState.HasFlag(MinorState.DefRibbonEnded))
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState.HasFlag(MinorState.ErrRibbonEnded))
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState.HasFlag(MinorState.AvansiaDefRibbonEnded))
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState.HasFlag(MinorState.AvansiaErrRibbonEnded))
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState.HasFlag(MinorState.AvansiaDefRibbonFilmEnded))
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState.HasFlag(MinorState.AvansiaErrRibbonFilmEnded))
				deviceStatus |= DeviceStatus.RibbonEmpty;
			if (minorState.HasFlag(MinorState.ErrBadRibbon))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.InfUnknownRibbon1))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.InfUnknownRibbon2))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.InfWrongZoneRibbon))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.DefRemoveRibbon))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.ErrRibbonError))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.AvansiaDefRibbonError))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.AvansiaErrRibbonError))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.AvansiaInfUnknownRibbon))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.DefUnsupportedRibbon))
				deviceStatus |= DeviceStatus.RibbonError;
			if (minorState.HasFlag(MinorState.InfLaminateLow))
				deviceStatus |= DeviceStatus.FilmLow;
			if (minorState.HasFlag(MinorState.AvansiaDefFilmEnded))
				deviceStatus |= DeviceStatus.FilmEmpty;
			if (minorState.HasFlag(MinorState.AvansiaErrFilmEnded))
				deviceStatus |= DeviceStatus.FilmEmpty;
			if (minorState.HasFlag(MinorState.AvansiaDefFilmError))
				deviceStatus |= DeviceStatus.FilmError;
			if (minorState.HasFlag(MinorState.AvansiaErrFilmError))
				deviceStatus |= DeviceStatus.FilmError;
			// Feeder, clear, mechanical, track, eject, head-temperature and magnetic-write faults
			// all collapse into HardwareProblem.
			if (minorState.HasFlag(MinorState.ErrFeederError))
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState.HasFlag(MinorState.AvansiaErrCardJam))
				deviceStatus |= DeviceStatus.MediaJam;
			if (minorState.HasFlag(MinorState.ErrClearError))
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState.HasFlag(MinorState.Internalerror))
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState.HasFlag(MinorState.ErrMechanical))
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState.HasFlag(MinorState.ErrBadClear))
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState.HasFlag(MinorState.ErrBlankTrack))
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState.HasFlag(MinorState.ErrFeature))
				deviceStatus |= DeviceStatus.NotAvailable;
			if (minorState.HasFlag(MinorState.ErrCardOnEject))
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState.HasFlag(MinorState.ErrHeadTemp))
				deviceStatus |= DeviceStatus.HardwareProblem;
			if (minorState.HasFlag(MinorState.ErrHopperFull))
				deviceStatus |= DeviceStatus.OutputFull;
			if (minorState.HasFlag(MinorState.ErrMagneticData))
				deviceStatus |= DeviceStatus.Error;
			// No card inserted reports InputEmpty, the same flag as an empty feeder.
			if (minorState.HasFlag(MinorState.ErrNoCardInserted))
				deviceStatus |= DeviceStatus.InputEmpty;
			if (minorState.HasFlag(MinorState.ErrNoOption))
				deviceStatus |= DeviceStatus.Error;
			if (minorState.HasFlag(MinorState.ErrReadMagnetic))
				deviceStatus |= DeviceStatus.Error;
			if (minorState.HasFlag(MinorState.ErrRejectBoxFull))
				deviceStatus |= DeviceStatus.RejectFull;
			if (minorState.HasFlag(MinorState.ErrRetTemperature))
				deviceStatus |= DeviceStatus.Temperature;
			if (minorState.HasFlag(MinorState.ErrWriteMagnetic))
				deviceStatus |= DeviceStatus.HardwareProblem;
			// An unsupported laminate is reported as UnsupportedDevice, the same flag as an
			// unknown printer.
			if (minorState.HasFlag(MinorState.DefLaminateUnsupported))
				deviceStatus |= DeviceStatus.UnsupportedDevice;
			if (minorState.HasFlag(MinorState.InfEncodingRunning))
				deviceStatus |= DeviceStatus.Encoding;
			return deviceStatus;
		}
	}
}
