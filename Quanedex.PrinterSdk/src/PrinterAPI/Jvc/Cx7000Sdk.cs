/*
 * Wraps the native CX command library. It picks a library file from the printer's driver name,
 * loads it and checks its product name against the device. It then exposes typed wrappers over the
 * library's exported functions. Each wrapper looks up its export by name through GetFunc, passes
 * the slot and id address, and returns the native int code unchanged; some also decode an output
 * buffer into JvcPrinterStatus or JvcInquiryData. GetErrorMessage turns those codes into text,
 * using the Messages table for negated printer codes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Quanedex.PrinterSdk.PrinterAPI.Jvc
{
    internal sealed class Cx7000Sdk : ExtLibrary
    {
        /// <summary>
        /// Signatures used to call the library exports; each must match its native function, and
        /// the byte arrays are read back after the native call fills them.
        /// </summary>
        private delegate bool DCheckIfConnected(ref int slot, ref int id);
        private delegate int DLoadCard(int slot, int id, int dest, int flip, int filmInit, int imFlag);
        private delegate int DModeSelect(int slot, int id, int pc, int page, byte[] modeSelectBuffer);
        private delegate int DModeSense(int slot, int id, int pc, int page, byte[] modeSenseBuffer);
        private delegate int DMoveCard(int slot, int id, int dest, int flip, int filmInit, int imFlag);
        private delegate int DReadPosition(int slot, int id, byte[] posBuffer);
        private delegate int DScanPrinter(ref int slot, ref int id);
        private delegate int DStandardInquiry(int slot, int id, byte[] inquiryBuffer);
        private delegate int DTestUnitReady(int slot, int id);

        /// <summary>
        /// Card positions passed as dest to LoadCard and MoveCard.
        /// </summary>
        public const int POS_RETRANSFER = 0;
        public const int POS_CONTACT_IC = 1;
        public const int POS_CONTACTLESS_IC = 2;
        public const int POS_MAGNET = 3;
        public const int POS_CARD_OUTLET = 4;

        /// <summary>
        /// Native values that the bool flip and filmInit parameters are converted to before the
        /// call.
        /// </summary>
        public const int NO_FLIP_CARD = 0;
        public const int FLIP_CARD = 1;

        public const int NO_FILM_INIT = 0;
        public const int FILM_INIT = 1;

        /// <summary>
        /// Printer and library messages keyed by the positive value of a negative return code;
        /// Helpers.MapStatus matches the same keys to a DeviceStatus.
        /// </summary>
        private static readonly Dictionary<int, string> Messages = new()
        {
            { 0x0102D000, "No card" },
            { 0x0102D100, "Door Open" },
            { 0x0102D300, "Busy of Transporting" },
            { 0x0102D400, "Busy of Printing" },
            { 0x0102D500, "Busy of Transporting and Printing" },
            { 0x0102D600, "No Cassette" },
            { 0x0102D700, "No Cleaning Ro." },
            { 0x0102DA00, "Preheating" },
            { 0x0102DB00, "Initializing" },
            { 0x0102DC00, "Testing or Cleaning" },
            { 0x0102DD00, "On Setting or Transport Mode" },
            { 0x0102DE00, "Not Ready for Download" },
            { 0x0102FD00, "Sleeping" },
            { 0x0102FE00, "Password Error" },
            { 0x01039000, "Jam(Hopper)" },
            { 0x01039100, "Jam(TurnOver)" },
            { 0x01039200, "Jam(MG)" },
            { 0x01039300, "Jam(Transfer)" },
            { 0x01039400, "Jam(Discharge)" },
            { 0x01039500, "Load Failure" },
            { 0x0103A000, "Media Broken" },
            { 0x0103A100, "Media Search" },
            { 0x0103AD00, "MG Write Error" },
            { 0x0103AE00, "MG Read Error" },
            { 0x0103B000, "Ink Error" },
            { 0x0103B100, "Ink Search" },
            { 0x0103BB00, "EXT: Jam" },
            { 0x01044400, "Hardware" },
            { 0x0104A900, "MG Unconnected" },
            { 0x0104AB00, "MG Mechanical" },
            { 0x0104AC00, "MG Hardware" },
            { 0x0104AF00, "MG Communicate" },
            { 0x0104B900, "EXT. Unconnected" },
            { 0x0104BA00, "EXT. SW Setting" },
            { 0x0104BE00, "EXT. Communicate" },
            { 0x0104BF00, "EXT2. Communicate" },
            { 0x0104C000, "Turn Over Unit" },
            { 0x0104C100, "Heater Cam" },
            { 0x0104D800, "Hardware" },
            { 0x0104F000, "TR Overheat" },
            { 0x0104F100, "TR Broken" },
            { 0x0104F200, "TR Sensor Broken" },
            { 0x0104F300, "RR Overheat" },
            { 0x0104F400, "RR Broken" },
            { 0x0104F500, "RR Sensor Broken" },
            { 0x0104F600, "Overcool" },
            { 0x0104F800, "Head Overheat" },
            { 0x0104FA00, "EEPROM Broken" },
            { 0x01051A00, "Parameter List Length Error" },
            { 0x01052000, "Invalid Command Operation Code" },
            { 0x01052400, "Illegal Field in CDB" },
            { 0x01052500, "Invalid LUN" },
            { 0x01052600, "Invalid Field in Parameter List" },
            { 0x01052700, "Invalid Color Code in CDB" },
            { 0x01052A00, "Command Sequence Error" },
            { 0x01052B00, "MG Data Error" },
            { 0x01052C00, "IC Encoder not installed" },
            { 0x01052D00, "MG Encoder not installed" },
            { 0x0105FB00, "Invalid Download Data" },
            { 0x01062800, "Medium Changed" },
            { 0x01062900, "Power On or Bus Device Reset Occured" },
            { 0x0142A200, "Media Run Out" },
            { 0x0142B200, "Ink Run Out" },
            { 0x02000001, "Not enough memory" },
            { 0x02000002, "Manager is busy" },
            { 0x02000003, "Command was aborted" },
            { 0x02000004, "Timeout" },
            { 0x02000005, "No SCSI card" },
            { 0x02000006, "DLL could not be loaded, Printer offline?" },
            { 0x09000001, "Invalid parameter, such as NULL pointer" },
            { 0x09000002, "No printer found" },
            { 0x09000003, "Not enough memory" },
            { 0x09000004, "File Operator Error: fail to read file, or file content is wrong" },
            { 0x09000005, "Content of the DC is invalid: fail to get image from DC" }
        };

        /// <summary>
        /// Maps the device names built by GetDeviceName to library base names; several devices
        /// share a file, for example XID8100 and XID8300.
        /// </summary>
        private static readonly Dictionary<string, string> Devices = new()
        {
            { "CX 7000 USB", "PCP21CT" },
            { "CX 7000 NET", "PCP22CT" },
            { "CX 7600 USB", "PCP25CT" },
            { "CX 7600 NET", "PCP26CT" },
            { "CX 7650 USB", "PDR43CX" },
            { "CX 7650 NET", "PDR44CX" },
            { "XID8600 USB", "PCP27CT" },
            { "XID8600 NET", "PCP28CT" },
            { "XID8100 USB", "PCP23CT" },
            { "XID8100 NET", "PCP24CT" },
            { "XID8300 USB", "PCP23CT" },
            { "XID8300 NET", "PCP24CT" },
            { "CX-D80 USB", "PCP21CT" },
            { "CX-D80 NET", "PCP22CT" },
            { "CX-D80H USB", "PCP25CT" },
            { "CX-D80H NET", "PCP26CT" },
            { "K30 Card Printer USB", "PDR21CX4" },
            { "K30 Card Printer NET", "PDR22CX4" },
            { "K60 Card Printer USB", "PDR25CX4" },
            { "K60 Card Printer NET", "PDR26CX4" },
            { "K65 Card Printer USB", "PDR43CX4" },
            { "K65 Card Printer NET", "PDR44CX4" },
            { "SR-CP USB", "PCP21CT" },
            { "SR-CP NET", "PCP22CT" }
        };

        public string LoadedDll { get; }
        public string DeviceName { get; }

        /// <summary>
        /// DeviceName is derived first because both the default library choice and the
        /// compatibility check depend on it, and LoadLibrary runs before LibInfo.ProductName is
        /// read.
        /// </summary>
        public Cx7000Sdk(string driverName, string dll = "")
        {
            DeviceName = GetDeviceName(driverName);
            // A dll argument that is not blank takes precedence over the Devices lookup.
            LoadedDll = !string.IsNullOrWhiteSpace(dll) ? dll : GetSdkName(DeviceName);

            LoadLibrary(LoadedDll);
            var productName = LibInfo.ProductName;
            // Drops the last four characters, the " USB" or " NET" suffix that GetDeviceName adds,
            // so "CX 7000 USB" is checked as "CX 7000" against the library's product name.
            var check = DeviceName[..^4];
            if (!productName.StartsWith(check))
            {
                throw new InvalidOperationException($"The loaded DLL '{LoadedDll}' is not compatible with the device '{DeviceName}'.");
            }
        }

        /// <summary>
        /// Throws for device names missing from Devices. Only PCP libraries get a 64-bit variant:
        /// in a 64-bit process "PCP21CT" becomes "PCP21CT64.dll", while "PDR21CX4" becomes
        /// "PDR21CX4.dll" in either process.
        /// </summary>
        private static string GetSdkName(string deviceName)
        {
            if (!Devices.TryGetValue(deviceName, out var file))
            {
                throw new NotSupportedException($"The device '{deviceName}' is not supported.");
            }

            var is64 = IntPtr.Size == 8;
            var suffix = is64 && file.StartsWith("PCP") ? "64.dll" : ".dll";
            return file + suffix;
        }

        private static string GetDeviceName(string driverName)
        {
            // Finds the first uppercase 'U', which is taken to start "USB". The model part before
            // it keeps its trailing space, so "CX 7000 USB..." becomes "CX 7000 USB", matching the
            // keys in Devices. A 'U' at index 0 does not count.
            var usbIndex = driverName.IndexOf('U');
            if (usbIndex > 0)
            {
                return driverName[..usbIndex] + "USB";
            }

            // Reached only when no uppercase 'U' follows index 0; "LAN" is matched in any case, so
            // "CX 7000 LAN" becomes "CX 7000 NET".
            var netIndex = driverName.IndexOf("LAN", StringComparison.InvariantCultureIgnoreCase);
            if (netIndex > 0)
            {
                return driverName[..netIndex] + "NET";
            }

            throw new NotSupportedException($"The driver '{driverName}' is not supported.");
        }

        /// <summary>
        /// Native calls report failures as negative codes, so the code is negated before lookup;
        /// -0x0102D000 becomes 0x0102D000 and yields "102d000 - No card". The three Port Manager
        /// ranges report only the low 16 bits, so 0x02010005 gives "0x5 is an Invalid SRB status
        /// value...".
        /// </summary>
        public static string GetErrorMessage(int errorCode)
        {
            var realError = -errorCode;

            return realError switch
            {
                >= 0x02010000 and <= 0x0201FFFF => $"0x{realError & 0x0000ffff:x} is an Invalid SRB status value from the CX Port Manager.",
                >= 0x02020000 and <= 0x0202FFFF => $"0x{realError & 0x0000ffff:x} is an Invalid HA status value from CX Port Manager.",
                >= 0x02030000 and <= 0x0203FFFF => $"0x{realError & 0x0000ffff:x} is an Invalid Target status value from CX Port Manager.",
                _ => realError switch
                {
                    0 => "NoError",
                    -1 => "_BUSY",
                    -2 => "_TARGET_BUSY1",
                    -3 => "_BUS_BUSY",
                    -4 => "_TARGET_BUSY2",
                    -5 => "_TARGET_BUSY3",
                    < 0 => $"Unknown API error: 0x{errorCode:x}",
                    _ when Messages.ContainsKey(realError) => $"{realError:x} - " + Messages[realError],
                    _ => $"Unknown Printer Error '0x{realError:x}'"
                }
            };
        }

        /// <summary>
        /// The bool options become native ints, and block true passes 0 while false passes 1 as the
        /// last argument.
        /// </summary>
        public int LoadCard(int slot, int id, int dest, bool flip = false, bool filmInit = false, bool block = true)
        {
            return GetFunc<DLoadCard>("CXCMD_LoadCard")(slot, id, dest, flip ? FLIP_CARD : NO_FLIP_CARD,
                filmInit ? FILM_INIT : NO_FILM_INIT, block ? 0 : 1);
        }

        /// <summary>
        /// Uses the same argument conversion as LoadCard but calls the move export, which Cx7000
        /// uses for a card already inside.
        /// </summary>
        public int MoveCard(int slot, int id, int dest, bool flip = false, bool filmInit = false, bool block = true)
        {
            return GetFunc<DMoveCard>("CXCMD_MoveCard")(slot, id, dest, flip ? FLIP_CARD : NO_FLIP_CARD,
                filmInit ? FILM_INIT : NO_FILM_INIT, block ? 0 : 1);
        }

        /// <summary>
        /// The native function writes the address it finds into slot and id.
        /// </summary>
        public int ScanPrinter(ref int slot, ref int id)
        {
            return GetFunc<DScanPrinter>("CXCMD_ScanPrinter")(ref slot, ref id);
        }

        public bool CheckIfConnected(ref int slot, ref int id)
        {
            return GetFunc<DCheckIfConnected>("CXCMD_CheckIfConnected")(ref slot, ref id);
        }

        public int TestUnitReady(int slot, int id)
        {
            return GetFunc<DTestUnitReady>("CXCMD_TestUnitReady")(slot, id);
        }

        /// <summary>
        /// Decodes the 8-byte position buffer: byte 0 equal to 0x04 means no card, byte 7 is the
        /// card position and bit 0 of byte 1 the load mode. The status is built even when the call
        /// fails, and an unfilled zero buffer reads as CardPresent true, so callers must check the
        /// return code first.
        /// </summary>
        public int ReadPosition(int slot, int id, out JvcPrinterStatus status)
        {
            var posBuffer = new byte[8];
            var ret = GetFunc<DReadPosition>("CXCMD_ReadPosition")(slot, id, posBuffer);

            status = new JvcPrinterStatus
            {
                CardPresent = posBuffer[0] != 0x04,
                CardPosition = (JvcCardPosition)posBuffer[7],
                LoadMode = (JvcLoadMode)(posBuffer[1] & 0x01)
            };

            return ret;
        }

        /// <summary>
        /// Reads a 96-byte inquiry block with single-byte option flags at offsets 40 to 47 and
        /// fixed-width, trimmed ASCII fields, such as the 16-byte product id at offset 16 and the
        /// 8-byte firmware version at 32.
        /// </summary>
        public int StandardInquiry(int slot, int id, out JvcInquiryData data)
        {
            var buffer = new byte[96];
            var ret = GetFunc<DStandardInquiry>("CXCMD_StandardInquiry")(slot, id, buffer);

            data = new JvcInquiryData()
            {
                MgOption = (ContactOption)buffer[40],
                IcContactOption = (ContactOption)buffer[41],
                IcContactRWOption = buffer[42] == 0x01,
                IcAntenna = buffer[43] == 0x01,
                TurnOverUnitOption = buffer[44] == 0x01,
                BendRemedyHeatRollerOption = buffer[45] == 0x01,
                SecurityLockOption = buffer[46] == 0x01,
                Laminator = buffer[47] == 0x01,
                ProductId = Encoding.ASCII.GetString(buffer, 16, 16).Trim(),
                FirmwareVersion = Encoding.ASCII.GetString(buffer, 32, 8).Trim(),
                LaminatorVersion = Encoding.ASCII.GetString(buffer, 50, 8).Trim(),
                ThermalHeadInfo = Encoding.ASCII.GetString(buffer, 58, 13).Trim(),
                ConfigVersion = Encoding.ASCII.GetString(buffer, 71, 8).Trim(),
                TableVersion = Encoding.ASCII.GetString(buffer, 79, 8).Trim()
            };

            return ret;
        }
        /// <summary>
        /// The buffer is sized by page, with 10 bytes for any unlisted page; the page control
        /// argument sent is 0x01.
        /// </summary>
        public int ModeSense(int slot, int id, int page, out byte[] data)
        {
            var dataLength = page switch
            {
                0x23 => 44, //35
                0x28 => 64, //40
                0x2A => 14, //42
                0x2C => 28, //44
                0x2D => 104, //45
                0x18 => 24, //24
                0x19 => 30, //25
                _ => 10
            };

            data = new byte[dataLength];

            return GetFunc<DModeSense>("CXCMD_ModeSense")(slot, id, 0x01, page, data);
        }

        /// <summary>
        /// Sends the caller's buffer as given, with page control 0x00; its length and layout are up
        /// to the caller.
        /// </summary>
        public int ModeSelect(int slot, int id, int page, byte[] modeSelectBuffer)
        {
            return GetFunc<DModeSelect>("CXCMD_ModeSelect")(slot, id, 0x00, page, modeSelectBuffer);
        }
    }
}
