/*
 * Converts raw values from the S70 SDK layer into the program's own types. A module byte becomes a
 * module type, an SDK return code becomes a Response, a module status bit field becomes
 * DeviceStatus flags, and an identifier string becomes a module id and instance pair. The methods
 * are static, share no state and need no call order. MapDeviceStatus picks its bit table from the
 * ModuleType already stored in the S70Status it receives, so the same bit can mean different
 * things for different module types.
 */
using System.Globalization;
using Quanedex.PrinterSdk.PrinterAPI.Idp.Data;
using Quanedex.PrinterSdk.Printer;
using System;

namespace Quanedex.PrinterSdk.PrinterAPI.Idp
{
    /// <summary>
    /// Stateless, so every method can be called from any thread without setup; each one depends
    /// only on its arguments and on the SDK message lookup in GetResponse.
    /// </summary>
    internal static class Helpers 
    {
		/// <summary>
		/// Only the high nibble of the byte chooses the type; the low nibble is discarded here. For
		/// example 0x23 and 0x2F both reduce to 0x20 (32). The result is that enum member if 32 is
		/// a defined S70ModuleType value, and Unknown otherwise.
		/// </summary>
		public static S70ModuleType GetModuleType(byte moduleId)
		{
			// The mask leaves a value in 0..240 and always a multiple of 16, so the enum's module
			// values can only be looked up at those steps.
			int num = (int)(moduleId & 0xF0);
			// Enum.IsDefined receives a boxed int, so this check works as a lookup only while
			// S70ModuleType's underlying type is int; with another underlying type IsDefined
			// throws instead of returning false.
			return System.Enum.IsDefined(typeof(S70ModuleType), num) ? (S70ModuleType)num : S70ModuleType.Unknown;
		}

		/// <summary>
		/// Only code 0 counts as success (Info); every other code becomes Error. The message text
		/// still comes from the SDK for both. Status is always Unknown because a return code
		/// carries no device state.
		/// </summary>
		public static Response GetResponse(uint responseCode) => new Response(
			responseCode == 0 ? ResponseKind.Info : ResponseKind.Error,
			IdpS70Sdk.GetErrorMessage(responseCode),
			DeviceStatus.Unknown);

		/// <summary>
		/// Starts from Unknown and ORs in one flag for each recognised set bit, using a separate
		/// bit table per module type. Bits a table does not list are ignored, and flags combine
		/// freely, so a result can hold Busy and Ready at once. Example for a printer: status 0x880
		/// (2176) has bits 7 and 11 set, which adds Printing and Ready.
		/// </summary>
		public static DeviceStatus MapDeviceStatus(S70Status s70Status)
		{
			// Every mask below is a single power of two, tested on its own, so the order of the
			// checks does not change the result. The highest bit tested is 2^62; bit 63, the sign
			// bit of this long, is never examined.
			long status = s70Status.Status;

			// A module type without a branch below, such as Unknown from GetModuleType, skips
			// every table and returns the starting value unchanged.
			S70ModuleType moduleType = s70Status.ModuleType;
			DeviceStatus deviceStatus = DeviceStatus.Unknown;
			// Stacker table: bit 16 (65536) gives Ready, bit 32 gives MediaJam, and the other
			// eight listed bits (0, 2, 3, 17, 30, 34, 35, 48) give Busy.
			if (moduleType == S70ModuleType.Stacker)
			{
				if ((status & 1) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 65536) != 0)
				{
					deviceStatus |= DeviceStatus.Ready;
				}
				if ((status & 131072) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1073741824) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				// 4294967296 is 2^32; it is the only stacker bit that reports a fault instead of
				// Busy or Ready.
				if ((status & 4294967296) != 0)
				{
					deviceStatus |= DeviceStatus.MediaJam;
				}
				if ((status & 17179869184) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 34359738368) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 281474976710656) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				return deviceStatus;
			}
			// Flipper table: only bit 16 (65536) maps to Ready, and every other listed bit maps to
			// Busy, so a flipper result never carries a fault flag.
			if (moduleType == S70ModuleType.Flipper)
			{
				if ((status & 1) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 16) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 32) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 256) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 512) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1024) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2048) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4096) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 65536) != 0)
				{
					deviceStatus |= DeviceStatus.Ready;
				}
				if ((status & 131072) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2097152) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4194304) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8388608) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 16777216) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 33554432) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 67108864) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 134217728) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 268435456) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 536870912) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1073741824) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2147483648) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4294967296) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8589934592) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 17179869184) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 34359738368) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 68719476736) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 137438953472) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 281474976710656) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				return deviceStatus;
			}
			// Laminator table: like the flipper, bit 16 gives Ready and all other listed bits, up
			// to bit 55, give Busy, so no fault flag can come from this module.
			if (moduleType == S70ModuleType.Laminator)
			{
				if ((status & 1) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 16) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 32) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 64) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 128) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 256) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 512) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 65536) != 0)
				{
					deviceStatus |= DeviceStatus.Ready;
				}
				if ((status & 131072) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 262144) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1048576) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2097152) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4194304) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8388608) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 16777216) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 33554432) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 67108864) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 134217728) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 268435456) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 536870912) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1073741824) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2147483648) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4294967296) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8589934592) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 17179869184) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 34359738368) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 68719476736) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 137438953472) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 549755813888) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1099511627776) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2199023255552) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 281474976710656) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 562949953421312) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1125899906842624) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4503599627370496) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 9007199254740992) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 18014398509481984) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 36028797018963968) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				return deviceStatus;
			}
			// Printer table, the widest one. Unlike most other modules, Ready comes from bit 11
			// (2048), and bit 16 (65536) means Busy here. Bit 7 gives Printing and bit 22 gives
			// DoorOpen. Bits 28 and 57 give HardwareProblem, bits 32 to 34 give MediaJam and bit
			// 54 gives RibbonEmpty. Bit 58 gives Temperature, bit 60 InvalidParameter and bit 61
			// InvalidCommand.
			if (moduleType == S70ModuleType.Printer)
			{
				if ((status & 1) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 16) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 32) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 64) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 128) != 0)
				{
					deviceStatus |= DeviceStatus.Printing;
				}
				if ((status & 256) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 512) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1024) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2048) != 0)
				{
					deviceStatus |= DeviceStatus.Ready;
				}
				if ((status & 32768) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 65536) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 131072) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 262144) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 524288) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1048576) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2097152) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				// 4194304 is 2^22, the only bit that yields DoorOpen.
				if ((status & 4194304) != 0)
				{
					deviceStatus |= DeviceStatus.DoorOpen;
				}
				if ((status & 8388608) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 16777216) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 268435456) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 536870912) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				// Bits 32, 33 and 34 all collapse into the single MediaJam flag, so the caller
				// cannot tell from the result which of them was set.
				if ((status & 4294967296) != 0)
				{
					deviceStatus |= DeviceStatus.MediaJam;
				}
				if ((status & 8589934592) != 0)
				{
					deviceStatus |= DeviceStatus.MediaJam;
				}
				if ((status & 17179869184) != 0)
				{
					deviceStatus |= DeviceStatus.MediaJam;
				}
				if ((status & 34359738368) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 274877906944) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 549755813888) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1099511627776) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2199023255552) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4398046511104) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8796093022208) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 17592186044416) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 35184372088832) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 70368744177664) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 140737488355328) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 281474976710656) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 562949953421312) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 9007199254740992) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				// 18014398509481984 is 2^54, the only bit that yields RibbonEmpty.
				if ((status & 18014398509481984) != 0)
				{
					deviceStatus |= DeviceStatus.RibbonEmpty;
				}
				if ((status & 36028797018963968) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 72057594037927936) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 144115188075855872) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 288230376151711744) != 0)
				{
					deviceStatus |= DeviceStatus.Temperature;
				}
				if ((status & 576460752303423488) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1152921504606846976) != 0)
				{
					deviceStatus |= DeviceStatus.InvalidParameter;
				}
				if ((status & 2305843009213693952) != 0)
				{
					deviceStatus |= DeviceStatus.InvalidCommand;
				}
				// 2^62 is the highest mask in the method; it still maps to Busy.
				if ((status & 4611686018427387904) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				return deviceStatus;
			}
			// MultiHopper table: Ready comes from bit 2 (4), not bit 16. The low bits 0, 1, 3 and
			// 10 to 15 give Busy. Bit 35 gives InvalidCommand, bits 33 and 42 to 47 give
			// InputEmpty, and bits 32, 36 to 41 and 48 to 53 give HardwareProblem.
			if (moduleType == S70ModuleType.MultiHopper)
			{
				if ((status & 1) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4) != 0)
				{
					deviceStatus |= DeviceStatus.Ready;
				}
				if ((status & 8) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1024) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2048) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4096) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8192) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 16384) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 32768) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 4294967296) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 8589934592) != 0)
				{
					deviceStatus |= DeviceStatus.InputEmpty;
				}
				if ((status & 34359738368) != 0)
				{
					deviceStatus |= DeviceStatus.InvalidCommand;
				}
				if ((status & 68719476736) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 137438953472) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 274877906944) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 549755813888) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 1099511627776) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 2199023255552) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				// 2^42 through 2^47 form a contiguous run that all maps to InputEmpty.
				if ((status & 4398046511104) != 0)
				{
					deviceStatus |= DeviceStatus.InputEmpty;
				}
				if ((status & 8796093022208) != 0)
				{
					deviceStatus |= DeviceStatus.InputEmpty;
				}
				if ((status & 17592186044416) != 0)
				{
					deviceStatus |= DeviceStatus.InputEmpty;
				}
				if ((status & 35184372088832) != 0)
				{
					deviceStatus |= DeviceStatus.InputEmpty;
				}
				if ((status & 70368744177664) != 0)
				{
					deviceStatus |= DeviceStatus.InputEmpty;
				}
				if ((status & 140737488355328) != 0)
				{
					deviceStatus |= DeviceStatus.InputEmpty;
				}
				// 2^48 through 2^53 form a contiguous run that all maps to HardwareProblem.
				if ((status & 281474976710656) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 562949953421312) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 1125899906842624) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 2251799813685248) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 4503599627370496) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				if ((status & 9007199254740992) != 0)
				{
					deviceStatus |= DeviceStatus.HardwareProblem;
				}
				return deviceStatus;
			}
			// Hopper table: bit 16 gives Ready, bit 25 gives InputLow, bit 26 gives InputEmpty and
			// bit 33 gives MediaJam; the remaining listed bits give Busy. This branch has no
			// return of its own and ends at the shared return below.
			if (moduleType == S70ModuleType.Hopper)
			{
				if ((status & 2) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 65536) != 0)
				{
					deviceStatus |= DeviceStatus.Ready;
				}
				if ((status & 131072) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				// 33554432 is 2^25 and 67108864 is 2^26, so a hopper can report InputLow and
				// InputEmpty together if both bits are set.
				if ((status & 33554432) != 0)
				{
					deviceStatus |= DeviceStatus.InputLow;
				}
				if ((status & 67108864) != 0)
				{
					deviceStatus |= DeviceStatus.InputEmpty;
				}
				if ((status & 134217728) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 268435456) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 536870912) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 1073741824) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 2147483648) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
				if ((status & 8589934592) != 0)
				{
					deviceStatus |= DeviceStatus.MediaJam;
				}
				if ((status & 281474976710656) != 0)
				{
					deviceStatus |= DeviceStatus.Busy;
				}
			}
			// Reached by the hopper branch and by every module type without a table; in the latter
			// case the result is still the initial Unknown.
			return deviceStatus;
		}

        /// <summary>
        /// Accepts "HH" or "HH-D", where the first part is a hex module id and the optional second
        /// part is a decimal instance. For example "2A-3" gives (42, 3) and "2A" gives (42, 0). Any
        /// part that does not parse, or a value above 255, throws InvalidOperationException with no
        /// message. A null identifier throws NullReferenceException at the Split call.
        /// </summary>
        public static (byte ModuleId, byte ModuleInstance) ParseModuleIdentifier(string identifier)
        {
			// Both values default to zero so the one-part case can return without touching the
			// instance.
			byte moduleId = 0;
			byte moduleInstance = 0;

			// Split keeps empty entries, so "2A-" yields two parts with an empty second part, and
			// an empty string yields one empty part; both then fail parsing.
			var components = identifier.Split('-');
			switch (components.Length)
			{
				// One part means no instance, so "2A" and "2A-0" produce the same tuple.
				case 1:

					// HexNumber allows surrounding whitespace but no "0x" prefix or sign, so
					// "0x2A" throws; "FF" is the largest accepted id, and "100" (256) fails the
					// byte range.
					if (!(byte.TryParse(components[0], NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out var moduleIdK2Temp)))
					{
						throw new InvalidOperationException();
					}
					moduleId = moduleIdK2Temp;

					break;
				case 2:

					// The id is read as hex in the two-part form too, with invariant culture, so
					// the same id text gives the same byte in both forms.
					if (!(byte.TryParse(components[0], NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out var moduleIdTemp)))
					{
						throw new InvalidOperationException();
					}
					// This overload uses NumberStyles.Integer and the current culture, so the
					// instance is decimal: "2A-10" gives instance 10, while "2A-A" throws.
					if (!(byte.TryParse(components[1], out var moduleInstanceTemp)))
					{
						throw new InvalidOperationException();
					}
					// The fields are set only after both parts parsed, though any failure throws
					// before this point anyway.
					moduleId = moduleIdTemp;
					moduleInstance = moduleInstanceTemp;

					break;
				default:

					// Split always yields at least one part, so this case covers only three or
					// more parts, e.g. "1-2-3".
					throw new InvalidOperationException();
			}

			// The tuple names ModuleId and ModuleInstance let callers deconstruct the result by
			// name.
			return (moduleId, moduleInstance);
		}
    }
}
