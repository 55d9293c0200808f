/*
 * Wraps the Seaory SDK library, loaded at construction from a fixed install folder chosen by
 * process bitness, and exposes its wide-character SOY_PR_ functions as instance methods. Each
 * wrapper asks the inherited GetFunc for the export through a Unicode stdcall delegate and calls
 * it with the printer name, so the library has to be loaded before any of them runs. The constants
 * name the info types, commands, card positions, module bits and configuration items passed to or
 * read from these functions. GetErrorMessage turns a returned code into text and falls back to the
 * Windows system message.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Quanedex.PrinterSdk.PrinterAPI.Seaory;

internal sealed class SeaorySdk : ExtLibrary
{
    /// <summary>
    /// A pointer size of 8 bytes means a 64-bit process and the x64 build; otherwise the x86 build
    /// is loaded, because a process can only load a library built for its own bitness.
    /// </summary>
    public SeaorySdk()
    {
        var is64 = IntPtr.Size == 8;
        var library = is64 ? DLL_X64_NAME : DLL_X86_NAME;
        LoadLibrary(library);
    }

    /// <summary>
    /// Both builds are loaded by full path under the Program Files (x86) install folder, so the SDK
    /// must be installed there.
    /// </summary>
    private const string DLL_X86_NAME = @"C:\Program Files (x86)\Seaory\SeaorySDK\DLL_x86\SeaorySDK.dll";
    private const string DLL_X64_NAME = @"C:\Program Files (x86)\Seaory\SeaorySDK\DLL_x64\SeaorySDK.dll";

    /// <summary>
    /// Selectors for the infoType argument of GetPrinterInfo; the answer is written into the
    /// caller's char buffer.
    /// </summary>
    public const uint INFO_MODEL_NAME = 1;
    public const uint INFO_FW_VERSION = 2;
    public const uint INFO_SERIAL_NUMBER = 3;
    public const uint INFO_CARD_POSITION = 4;
    public const uint INFO_RIBBON_TYPE = 5;
    public const uint INFO_RIBBON_COUNT = 6;
    public const uint INFO_PRINT_COUNT = 7;
    public const uint INFO_REGION_CODE = 8;
    public const uint INFO_UNCLEAN_COUNT = 9;
    public const uint INFO_INSTALLED_MODULE = 10;
    public const uint INFO_REJECT_BOX_STATUS = 11;
    public const uint INFO_CARD_OUT_STATUS = 12;
    public const uint INFO_FILM_COUNT = 13;
    public const uint INFO_MAC_ADDRESS = 14;

    /// <summary>
    /// ExecCommand codes that move the card between stations, numbered 0x01 to 0x0A.
    /// </summary>
    public const uint CMD_MOVE_CARD_TO_HOPPER = 0x01;
    public const uint CMD_MOVE_CARD_TO_CONTACT = 0x02;
    public const uint CMD_MOVE_CARD_TO_CONTACTLESS = 0x03;
    public const uint CMD_MOVE_CARD_TO_STANDBY_BACK = 0x04;
    public const uint CMD_MOVE_CARD_TO_FLIPPER = 0x05;
    public const uint CMD_MOVE_CARD_TO_REJECT_BOX_FRONT = 0x06;
    public const uint CMD_MOVE_CARD_TO_REJECT_BOX_DOWN = 0x07;
    public const uint CMD_MOVE_CARD_TO_STANDBY_FRONT = 0x08;
    public const uint CMD_MOVE_CARD_TO_FRONT = 0x09;
    public const uint CMD_MOVE_CARD_TO_PREPARE = 0x0A;

    /// <summary>
    /// Further ExecCommand codes for resets, path cleaning, flipping and erasing; values in this
    /// range without a name here, such as 0x1A, are not defined by this class.
    /// </summary>
    public const uint CMD_RESET_PRINTER_HARD = 0x15;
    public const uint CMD_RESET_PRINTER_JAM = 0x16;
    public const uint CMD_CLEAN_CARD_PATH = 0x17;
    public const uint CMD_FLIP_CARD = 0x18;
    public const uint CMD_CLEAN_CARD_PATH_NO_EJECT = 0x19;
    public const uint CMD_INITIALIZE_FLIPPER = 0x1B;
    public const uint CMD_ERASE_FULL_CARD = 0x1F;
    
    /// <summary>
    /// Named card position values; the numbering leaves out 1, 2 and 14, and 15 stands for an
    /// unknown position.
    /// </summary>
    public const uint CARD_POS_OUT_OF_PRINTER = 0;
    public const uint CARD_POS_FRONT_STANDBY = 3;
    public const uint CARD_POS_FLIPPER = 4;
    public const uint CARD_POS_MAG_IN = 5;
    public const uint CARD_POS_MAG_OUT = 6;
    public const uint CARD_POS_START_PRINTING = 7;
    public const uint CARD_POS_PRINT_END = 8;
    public const uint CARD_POS_CONTACT = 9;
    public const uint CARD_POS_CONTACTLESS = 10;
    public const uint CARD_POS_BACK_STANDBY = 11;
    public const uint CARD_POS_CARD_JAM_POS = 12;
    public const uint CARD_POS_PREPARE_POS = 13;
    public const uint CARD_POS_UNKNOW_POS = 15;
    
    /// <summary>
    /// Each module flag is a single bit, so flags combine and are tested with bitwise AND, e.g.
    /// 0x0001 | 0x0008 = 0x0009 means flipper plus RFID.
    /// </summary>
    public const uint MODULE_FLIPPER = 0x0001;
    public const uint MODULE_MAG_STRIPE = 0x0002;
    public const uint MODULE_CONTACT_IC = 0x0004;
    public const uint MODULE_RFID = 0x0008;
    public const uint MODULE_ETHERNET = 0x0010;
    /// <summary>
    /// This flag sits in bit 16, far above the others, so a mask has to keep the upper bits to see
    /// it.
    /// </summary>
    public const uint MODULE_600DPI = 0x10000;

    /// <summary>
    /// Configuration item identifiers in two numbered groups, 1 to 20 and 101 to 115.
    /// </summary>
    public const uint CONFIG_MANUAL_FEED_FRONT = 1;
    public const uint CONFIG_MANUAL_FEED_BACK = 2;
    public const uint CONFIG_INPUT_BIN = 3;
    public const uint CONFIG_ADF_HOOK_MODE = 4;
    public const uint CONFIG_OUTPUT_BIN_MODE = 5;
    public const uint CONFIG_INPUT_OUTPUT_BINDING = 6;
    public const uint CONFIG_CARD_IN_SIGNAL = 7;
    public const uint CONFIG_REJECT_BOX_SENSOR = 8;
    public const uint CONFIG_CARD_OUT_SENSOR = 9;
    public const uint CONFIG_REJECT_BIN = 10;
    public const uint CONFIG_INITIAL_RIBBON_MODE = 11;
    public const uint CONFIG_IC_CARD_POS = 12;
    public const uint CONFIG_RF_CARD_POS = 13;
    public const uint CONFIG_PRINT_POS_L = 14;
    public const uint CONFIG_PRINT_POS_T = 15;
    public const uint CONFIG_PRINT_POS_S = 16;
    public const uint CONFIG_STANDBY_FRONT_END = 17;
    public const uint CONFIG_STANDBY_BACK_END = 18;
    public const uint CONFIG_AUTO_EJECT_AT_INIT = 19;
    public const uint CONFIG_AUTO_EJECT_OUTPUT_BIN = 20;
    /// <summary>
    /// The 101 to 115 block names the items whose constants carry the RTR prefix, including three
    /// numbered user speed, temperature and offset sets.
    /// </summary>
    public const uint CONFIG_RTR_CARD_TYPE = 101;
    public const uint CONFIG_RTR_USER1_SPEED = 102;
    public const uint CONFIG_RTR_USER1_TEMPERATURE = 103;
    public const uint CONFIG_RTR_USER1_OFFSET = 104;
    public const uint CONFIG_RTR_USER2_SPEED = 105;
    public const uint CONFIG_RTR_USER2_TEMPERATURE = 106;
    public const uint CONFIG_RTR_USER2_OFFSET = 107;
    public const uint CONFIG_RTR_USER3_SPEED = 108;
    public const uint CONFIG_RTR_USER3_TEMPERATURE = 109;
    public const uint CONFIG_RTR_USER3_OFFSET = 110;
    public const uint CONFIG_RTR_FLAT_SINGLE_SIDE = 111;
    public const uint CONFIG_RTR_FLAT_FRONT_SIDE = 112;
    public const uint CONFIG_RTR_FLAT_BACK_SIDE = 113;
    public const uint CONFIG_RTR_FLAT_SPEED = 114;
    public const uint CONFIG_RTR_EJECT_CARD_SIDE = 115;
    
    /// <summary>
    /// Each delegate mirrors one native export: stdcall with CharSet.Unicode, so the printer name
    /// travels as a UTF-16 string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    private delegate uint DExecCommandW(string printer, uint command);
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    private delegate uint DGetPrinterInfo(string printer, uint infoType, [Out] char[] infoOut);
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    private delegate uint DGetPrinterStatusW(string printer, ref uint status);
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    private delegate uint DWaitPrinterBusyW(string printer, ref uint status);
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    private delegate uint DGetPrinterWarningW(string printer, ref uint warning);
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    private delegate uint DSdkVersionW([Out] char[] version);

    /// <summary>
    /// Each call asks GetFunc for SOY_PR_ExecCommandW and invokes it with the printer name and one
    /// of the CMD_ codes.
    /// </summary>
    public uint ExecCommand(string printer, uint command) => GetFunc<DExecCommandW>("SOY_PR_ExecCommandW")(printer, command);

    /// <summary>
    /// The caller supplies and sizes infoOut for the chosen INFO_ selector; this wrapper passes it
    /// through unchanged.
    /// </summary>
    public uint GetPrinterInfo(string printer, uint infoType, [Out] char[] infoOut) => GetFunc<DGetPrinterInfo>("SOY_PR_GetPrinterInfoW")(printer, infoType, infoOut);

    public uint GetPrinterStatus(string printer, ref uint status) => GetFunc<DGetPrinterStatusW>("SOY_PR_GetPrinterStatusW")(printer, ref status);

    /// <summary>
    /// Same shape as GetPrinterStatus: the status is written into the ref argument.
    /// </summary>
    public uint WaitPrinterBusy(string printer, ref uint status) => GetFunc<DWaitPrinterBusyW>("SOY_PR_WaitPrinterBusyW")(printer, ref status);
    
    /// <summary>
    /// The warning value is written into the ref argument in the same way as the status.
    /// </summary>
    public uint GetPrinterWarning(string printer, ref uint warning) => GetFunc<DGetPrinterWarningW>("SOY_PR_GetPrinterWarningW")(printer, ref warning);

    /// <summary>
    /// Reads the version into a local buffer, converts it up to the first null and returns the
    /// native result unchanged.
    /// </summary>
    public uint GetSdkVersion(out string version)
    {
        // Fixed 32-character buffer; the conversion below needs a terminating null written
        // somewhere inside it.
        var chars = new char[32];
        var r = GetFunc<DSdkVersionW>("SOY_PR_SdkVersionW")(chars);
        version = CharArrayToString(chars);
        return r;
    }

    /// <summary>
    /// Returns the characters from startIndex up to the first null, e.g. {'1','.','2','\0','x'}
    /// gives "1.2"; the buffer must hold a null at or after startIndex.
    /// </summary>
    private static string CharArrayToString(char[] chars, int startIndex = 0)
    {
        var foundIndex = Array.IndexOf(chars, '\0', startIndex);
        return new string(chars, startIndex, foundIndex - startIndex);
    }

    /// <summary>
    /// The 0x0001xxxx entries name hardware faults, firmware and encoding failures, and the
    /// 0x0002xxxx entries name conditions such as ribbon low or waiting for a card; each listed
    /// message starts with a space. Any other value goes to Win32Exception, whose Message is the
    /// Windows system text for that code, e.g. 5 gives the access-denied message.
    /// </summary>
    public static string GetErrorMessage(uint lastErrorCode)
    {
        return lastErrorCode switch
        {
            0x00010001 => " Firmware error",
            0x00010002 => " TPH thermistor error",
            0x00010003 => " Encoder error(take)",
            0x00010004 => " Encoder error(supply)",
            0x00010005 => " ADC error",
            0x00010006 => " Encoder error (film) (06)",
            0x00010007 => " Heater thermistor error (07)",
            0x00010008 => " FPGA error (08)",
            0x00010009 => " Burn FPGA error (09)",
            0x0001000A => " Burn LCD error (0A)",
            0x00010010 => " Card jam (10)",
            0x00010011 => " Card jam (11)",
            0x00010012 => " Card jam (12)",
            0x00010013 => " Card jam (13)",
            0x00010014 => " Card jam (14)",
            0x00010015 => " Card jam (15)",
            0x00010016 => " Card jam (16)",
            0x00010017 => " Card jam (17)",
            0x00010018 => " Card jam (18)",
            0x00010019 => " Card jam (19)",
            0x0001001A => " Card jam (1A)",
            0x0001001B => " Card jam (1B)",
            0x00010021 => " Cover open",
            0x00010022 => " Rejectbox open",
            0x00010023 => " Rejectbox full",
            0x00010024 => " Flat cover open (24)",
            0x00010031 => " TPH cam error",
            0x00010032 => " ADF cam error",
            0x00010033 => " Flipper error",
            0x00010034 => " Heater cam error (34)",
            0x00010035 => " Flat cam error (35)",
            0x00010041 => " Ribbon out (41)",
            0x00010042 => " Ribbon error (42)",
            0x00010043 => " Ribbon missing (43)",
            0x00010044 => " Ribbon unsupport (44)",
            0x00010045 => " Ribbon missing (45)",
            0x00010046 => " Ribbon out (46)",
            0x00010047 => " Ribbon mismatch (47)",
            0x00010048 => " Ribbon error (48)",
            0x00010049 => " Ribbon error (49)",
            0x0001004A => " Ribbon installation error (4A)",
            0x00010051 => " Card feed error (51)",
            0x00010052 => " Card feed error (52)",
            0x00010053 => " Card feed error (53)",
            0x0001005E => " Card eject error (5E)",
            0x0001005F => " Card out (5F)",
            0x00010061 => " Auth. error (61)",
            0x00010062 => " Auth. error (62)",
            0x00010063 => " Auth. error (63)",
            0x00010071 => " Film out (71)",
            0x00010072 => " Film error (72)",
            0x00010073 => " Film missing (73)",
            0x00010074 => " Film unsupport (74)",
            0x00010075 => " Film missing (75)",
            0x00010076 => " Film out (76)",
            0x00010077 => " Film error (77)",
            0x00010078 => " Film error (78)",
            0x00010079 => " Film unsupport (79)",
            0x0001007A => " Film installation error (7A)",
            0x000100A1 => " The firmware command is not supported.",
            0x000100A2 => " The firmware command parameter is wrong.",
            0x000100A3 => " The firmware task is not created.",
            0x000100A4 => " The firmware command is rejected.",
            0x000100A5 => " The printer memory is full.",
            0x000100A6 => " Need authentication before processing command.",
            0x000100A7 => " Fail to update firmware.",
            0x00011001 => " Track data is empty.",
            0x00011002 => " There is wrong character in track 1.",
            0x00011003 => " There is wrong character in track 2.",
            0x00011004 => " There is wrong character in track 3.",
            0x00011005 => " Magnetic encoding module is not attached.",
            0x00011006 => " Encoding magnetic stripe fail!",
            0x00011007 => " The flipper module is not attached.",
            0x00011008 => " The 600DPI feature is not enabled.",
            0x00011009 => " Track 1 is empty.",
            0x0001100A => " Track 2 is empty.",
            0x0001100B => " Track 3 is empty.",
            0x0001100C => " Track 1,2 are empty.",
            0x0001100D => " Track 1,3 are empty.",
            0x0001100E => " Track 2,3 are empty.",
            0x0001100F => " Track 1,2,3 are empty.",
            0x00011011 => " Ribbon is not matched setting.",
            0x00011012 => " The feature of printing non-standard length card is not enabled.",
            0x00011013 => " The drawing text or image is outside the scope of the card.",
            0x00011014 => " There is no card in printer.",
            0x00011015 => " Please take out ribbon.",
            0x00011020 => " Magstripe is blank.",
            0x00011021 => " Track 1 data has errors.",
            0x00011022 => " Track 2 data has errors.",
            0x00011023 => " Track 3 data has errors.",
            0x00011024 => " Track 1,2 data has errors.",
            0x00011025 => " Track 1,3 data has errors.",
            0x00011026 => " Track 2,3 data has errors.",
            0x00011027 => " Track 1,2,3 data has errors.",
            0x00011030 => " The smart card module is not attached.",
            0x00011031 => " Calibrate smart card position fail.",
            0x00011040 => " The firmware file does not match the printer model.",
            0x00011041 => " The current firmware version is the same as the firmware file.",
            0x00011042 => " The current firmware version is newer than firmware file.",
            0x00020001 => " Ribbon low",
            0x00020002 => " Card low 3",
            0x00020003 => " Waiting for card insertion",
            0x00020004 => " Waiting for card removal",
            0x00020005 => " Card low 2",
            0x00020006 => " Card low 1",
            0x00020009 => " Cleaning procedure recommended",
            0x0002000A => " Data undentified",
            0x00020011 => " Magstripe is blank",
            0x00020014 => " Magstripe data error",
            _ => new Win32Exception((int)lastErrorCode).Message
        };
    }

}
