/*
 * Declares the native entry points of SmartComm70.dll that enumerate devices, open and close a
 * device handle, query connected modules and their readiness and status, take and release
 * preemption, and move, insert, eject or position cards between modules. Every native call returns
 * a uint status where SM_SUCCESS (0) means success; GetErrorMessage turns any other code into
 * readable text. OpenDevice fills the nint handle that the module, preemption and card functions
 * take as their first argument, and CloseDevice is given that same handle. RequestPreemption fills
 * a preemption id through ref, and ReleasePreemption takes that id back. GetSdkVersion reads the
 * version resource of the DLL file found in the application folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Quanedex.PrinterSdk.PrinterAPI.Idp.Data;

namespace Quanedex.PrinterSdk.PrinterAPI.Idp;

/// <summary>
/// P70 build-in module's SDK class
/// <para>Last Update information</para> 
/// <para>rev 1.0.0.0 : Initial Release</para>
/// </summary>
internal sealed class IdpS70Sdk
{
	// success value
	public const int SM_SUCCESS = 0;

	// POD's built-in module SmartComm70.dll 
	private const string DLL_NAME = "SmartComm70.dll";

	#region (0) SDK Functions
	// (1) GetDeviceList function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_GetDeviceList")]
	public static extern uint GetDeviceList(out S70PrinterList devList);

	// (2) GetDeviceInfo function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_GetDeviceInfo")]
	public static extern uint GetDeviceInfo(out S70PrinterInfo devInfo, [MarshalAs(UnmanagedType.LPWStr)] string device, int type);

	// (3) OpenDevice function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_OpenDevice")]
	public static extern uint OpenDevice(out nint handle, [MarshalAs(UnmanagedType.LPWStr)] string device, int type);

	// (4) CloseDevice function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_CloseDevice")]
	public static extern uint CloseDevice(nint handle);

	// (5) GetConnectedModules function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_GetConnectedModules")]
	public static extern uint GetConnectedModules(nint handle, out S70DevConnList list);

	// (6) IsModuleReady function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_IsModuleReady")]
	public static extern uint IsModuleReady(nint handle, byte module, out int ready);

	// (7) GetStatus function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_GetStatus")]
	public static extern uint GetStatus(nint handle, byte module, out long status);

	// (8) RequestPreemption function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_RequestPreemption")]
	public static extern uint RequestPreemption(nint handle, ref nint prmtId);

	// (9) ReleasePreemption function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_ReleasePreemption")]
	public static extern uint ReleasePreemption(nint handle, nint prmtId);

	// (10) CardIn function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_CardIn")]
	public static extern uint CardIn(nint handle, byte fromModule, CardInsertionSide side, int options);

	// (11) CardOut function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_CardOut")]
	public static extern uint CardOut(nint handle, byte fromModule, CardInsertionSide side, int options);

	// (12) CardMove function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_CardMove")]
	public static extern uint CardMove(nint handle, byte fromModule, byte toModule, int options);

	// (13) CardMove2 function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_CardMove2")]
	public static extern uint CardMove2(nint handle, byte fromModule, byte fromOptions, byte toModule, byte toOptions, int options);

	// (16) CardMovePosition function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_CardMovePosition")]
	public static extern uint CardMovePosition(nint handle, byte module, int position);

	// (17) CardEject function
	[DllImport(DLL_NAME, EntryPoint = "Smart70_CardEject")]
	public static extern uint CardEject(nint handle, byte module);

	#endregion

	/// <summary>
	/// convert error code to string value
	/// </summary>
	public static string GetErrorMessage(uint errorCode)
	{
		// Each branch of the switch below, default included, assigns message and then breaks, so
		// the variable is definitely assigned at the return without an initializer.
		string message;

		// Codes are grouped by range: 0x800000xx for device, card, ribbon, file, socket and serial
		// errors, 0x8000015x and 0x800001Dx for RF communication, 0x800002xx for library, barcode,
		// lock and thermal-head errors, 0x800003xx below 0x80000350 for network administration
		// commands, and 0x8000035x for preemption, module and encoding errors.
		switch (errorCode)
		{
			// Zero is the same value as SM_SUCCESS, so passing a successful return through this
			// method still yields text rather than the unknown-code format.
			case 0: message = "Success"; break;

			// Every failure code listed has its top bit set. For example, a GetDeviceList result
			// of 0x80000000 maps to "there is no device to use.", and 0x80000003 maps to the
			// not-connected message.
			case 0x80000000: message = "there is no device to use."; break;
			case 0x80000001: message = "index of device is out of bound.";   break;
			case 0x80000002: message = "invalid buffer pointer. (may be null)";  break;
			case 0x80000003: message = "not exist device. (not connected device)";   break;
			case 0x80000004: message = "invalid parameter value.";   break;

			// These messages point to the OS last-error value for detail. This method only maps
			// the SDK code and does not read that value.
			case 0x80000005: message = "device open failed. for more information, use GetLastError API.";   break;
			case 0x80000006: message = "device io operation is failed. for more information, use GetLastError API.";   break;
			case 0x80000007: message = "not found driver or cannot acquire DEVMODE from driver.";    break;
			case 0x80000008: message = "invalid handle value.";  break;

			// This block reports the card's location in relation to the device and hopper. These
			// are the conditions a CardIn, CardOut or CardEject call can meet when a card is
			// already present or is missing.
			case 0x80000009: message = "card is already inside of device."; break;
			case 0x8000000A: message = "no card is inside of device."; break;
			case 0x8000000B: message = "no cards are in hopper.";  break;
			case 0x8000000C: message = "no card both hopper and inside of printer.";   break;
			case 0x8000000D: message = "timeout occured while wait...";    break;
			case 0x8000000E: message = "case is opened.";  break;

			// This code says only that the status carries an error flag. The specific flag would
			// have to come from a GetStatus result, which this method does not decode.
			case 0x8000000F: message = "current status has error flag.";   break;

			// These are movement failures tied to a destination (magnetic, IC, RF, rotator) or
			// direction. 0x80000351 below covers moves among modules in general.
			case 0x80000010: message = "card-in action is failed.";    break;
			case 0x80000011: message = "card-out action is failed.";   break;
			case 0x80000012: message = "card-back-out action is failed.";  break;
			case 0x80000013: message = "card move (to magnetic) is failed.";   break;
			case 0x80000014: message = "card move (to IC) is failed."; break;
			case 0x80000015: message = "card move (to RF) is failed.";     break;
			case 0x80000016: message = "card move (to Rotator) is failed.";   break;
			case 0x80000017: message = "card move (from Rotator) is failed."; break;
			case 0x80000018: message = "magnetic read/write is failed,";   break;

			// This block covers print and ribbon failures, plus IC-head and rotator actions.
			case 0x80000019: message = "printer failed to receive print data.";    break;
			case 0x8000001A: message = "print failed.";    break;
			case 0x8000001B: message = "seek-ribbon is failed.";   break;
			case 0x8000001C: message = "move-ribbon is failed.";   break;
			case 0x8000001D: message = "ribbon is empty."; break;
			case 0x8000001E: message = "ic-head up failed.";   break;
			case 0x8000001F: message = "ic-head down failed.";     break;
			case 0x80000020: message = "rotate to top is failed.";    break;
			case 0x80000021: message = "rotate to bottom is failed."; break;
				
			// These two codes come from magnetic-track requests: asking for no track, or for more
			// than one track where a single-track buffer read is expected.
			case 0x80000022: message = "requested no magnetic track.";     break;
			case 0x80000023: message = "requested two or more magnetic tracks in XXXGetBuffer function."; break;

			// This block covers file, field, image and spooling failures. 0x80000029 groups all
			// four spooler page and document steps under one code.
			case 0x80000024: message = "file not found.";	 break;
			case 0x80000025: message = "field is not exist."; break;
			case 0x80000026: message = "failed to load image.";	break;
			case 0x80000027: message = "dc creation is failed.";   break;
			case 0x80000028: message = "driver verification is failed. may the driver is not ours."; break;
			case 0x80000029: message = "failed to make spool data. (includes StartDoc, StartPage, EndPage and EndDoc)"; break;

			case 0x8000002A: message = "request access to ic/rf module without opening the printer device."; break;

			// This block covers network transport errors, from socket and SSL setup through packet
			// send and receive checks. The 0x80000035 text points to the Winsock error value for
			// detail.
			case 0x8000002B: message = "usb is temporarily blocked by other. "; break;
			case 0x8000002C: message = "socket creation failed."; break;
			case 0x8000002D: message = "socket connection failed."; break;
			case 0x8000002E: message = "SSL initialization failed."; break;
			case 0x8000002F: message = "SSL creation failed."; break;
			case 0x80000030: message = "SSL connection is failed."; break;
			case 0x80000031: message = "host is already reserved status."; break;
			case 0x80000032: message = "socket fd is invalid."; break;
			case 0x80000033: message = "packet is send less than requested."; break;
			case 0x80000034: message = "packet is received less than requested."; break;
			case 0x80000035: message = "socket error occured. for more information, use WSAGetLastError API."; break;
			case 0x80000036: message = "packet is not valid. (include signature is not matched or else ...)"; break;
			case 0x80000037: message = "packet sequence/id is not equaled when receive."; break;
			
			// These codes come from checks on reply packets and on flags set by the device.
			case 0x80000038: message = "reply flag is not set on received packet."; break;
			case 0x80000039: message = "sent packet header is incorrect."; break;
			case 0x8000003A: message = "argument is not valid on sent packet."; break;
			case 0x8000003B: message = "execution error flag is set."; break;
			case 0x8000003C: message = "bad command flag is set."; break;
			case 0x8000003D: message = "..."; break;
				
			// 0x8000003E and 0x80000008 both describe an invalid handle but are separate codes. A
			// caller that tests for handle errors needs to match both values.
			case 0x8000003E:  message = "invalid handle is given."; break;
			case 0x8000003F:  message = "file open failed..."; break;
			case 0x80000040:  message = "read from file is failed."; break;
			case 0x80000041:  message = "not support yet..."; break;
			case 0x80000042:  message = "insufficient buffer."; break;

			// These codes name the Windows smart card (SCard) API calls that failed, one code per
			// call, from context setup through release.
			case 0x80000043:  message = "SCardEstablish failed. for more information, use GetLastError."; break;
			case 0x80000044:  message = "SCardListReaders failed. for more information, use GetLastError."; break;
			case 0x80000045:  message = "SCardConnect failed. for more information, use GetLastError."; break;
			case 0x80000046:  message = "SCardStatus failed. for more information, use GetLastError."; break;
			case 0x80000047:  message = "SCardDisconnect failed. for more information, use GetLastError."; break;
			case 0x80000048:  message = "SCardReleaseContext failed. for more information, use GetLastError."; break;

			// 0x8000004A and 0x80000052 both read "port open failed." Codes 0x8000004C through
			// 0x80000050 have no case and fall through to the default format.
			case 0x80000049:  message = "setting value is incorrect. (i.e., RF Port, ...)"; break;
			case 0x8000004A:  message = "port open failed."; break;
			case 0x8000004B:  message = "connect failed."; break;
			case 0x80000051:  message = "open the port that already opened."; break;
			case 0x80000052:  message = "port open failed."; break;
			case 0x80000053:  message = "invalid COM port number."; break;
			case 0x80000054:  message = "error of communication setting."; break;
			// Codes 0x80000054, 0x80000055 and 0x80000056 share identical text. When they must be
			// told apart, the caller has to keep the numeric code, because the message alone does
			// not distinguish them.
			case 0x80000055:  message = "error of communication setting."; break;
			case 0x80000056:  message = "error of communication setting."; break;
			case 0x80000057:  message = "incorrect function parameter."; break;

			// This block holds RF module codes. 0x80000151 and 0x8000015F describe a running and a
			// finished non-blocking operation rather than a failed one, even though they sit in
			// the same high-bit range as the errors.
			case 0x80000150:  message = "RF comm state."; break;
			case 0x80000151:  message = "running non-blocking mode works."; break;
			case 0x8000015F:  message = "finished non-blocking mode works."; break;
			case 0x800001D0:  message = "RF state error."; break;
			case 0x800001D1:  message = "data transmission error."; break;
			case 0x800001D2:  message = "invalid received data format."; break;
			case 0x800001D3:  message = "incorrect data length of received data length."; break;
			case 0x800001D4:  message = "error of received data's LRC."; break;
			case 0x800001D5:  message = "receiving timeout."; break;

			// This block covers barcode, sub-library loading, configuration, thermal-head,
			// component version-mismatch, lock and password errors.
			case 0x80000200:  message = "invalid or not supporting barcode name is given."; break;
			case 0x80000201:  message = "ic(contact smartcard) dll load failed. \"DEPRECATED.\""; break;
			case 0x80000202:  message = "rf(contactless smartcard) dll load failed. \"DEPRECATED.\""; break;
			case 0x80000203:  message = "object is not exist."; break;
			case 0x80000204:  message = "sub-dll load failed... (ie., devconlib.dll, PIR_D02B.dll, ...)"; break;
			case 0x80000205:  message = "configuration file load/save failed..."; break;
			case 0x80000206:  message = "thermal-head is overheated..."; break;
			case 0x80000207:  message = "no thermal-head"; break;
			case 0x80000208:  message = "SmartCommCl is lower than SmartCommon"; break;
			case 0x80000209:  message = "SmartCommCl is higher than SmartCommon"; break;
			case 0x8000020A:  message = "SmartCommonService is old."; break;
			case 0x8000020B:  message = "version is not matched."; break;
			case 0x8000020C:  message = "changing root/user password is failed."; break;
			case 0x8000020D:  message = "unlock is failed."; break;
			case 0x8000020E:  message = "lock is failed."; break;
			case 0x8000020F:  message = "failed to printer set...."; break;
			case 0x80000220:  message = "required file size is 0."; break;
			case 0x80000221:  message = "that function is deprecated."; break;
			case 0x80000222:  message = "not responding for serial command..."; break;

			// Each code in this block names one network administration command that failed, such
			// as authentication, reboot, configuration get or set, and user management.
			case 0x80000300:  message = "Network Authentification failed."; break;
			case 0x80000301:  message = "Network Reboot command failed."; break;
			case 0x80000302:  message = "Network Reload command failed."; break;
			case 0x80000303:  message = "Network Reset command failed."; break;
			case 0x80000304:  message = "Network upgrade command failed."; break;
			case 0x80000305:  message = "Network Get System Config command failed."; break;
			case 0x80000306:  message = "Network Set System Config command failed."; break;
			case 0x80000307:  message = "Network Get Service Config command failed."; break;
			case 0x80000308:  message = "Network Set Service Config command failed."; break;
			case 0x80000309:  message = "Network List User command failed."; break;
			case 0x8000030A:  message = "Network Add User command failed."; break;
			case 0x8000030B:  message = "Network Delete User command failed."; break;
			case 0x8000030C:  message = "Network Change User Password command failed."; break;

			// This block covers preemption, inter-module and positioning moves, encoding, and
			// module availability, the operations behind RequestPreemption, CardMove, CardMove2
			// and CardMovePosition.
			case 0x80000350: message = "Preemption Failed. Other Program Already have the Preemption."; break;
			case 0x80000351: message = "Card Move (among the Modules) is failed."; break;
			case 0x80000352: message = "Card Positioning Move is failed."; break;
			case 0x80000353: message = "Change Encoder Config is failed."; break;
			case 0x80000354: message = "Encoding failed."; break;
			case 0x80000355: message = "Module does not exist."; break;
			case 0x80000356: message = "Module is reserved by other job."; break;
			case 0x80000357: message = "Module is occupied by other job."; break;
			case 0x80000358: message = "Specified Job Id does not exit. Maybe Wrong Job id or finished already."; break;
			case 0x80000359: message = "Module is busy"; break;
			case 0x8000035A: message = "Module has error"; break;
			case 0x8000035B: message = "Printing Job is Canceled by User."; break;
			case 0x8000035C: message = "There is No Encoded Data."; break;
				
			// Any code not listed is formatted as eight lowercase, zero-padded hex digits. For
			// example, 0x8000004C gives "UNKNOWN ERROR (8000004c)" and 5 gives "UNKNOWN ERROR
			// (00000005)".
			default:      message = string.Format("UNKNOWN ERROR ({0:x8})", errorCode); break;
		}

		// The method never throws for any uint input, so it is safe to call on the result of any
		// native call above, success included.
		return message;
	}
	
	/// <summary> SDK's DLL file version is extracted from the library file. </summary>	
	public static string GetSdkVersion()
	{
		// The file name is resolved against the application folder rather than the process's
		// current working directory, so the lookup does not depend on where the process was
		// started. If no file is found there, GetVersionInfo throws
		// FileNotFoundException rather than returning an empty result.
		var info = FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory, DLL_NAME));
		// The result is the file-version string from the DLL's version resource, not the version
		// of this managed assembly. It can be null if the file carries no version information.
		return info.FileVersion;
	}

} // end of class
