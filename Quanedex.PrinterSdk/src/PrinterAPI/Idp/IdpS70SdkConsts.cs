/*
 * Turns raw Smart 70 module status words into readable names and an error flag. ParseStatus takes
 * a module id and a 64-bit status word and asks Helpers.GetModuleType for the module kind. It then
 * tests that kind's bit constants one by one, adding a text entry to StatusNames for each set bit,
 * and sets IsError from that kind's error and failure masks. IsCardPresent answers one narrower
 * question straight from the id range and the sensor bits. The same bit means different things in
 * different modules, so the module kind must be settled before any bit is read.
 */
using Quanedex.PrinterSdk.PrinterAPI.Idp.Data;

namespace Quanedex.PrinterSdk.PrinterAPI.Idp
{
    /// <summary>
    /// Holds only compile-time constants and two static methods; nothing in this class keeps state
    /// between calls, and each result is built from the method's two arguments plus, in
    /// ParseStatus, the module kind returned by Helpers.GetModuleType.
    /// </summary>
    internal static class IdpS70SdkConsts
    {
        #region Definition for Smart 70    

        /// <summary>
        /// Device list selectors are single bits: USB is bit 0 and network is bit 1. ALL is their
        /// OR, 0x0001 | 0x0002 = 0x0003, so either transport can be tested with an AND mask rather
        /// than by comparing against ALL.
        /// </summary>
        public const int SMART70_DEVICELIST_USB = 0x0001;
        public const int SMART70_DEVICELIST_NET = 0x0002;
        public const int SMART70_DEVICELIST_ALL = 0x0003;

        // TEST FUNCTION RELATED CONSTANT //
        public const int PAGE_P1_FRONT = 0; // page1 front (color panel)
        /// <summary>
        /// The four page indices run 0 to 3, two pages with a front and a back each. Page n
        /// (counted from 0) side s (front 0, back 1) maps to 2n + s, so page 2 back is 2*1 + 1 = 3.
        /// </summary>
        public const int PAGE_P1_BACK = 1; // page1 back  (black panel)
        public const int PAGE_P2_FRONT = 2; // page2 front (overlay panel)
        public const int PAGE_P2_BACK = 3; // page2 back (UV)

        /// <summary>
        /// PAGE_MAX is the number of page indices, one past the last index PAGE_P2_BACK, so it
        /// works as an array length or as an exclusive loop bound over 0 to 3.
        /// </summary>
        public const int PAGE_MAX = 4;

        /// <summary>
        /// Panel values are one bit each, bits 0 to 3, so several panels combine by OR and are
        /// tested with AND; color plus overlay is 0x01 | 0x04 = 0x05. Unlike the page indices
        /// above, these are flags, not positions.
        /// </summary>
        public const int PANEL_COLOR = 0x01; // BIT 0
        public const int PANEL_BLACK = 0x02; // BIT 1
        public const int PANEL_OVERLAY = 0x04; // BIT 2
        public const int PANEL_UV = 0x08; // BIT 3


        /// <summary>
        /// The two side values differ only in bit 2 (0 versus 4), so telling them apart means
        /// checking whether that bit is set.
        /// </summary>
        public const int SMART70_DUALI_MIFARE_SIDEA = 0x00000000;
        public const int SMART70_DUALI_MIFARE_SIDEB = 0x00000004;
        //  EJECT OPTION PARMETERS  //
        public const int SMART70_INTERNALDEV = 0x01;
        public const int SMART70_EXTERNALDEV = 0x02;

        public const int INVALID_PREEMPTION = 0xFFFF;

        /* Status type */
        public const byte DEV_STACKER = 0x70;
        /// <summary>
        /// The DEV_ status types sit in the high nibble, 0x10 apart, and each is the lowest id of a
        /// 16-wide block; the ParseStatus documentation lists the same blocks, for example 0x40 to
        /// 0x4F for the printer. IsCardPresent tests those blocks with literal bounds matching
        /// DEV_PRINTER, DEV_LAMINATOR, DEV_FLIPPER and DEV_STACKER, and no constant here uses 0x30.
        /// </summary>
        public const byte DEV_FLIPPER = 0x60;
        public const byte DEV_LAMINATOR = 0x50;
        public const byte DEV_PRINTER = 0x40;
        public const byte DEV_MULTI_HOPPER = 0x20;
        public const byte DEV_HOPPER = 0x10;

        public const int SMART70_MAX_MODULES = 10;

        // Command Flag for Smart 70
        public const byte SMART70_COMMAND_WAITFINISH = 0x00;
        public const byte SMART70_COMMAND_ONLY = 0x01;

        /// <summary>
        /// The command flags differ in bit 0 (wait for finish versus command only) and the print
        /// flags in bit 4 (eject versus hold), so the two pairs never share a bit. In each pair the
        /// first choice is zero, so if they are OR-ed together, 0x11 means command only plus hold
        /// and 0x00 means wait plus eject.
        /// </summary>
        public const byte SMART70_PRINT_EJECT = 0x00;
        public const byte SMART70_PRINT_HOLD = 0x10;

        // Single Hopper Flag for Smart 70 Series
        public const byte SMART70_LEFTSIDE = 0x00;
        /// <summary>
        /// The single-hopper side values are 0 and 1 in the low nibble, while the multi-hopper
        /// values below fill the high nibble, so the two sets do not share a bit.
        /// </summary>
        public const byte SMART70_RIGHTSIDE = 0x01;

        // Multi Hopper Flag for Smart 70 Series   
        public const byte SMART70_MULINHOPPER_AUTO = 0x00;
        /// <summary>
        /// Multi-hopper numbers are the hopper index shifted into the high nibble, n &lt;&lt; 4:
        /// hopper 3 is 0x30, hopper 6 is 0x60, and AUTO is zero. They are numbered values, not
        /// flags. Because 0x30 equals 0x10 | 0x20, an AND test for hopper 1 would also match hopper
        /// 3, so they have to be compared whole.
        /// </summary>
        public const byte SMART70_MULINHOPPER_1 = 0x10;
        public const byte SMART70_MULINHOPPER_2 = 0x20;
        public const byte SMART70_MULINHOPPER_3 = 0x30;
        public const byte SMART70_MULINHOPPER_4 = 0x40;
        public const byte SMART70_MULINHOPPER_5 = 0x50;
        public const byte SMART70_MULINHOPPER_6 = 0x60;

        // Card Position Flag for Smart 70
        public const byte SM70_CARDPOS_MAG = 0x01;
        /// <summary>
        /// Card positions are the sequential values 1 to 4 rather than bit flags, since 0x03
        /// (contactless) equals 0x01 | 0x02; compare them for equality instead of testing bits.
        /// </summary>
        public const byte SM70_CARDPOS_CONTACT = 0x02;
        public const byte SM70_CARDPOS_CONTACTLESS = 0x03;
        public const byte SM70_CARDPOS_BASE = 0x04;

        /// <summary>
        /// These module flags occupy bits 2 to 5, one bit each, so hold card and command failed
        /// together read 0x04 | 0x20 = 0x24; bits 0 and 1 have no constant here.
        /// </summary>
        public const int MODS_HOLD_CARD = 0x00000004;
        public const int MODS_INIT = 0x00000008;
        public const int MODS_CMD_RUNNING = 0x00000010;
        public const int MODS_CMD_FAILED = 0x00000020;

        /// <summary>
        /// Printer status word layout as ParseStatus reads it: bits 0 to 10 hold the _M_ flags,
        /// bits 11 to 31 the _S_ flags, and bits 32 to 62 the _E_ and _F_ flags. Bit 63 is never
        /// used, so every constant stays a positive long. Bits with no constant, such as 12 to 14,
        /// add no name and never affect IsError.
        /// </summary>
        public const long S7PS_M_SBSRUNNING = 0x00000001;
        public const long S7PS_M_CARDMOVE = 0x00000002;
        public const long S7PS_M_CARDIN = 0x00000004;
        public const long S7PS_M_CARDOUT = 0x00000008;
        public const long S7PS_M_THEAD = 0x00000010;
        public const long S7PS_M_SEEKRIBBON = 0x00000020;
        public const long S7PS_M_MOVERIBBON = 0x00000040;
        public const long S7PS_M_PRINT = 0x00000080;
        public const long S7PS_M_MAGRW = 0x00000100;
        public const long S7PS_M_RECVPRINTDATA = 0x00000200;
        public const long S7PS_M_INIT = 0x00000400;
        public const long S7PS_S_READY = 0x00000800;
        public const long S7PS_S_INSTALLINTENCODER = 0x00008000;
        public const long S7PS_S_INSTALLEXTHOPPER = 0x00010000;
        public const long S7PS_S_INSTALLEXTSTACKER = 0x00020000;
        public const long S7PS_S_INSTALLEXTENCODER = 0x00040000;
        public const long S7PS_S_INSTALLEXTLAMINATOR = 0x00080000;
        public const long S7PS_S_INSTALLEXTFLIPPER = 0x00100000;
        public const long S7PS_S_INSTALLEXTETC = 0x00200000;
        public const long S7PS_S_CASEOPEN = 0x00400000;
        public const long S7PS_S_SOFTLOCKED = 0x00800000;
        public const long S7PS_S_KEYLOCKED = 0x01000000;
        public const long S7PS_S_DETECTCARD = 0x02000000;
        public const long S7PS_S_DETECTFRONTDEVICE = 0x04000000;
        public const long S7PS_S_DETECTREARDEVICE = 0x08000000;
        public const long S7PS_S_CLEANWARNING = 0x10000000;
        public const long S7PS_S_HAVEPRINTDATA = 0x20000000;
        public const long S7PS_S_SBSMODE = 0x40000000;
        /// <summary>
        /// TESTMODE is bit 31. The literal 0x80000000 is an unsigned int that widens to the
        /// positive long 2147483648 with no cast, the same value the unchecked casts give for bit
        /// 31 in the other groups.
        /// </summary>
        public const long S7PS_S_TESTMODE = 0x80000000;
        /// <summary>
        /// The error flags begin at bit 32, just above the state flags: 0x100000000 is 1 &lt;&lt;
        /// 32, so a status that fits in 32 bits can never show a printer error or fault. The extra
        /// leading zeros in these literals do not change the value.
        /// </summary>
        public const long S7PS_E_CARDIN = 0x000000100000000;
        public const long S7PS_E_CARDMOVE = 0x000000200000000;
        public const long S7PS_E_CARDOUT = 0x000000400000000;
        public const long S7PS_E_THEADLIFT = 0x000000800000000;
        /// <summary>
        /// Bits 36 and 37 have no constant, so PRINT sits at bit 38 (0x4000000000) right after
        /// THEADLIFT at bit 35; a word with only those skipped bits set gets no name and no error
        /// from ParseStatus.
        /// </summary>
        public const long S7PS_E_PRINT = 0x4000000000;
        public const long S7PS_E_MAGRW = 0x8000000000;
        public const long S7PS_E_MAGREADT1 = 0x10000000000;
        public const long S7PS_E_MAGREADT2 = 0x20000000000;
        public const long S7PS_E_MAGREADT3 = 0x40000000000;
        public const long S7PS_E_CONNECTEXTHOPPER = 0x80000000000;
        public const long S7PS_E_CONNECTEXTSTACKER = 0x100000000000;
        public const long S7PS_E_CONNECTEXTENCODER = 0x200000000000;
        public const long S7PS_E_CONNECTEXTLAMINATOR = 0x400000000000;
        public const long S7PS_E_CONNECTEXTFLIPPER = 0x800000000000;
        public const long S7PS_E_CONNECTEXTETC = 0x1000000000000;
        public const long S7PS_E_EXTPRESETMATCH = 0x2000000000000;
        /// <summary>
        /// After EXTPRESETMATCH at bit 49, bits 50 to 52 are unnamed, and the flags resume with
        /// SCHEDULER at bit 53 and RIBBONEMPTY at bit 54, followed by RIBBONSEEK and RIBBONMOVE at
        /// 55 and 56.
        /// </summary>
        public const long S7PS_E_SCHEDULER = 0x20000000000000;
        public const long S7PS_E_RIBBONEMPTY = 0x40000000000000;
        public const long S7PS_E_RIBBONSEEK = 0x80000000000000;
        public const long S7PS_E_RIBBONMOVE = 0x100000000000000;
        /// <summary>
        /// The _F_ group fills bits 57 to 62, with CONFIG at 0x4000000000000000 being bit 62, the
        /// highest bit a positive long can hold.
        /// </summary>
        public const long S7PS_F_THEADABSENT = 0x200000000000000;
        public const long S7PS_F_THEADOVERHEAT = 0x400000000000000;
        public const long S7PS_F_RIBBONABSENT = 0x800000000000000;
        public const long S7PS_F_PRINTDATA = 0x1000000000000000;
        public const long S7PS_F_INCORRECTPASSWORRD = 0x2000000000000000;
        public const long S7PS_F_CONFIG = 0x4000000000000000;
        /// <summary>
        /// E_MASK ORs eighteen of the twenty _E_ constants; SCHEDULER (bit 53) and RIBBONEMPTY (bit
        /// 54) are not in it, so ParseStatus names them, but neither sets IsError by itself. A
        /// status of only 0x40000000000000, for example, yields "ribbon is empty" with IsError
        /// false.
        /// </summary>
        public const long S7PS_E_MASK =
                S7PS_E_CARDIN
                | S7PS_E_CARDMOVE
                | S7PS_E_CARDOUT
                | S7PS_E_THEADLIFT
                | S7PS_E_PRINT
                | S7PS_E_MAGRW
                | S7PS_E_MAGREADT1
                | S7PS_E_MAGREADT2
                | S7PS_E_MAGREADT3
                | S7PS_E_CONNECTEXTHOPPER
                | S7PS_E_CONNECTEXTSTACKER
                | S7PS_E_CONNECTEXTENCODER
                | S7PS_E_CONNECTEXTLAMINATOR
                | S7PS_E_CONNECTEXTFLIPPER
                | S7PS_E_CONNECTEXTETC
                | S7PS_E_EXTPRESETMATCH
                | S7PS_E_RIBBONSEEK
                | S7PS_E_RIBBONMOVE;
        /// <summary>
        /// F_MASK collects all six _F_ constants, bits 57 to 62, and ParseStatus ORs its test with
        /// the E_MASK test, so any fault or any masked error marks the printer status as an error.
        /// </summary>
        public const long S7PS_F_MASK =
                S7PS_F_THEADABSENT
                | S7PS_F_THEADOVERHEAT
                | S7PS_F_RIBBONABSENT
                | S7PS_F_PRINTDATA
                | S7PS_F_INCORRECTPASSWORRD
                | S7PS_F_CONFIG;

        /// <summary>
        /// Hopper status layout: card-out motion at bit 1, ready and processing at bits 16 and 17,
        /// cartridge, card-out and hook sensors at bits 25 to 31, the single error at bit 33 and
        /// the init failure at bit 48. ParseStatus reads only these twelve bits and ignores all
        /// others in a hopper word.
        /// </summary>
        public const long S7IS_M_CARDOUT = 0x00000002;
        public const long S7IS_S_READY = 0x00010000;
        public const long S7IS_M_PROCESSING = 0x00020000;
        public const long S7IS_S_CATRIDGENEAREMPTY = 0x02000000;
        public const long S7IS_S_CATRIDGEEMPTY = 0x04000000;
        public const long S7IS_S_CATRIDGELOCK = 0x08000000;
        public const long S7IS_S_CATRIDGECONTACT = 0x10000000;
        public const long S7IS_S_CARDOUT = 0x20000000;
        public const long S7IS_S_REARHOOK = 0x40000000;
        /// <summary>
        /// Bit 31 written as unchecked((long)0x80000000) is the positive value 2147483648, because
        /// the uint literal widens to long and is not sign-extended.
        /// </summary>
        public const long S7IS_S_FRONTHOOK = unchecked((long) 0x80000000);
        public const long S7IS_E_CARDOUT = 0x200000000;
        public const long S7IS_F_INIT = 0x01000000000000;
        /// <summary>
        /// Each hopper mask holds a single bit: E_CARDOUT (bit 33) and F_INIT (bit 48). ParseStatus
        /// tests F_INIT directly rather than F_MASK, which has the same value. The empty and
        /// near-empty cartridge bits are in neither mask, so an empty hopper alone does not set
        /// IsError.
        /// </summary>
        public const long S7IS_E_MASK = S7IS_E_CARDOUT;
        public const long S7IS_F_MASK = S7IS_F_INIT;

        /// <summary>
        /// Multi-hopper layout: bits 0 to 3 are init, card-out, ready and processing. Bits 4 to 9
        /// report hoppers 1 to 6 connected and bits 10 to 15 report them running, so hopper n
        /// connected is 0x10 &lt;&lt; (n - 1) and running is 0x400 &lt;&lt; (n - 1); hopper 3
        /// running is 0x400 &lt;&lt; 2 = 0x1000. Limit, shifter and card-in sensors fill bits 18 to
        /// 31.
        /// </summary>
        public const long S7MS_M_INIT = 0x00000001;
        public const long S7MS_M_CARDOUT = 0x00000002;
        public const long S7MS_S_READY = 0x00000004;
        public const long S7MS_M_PROCESSING = 0x00000008;
        public const long S7MS_S_HOPPER1CONNECT = 0x00000010;
        public const long S7MS_S_HOPPER2CONNECT = 0x00000020;
        public const long S7MS_S_HOPPER3CONNECT = 0x00000040;
        public const long S7MS_S_HOPPER4CONNECT = 0x00000080;
        public const long S7MS_S_HOPPER5CONNECT = 0x00000100;
        public const long S7MS_S_HOPPER6CONNECT = 0x00000200;
        public const long S7MS_M_HOPPER1RUN = 0x00000400;
        public const long S7MS_M_HOPPER2RUN = 0x00000800;
        public const long S7MS_M_HOPPER3RUN = 0x00001000;
        public const long S7MS_M_HOPPER4RUN = 0x00002000;
        public const long S7MS_M_HOPPER5RUN = 0x00004000;
        public const long S7MS_M_HOPPER6RUN = 0x00008000;
        public const long S7MS_S_LEFTLSENSOR = 0x00040000;
        public const long S7MS_S_RIGHTLSENSOR = 0x00080000;
        public const long S7MS_S_SPSENSORA = 0x00100000;
        public const long S7MS_S_SPSENSORB = 0x00200000;
        public const long S7MS_S_SPSENSORC = 0x00400000;
        public const long S7MS_S_SPSENSORD = 0x00800000;
        public const long S7MS_S_CISENSORA0 = 0x01000000;
        public const long S7MS_S_CISENSORA1 = 0x02000000;
        public const long S7MS_S_CISENSORB0 = 0x04000000;
        public const long S7MS_S_CISENSORB1 = 0x08000000;
        public const long S7MS_S_CISENSORC0 = 0x10000000;
        public const long S7MS_S_CISENSORC1 = 0x20000000;
        public const long S7MS_S_CISENSORD0 = 0x40000000;
        public const long S7MS_S_CISENSORD1 = unchecked((long) 0x80000000);
        /// <summary>
        /// Unlike the hopper, flipper, stacker and laminator words, the multi-hopper init failure
        /// sits at bit 32 (0x0100000000). Bit 34 has no constant between CARDOUT (33) and RUN (35).
        /// </summary>
        public const long S7MS_F_INIT = 0x0100000000;
        public const long S7MS_E_CARDOUT = 0x0200000000;
        public const long S7MS_E_RUN = 0x0800000000;
        /// <summary>
        /// Per-hopper control errors use bits 36 to 41, empty flags bits 42 to 47 and general
        /// hopper errors bits 48 to 53, each block ordered hopper 1 to 6; hopper n control error is
        /// 0x1000000000 &lt;&lt; (n - 1).
        /// </summary>
        public const long S7MS_E_HOPPER1CONTROL = 0x01000000000;
        public const long S7MS_E_HOPPER2CONTROL = 0x02000000000;
        public const long S7MS_E_HOPPER3CONTROL = 0x04000000000;
        public const long S7MS_E_HOPPER4CONTROL = 0x08000000000;
        public const long S7MS_E_HOPPER5CONTROL = 0x010000000000;
        public const long S7MS_E_HOPPER6CONTROL = 0x020000000000;
        public const long S7MS_E_HOPPER1EMPTY = 0x040000000000;
        public const long S7MS_E_HOPPER2EMPTY = 0x080000000000;
        public const long S7MS_E_HOPPER3EMPTY = 0x100000000000;
        public const long S7MS_E_HOPPER4EMPTY = 0x200000000000;
        public const long S7MS_E_HOPPER5EMPTY = 0x400000000000;
        public const long S7MS_E_HOPPER6EMPTY = 0x800000000000;
        /// <summary>
        /// Bit 48 is the hopper 1 error here. The same bit is the init failure in the hopper,
        /// stacker, flipper and laminator words and CONNECTEXTETC in the printer word, which is why
        /// ParseStatus must pick the module type before testing any bit.
        /// </summary>
        public const long S7MS_E_HOPPER1 = 0x01000000000000;
        public const long S7MS_E_HOPPER2 = 0x02000000000000;
        public const long S7MS_E_HOPPER3 = 0x04000000000000;
        public const long S7MS_E_HOPPER4 = 0x08000000000000;
        public const long S7MS_E_HOPPER5 = 0x010000000000000;
        public const long S7MS_E_HOPPER6 = 0x020000000000000;
        /// <summary>
        /// E_MASK ORs fourteen constants: card-out, run, the six control errors and the six hopper
        /// errors. The six empty flags are not in it, so a status with only hopper 2 empty
        /// (0x080000000000) is named but leaves IsError false.
        /// </summary>
        public const long S7MS_E_MASK =
                S7MS_E_CARDOUT
                | S7MS_E_RUN
                | S7MS_E_HOPPER1CONTROL
                | S7MS_E_HOPPER2CONTROL
                | S7MS_E_HOPPER3CONTROL
                | S7MS_E_HOPPER4CONTROL
                | S7MS_E_HOPPER5CONTROL
                | S7MS_E_HOPPER6CONTROL
                | S7MS_E_HOPPER1
                | S7MS_E_HOPPER2
                | S7MS_E_HOPPER3
                | S7MS_E_HOPPER4
                | S7MS_E_HOPPER5
                | S7MS_E_HOPPER6;
        /// <summary>
        /// F_MASK holds only F_INIT, bit 32, so multi-hopper IsError is true exactly when one of
        /// these fifteen bits is set.
        /// </summary>
        public const long S7MS_F_MASK =
                S7MS_F_INIT
                ;

        /// <summary>
        /// Stacker layout: motion flags at bits 0, 2 and 3, ready and processing at 16 and 17,
        /// sensor flags at bits 25 to 31, errors at bits 32, 34 and 35, and the init failure at bit
        /// 48.
        /// </summary>
        public const long S7OS_M_CARDIN = 0x00000001;
        public const long S7OS_M_LIFTUP = 0x00000004;
        public const long S7OS_M_LIFTDOWN = 0x00000008;
        public const long S7OS_S_READY = 0x00010000;
        public const long S7OS_M_PROCESSING = 0x00020000;
        public const long S7OS_S_CARDSTANDBY = 0x02000000;
        public const long S7OS_S_CATRIDHAVESPACE = 0x04000000;
        public const long S7OS_S_CATRIDGELOCK = 0x08000000;
        public const long S7OS_S_CATRIDGECONTACT = 0x10000000;
        public const long S7OS_S_CARDINENABLER = 0x20000000;
        public const long S7OS_S_LIFTUP = 0x40000000;
        public const long S7OS_S_DETECTCARDIN = unchecked((long) 0x80000000);
        public const long S7OS_E_CARDIN = 0x0100000000;
        public const long S7OS_E_LIFTUP = 0x0400000000;
        public const long S7OS_E_LIFTDOWN = 0x0800000000;
        public const long S7OS_F_INIT = 0x01000000000000;
        /// <summary>
        /// These two masks have no access modifier, so they are private to this class. They are
        /// written as literals rather than ORs: 0x0D00000000 covers bits 32, 34 and 35, exactly
        /// E_CARDIN | E_LIFTUP | E_LIFTDOWN (0x01 + 0x04 + 0x08 = 0x0D), and F_MASK equals F_INIT.
        /// Changing a stacker error bit means updating the literal by hand.
        /// </summary>
        const long S7OS_E_MASK = unchecked((long) 0x0D00000000);
        const long S7OS_F_MASK = unchecked((long) 0x01000000000000);

        /// <summary>
        /// Flipper layout: motion at bits 0 to 3, reader and scanner sensors at bits 4 to 5 and 8
        /// to 12, ready and processing at 16 and 17, board and position sensors at bits 21 to 31,
        /// errors at bits 32 to 37 and the init failure at bit 48.
        /// </summary>
        public const long S7FS_M_CARDIN = 0x00000001;
        public const long S7FS_M_CARDOUT = 0x00000002;
        public const long S7FS_M_FLIPPING = 0x00000004;
        public const long S7FS_M_CARDMOVE = 0x00000008;
        public const long S7FS_S_SMARTREADERDOWN = 0x00000010;
        public const long S7FS_S_SMARTREADERUP = 0x00000020;
        public const long S7FS_S_EXTBOARDCONNSENSOR = 0x00000100;
        public const long S7FS_S_DETECTCARDSCANIN = 0x00000200;
        public const long S7FS_S_DETECTCARDSCANOUT = 0x00000400;
        public const long S7FS_S_SMARTREADERCAMSENSOR = 0x00000800;
        public const long S7FS_S_NOTINSTALLSCANMOD = 0x00001000;
        public const long S7FS_S_READY = 0x00010000;
        public const long S7FS_M_PROCESSING = 0x00020000;
        public const long S7FS_S_V2BOARD = 0x00200000;
        public const long S7FS_S_FLIPPERBOTTOM = 0x00400000;
        public const long S7FS_S_FLIPPERTOP = 0x00800000;
        public const long S7FS_S_CATRIDGELOCK = 0x01000000;
        public const long S7FS_S_CASEOPENSENSOR = 0x02000000;
        public const long S7FS_S_CATRIDGEFULLSENSOR = 0x04000000;
        public const long S7FS_S_PCSVERTICALSENSOR = 0x08000000;
        public const long S7FS_S_PCSHORIZONTALSENSOR = 0x10000000;
        /// <summary>
        /// The right, center and left card sensors at bits 29, 30 and 31 are the three bits
        /// IsCardPresent reads for flipper ids.
        /// </summary>
        public const long S7FS_S_DETECTCARDRIGHT = 0x20000000;
        public const long S7FS_S_DETECTCARDCENTER = 0x40000000;
        public const long S7FS_S_DETECTCARDLEFT = unchecked((long) 0x80000000);
        public const long S7FS_E_CARDIN = 0x0100000000;
        public const long S7FS_E_CARDOUT = 0x0200000000;
        public const long S7FS_E_FLIP = 0x0400000000;
        public const long S7FS_E_CARDMOVE = 0x0800000000;
        public const long S7FS_E_SMARTREADERDOWN = 0x01000000000;
        public const long S7FS_E_SMARTREADERUP = 0x02000000000;
        public const long S7FS_F_INIT = 0x01000000000000;
        /// <summary>
        /// E_MASK has only three of the six flipper error bits: CARDIN, CARDOUT and FLIP. The
        /// card-move error and the reader contact and release errors (bits 35 to 37) are named by
        /// ParseStatus but do not set IsError by themselves.
        /// </summary>
        public const long S7FS_E_MASK =
                S7FS_E_CARDIN
                | S7FS_E_CARDOUT
                | S7FS_E_FLIP;
        /// <summary>
        /// F_MASK equals F_INIT, bit 48; the flipper branch tests F_INIT directly, which gives the
        /// same result.
        /// </summary>
        public const long S7FS_F_MASK =
                S7FS_F_INIT;

        /// <summary>
        /// Laminator layout: bits 0 to 6 are motion, 7 to 9 installed modules, 16 to 18 ready and
        /// processing, and 20 to 31 sensors. Errors sit at bits 32 to 37 and 39 to 41, and the
        /// fault and processing-error bits at 48 to 50 and 52 to 55.
        /// </summary>
        public const long S7LS_M_CARDIN = 0x00000001;
        public const long S7LS_M_CARDMOVE = 0x00000002;
        public const long S7LS_M_CARDOUT = 0x00000004;
        public const long S7LS_M_THEADUP = 0x00000008;
        public const long S7LS_M_THEADDOWN = 0x00000010;
        public const long S7LS_M_THEADHEAT = 0x00000020;
        public const long S7LS_M_LAMINATING = 0x00000040;
        public const long S7LS_S_INSTALLEXTHOPPER = 0x00000080;
        public const long S7LS_S_INSTALLEXTSTACKER = 0x00000100;
        public const long S7LS_S_INSTALLEXTFLIPPER = 0x00000200;
        public const long S7LS_S_READY = 0x00010000;
        public const long S7LS_M_PROCESSING = 0x00020000;
        public const long S7LS_M_PROCESSUSBCMD = 0x00040000;
        public const long S7LS_S_CASEOPEN = 0x00100000;
        public const long S7LS_S_CATRIDGELOCK = 0x00200000;
        public const long S7LS_S_CARDOUT = 0x00400000;
        public const long S7LS_S_CARDCENTERB = 0x00800000;
        public const long S7LS_S_CARDCENTERA = 0x01000000;
        public const long S7LS_S_CARDIN = 0x02000000;
        public const long S7LS_S_THEAD = 0x04000000;
        public const long S7LS_S_CASEOPENSENSOR = 0x08000000;
        public const long S7LS_S_FILMMARKCHECKB = 0x10000000;
        public const long S7LS_S_FILMMARKCHECKA = 0x20000000;
        public const long S7LS_S_ENCODERB = 0x40000000;
        public const long S7LS_S_ENCODERA = unchecked((long) 0x80000000);
        public const long S7LS_E_CARDIN = 0x0100000000;
        public const long S7LS_E_CARDMOVE = 0x0200000000;
        public const long S7LS_E_CARDOUT = 0x0400000000;
        public const long S7LS_E_THEADUP = 0x0800000000;
        public const long S7LS_E_THEADDOWN = 0x01000000000;
        public const long S7LS_E_LAMINATING = 0x02000000000;
        public const long S7LS_E_INSTALLEXTHOPPER = 0x08000000000;
        public const long S7LS_E_INSTALLEXTSTACKER = 0x010000000000;
        public const long S7LS_E_INSTALLEXTFLIPPER = 0x020000000000;
        public const long S7LS_F_INIT = 0x01000000000000;
        /// <summary>
        /// E_PROCESSING (bit 49) and E_PROCESSUSBCMD (bit 50) sit above F_INIT at bit 48, so this
        /// word's error and fault bits are not split by a single boundary, and each mask has to
        /// list its bits by name.
        /// </summary>
        public const long S7LS_E_PROCESSING = 0x02000000000000;
        public const long S7LS_E_PROCESSUSBCMD = 0x04000000000000;
        public const long S7LS_F_FILMEMPTY = 0x010000000000000;
        public const long S7LS_F_FILMSEEK = 0x020000000000000;
        public const long S7LS_F_THEAD = 0x040000000000000;
        public const long S7LS_F_FILMABSENT = 0x080000000000000;

        /// <summary>
        /// E_MASK takes six error bits: the five card and head errors plus E_PROCESSING at bit 49.
        /// LAMINATING, the three install errors and PROCESSUSBCMD are named by ParseStatus but fall
        /// outside both masks, so on their own they leave IsError false.
        /// </summary>
        public const long S7LS_E_MASK =
                S7LS_E_CARDIN
                | S7LS_E_CARDMOVE
                | S7LS_E_CARDOUT
                | S7LS_E_THEADUP
                | S7LS_E_THEADDOWN
                | S7LS_E_PROCESSING;

        /// <summary>
        /// F_MASK gathers the init failure and the four film and head faults, bits 48 and 52 to 55.
        /// Unlike the stacker, flipper and hopper branches, the laminator branch tests this full
        /// mask for IsError.
        /// </summary>
        public const long S7LS_F_MASK =
                S7LS_F_INIT
                | S7LS_F_FILMEMPTY
                | S7LS_F_FILMSEEK
                | S7LS_F_THEAD
                | S7LS_F_FILMABSENT;

        #endregion
        /// <summary>
        /// Method that analyzes the device status
        /// </summary>
        /// <param name="moduleId">module identification number. 0x10 ~ 0x1F:Hopper, 0x20 ~ 0x2F:Multi-Hopper, 0x40 ~ 0x4F:Printer, 0x50 ~ 0x5F:Laminator, 0x60 ~ 0x6F:Flipper, 0x70 ~ 0x7F:Stacker</param>
        /// <param name="status">device status</param>
        public static S70Status ParseStatus(byte moduleId, long status)
        {
            // The result starts with the id, the raw word and the module kind from
            // Helpers.GetModuleType. Every branch below only appends to StatusNames and sets
            // IsError, so StatusNames must already be a usable list when S70Status is created,
            // since nothing here assigns it.
            var result = new S70Status
            {
                ModuleId = moduleId,
                ModuleType = Helpers.GetModuleType(moduleId),
                Status = status
            };

            // At most one branch runs, chosen by module kind, because each kind uses its own bit
            // layout. In each branch, names are added in the order the bits are tested, and any
            // number of them may be added for one word. A status of 0 gives an empty list and
            // IsError false. For the stacker word 0x0100010000, the tests add "ready state" (bit
            // 16) and then "error while inserting card" (bit 32).
            if (result.ModuleType == S70ModuleType.Stacker)
            {
                if ((status & S7OS_M_CARDIN) != 0)
                {
                    result.StatusNames.Add("card inserting");
                }

                if ((status & S7OS_M_LIFTUP) != 0)
                {
                    result.StatusNames.Add("lifting up");
                }

                if ((status & S7OS_M_LIFTDOWN) != 0)
                {
                    result.StatusNames.Add("lifting down");
                }

                if ((status & S7OS_S_READY) != 0)
                {
                    result.StatusNames.Add("ready state");
                }

                if ((status & S7OS_M_PROCESSING) != 0)
                {
                    result.StatusNames.Add("doing command");
                }

                if ((status & S7OS_S_CARDSTANDBY) != 0)
                {
                    result.StatusNames.Add("detect card standby sensor");
                }

                if ((status & S7OS_S_CATRIDHAVESPACE) != 0)
                {
                    result.StatusNames.Add("enough space for card insert");
                }

                if ((status & S7OS_S_CATRIDGELOCK) != 0)
                {
                    result.StatusNames.Add("detect cartridge lock sensor");
                }

                if ((status & S7OS_S_CATRIDGECONTACT) != 0)
                {
                    result.StatusNames.Add("detect cartridge contact sensor");
                }

                if ((status & S7OS_S_CARDINENABLER) != 0)
                {
                    result.StatusNames.Add("detect able to insert card sensor");
                }

                if ((status & S7OS_S_LIFTUP) != 0)
                {
                    result.StatusNames.Add("lifted up");
                }

                if ((status & S7OS_S_DETECTCARDIN) != 0)
                {
                    result.StatusNames.Add("detect card from card-in sensor");
                }

                if ((status & S7OS_E_CARDIN) != 0)
                {
                    result.StatusNames.Add("error while inserting card");
                }

                if ((status & S7OS_E_LIFTUP) != 0)
                {
                    result.StatusNames.Add("error while lift up");
                }

                if ((status & S7OS_E_LIFTDOWN) != 0)
                {
                    result.StatusNames.Add("error while lift down");
                }

                if ((status & S7OS_F_INIT) != 0)
                {
                    result.StatusNames.Add("initializing failure");
                }

                // The stacker error flag uses the private E_MASK plus F_INIT. For 0x0100010000,
                // 0x0100010000 & 0x0D00000000 is 0x0100000000, so IsError is true, while a word
                // with only sensor or motion bits yields false.
                result.IsError = (status & S7OS_E_MASK) != 0 || (status & S7OS_F_INIT) != 0;
            }

            else if (result.ModuleType == S70ModuleType.Flipper)
            {
                // The flipper branch tests bits in the order of the constants, from card motion
                // through sensors to errors. Several names carry "(board V2)", but they are added
                // whenever their own bit is set, whether or not the V2BOARD bit is set too.
                if ((status & S7FS_M_CARDIN) != 0)
                {
                    result.StatusNames.Add("card inserting");
                }

                if ((status & S7FS_M_CARDOUT) != 0)
                {
                    result.StatusNames.Add("card ejecting");
                }

                if ((status & S7FS_M_FLIPPING) != 0)
                {
                    result.StatusNames.Add("card flipping");
                }

                if ((status & S7FS_M_CARDMOVE) != 0)
                {
                    result.StatusNames.Add("card moving");
                }

                if ((status & S7FS_S_SMARTREADERDOWN) != 0)
                {
                    result.StatusNames.Add("ic contactor contacted (board V2)");
                }

                if ((status & S7FS_S_SMARTREADERUP) != 0)
                {
                    result.StatusNames.Add("ic contactor released (board V2)");
                }

                if ((status & S7FS_S_EXTBOARDCONNSENSOR) != 0)
                {
                    result.StatusNames.Add("detect ext. board connect sensor (board V2)");
                }

                if ((status & S7FS_S_DETECTCARDSCANIN) != 0)
                {
                    result.StatusNames.Add("detect a card at scanner in sensor (board V2)");
                }

                if ((status & S7FS_S_DETECTCARDSCANOUT) != 0)
                {
                    result.StatusNames.Add("detect a card at scanner out sensor (board V2)");
                }

                if ((status & S7FS_S_SMARTREADERCAMSENSOR) != 0)
                {
                    result.StatusNames.Add("detect ic contactor (board V2)");
                }

                if ((status & S7FS_S_NOTINSTALLSCANMOD) != 0)
                {
                    result.StatusNames.Add("not installed scanner module (board V2)");
                }

                if ((status & S7FS_S_READY) != 0)
                {
                    result.StatusNames.Add("ready state");
                }

                if ((status & S7FS_M_PROCESSING) != 0)
                {
                    result.StatusNames.Add("doing command");
                }

                if ((status & S7FS_S_V2BOARD) != 0)
                {
                    result.StatusNames.Add("board V2");
                }

                if ((status & S7FS_S_FLIPPERBOTTOM) != 0)
                {
                    result.StatusNames.Add("faced to bottom");
                }

                if ((status & S7FS_S_FLIPPERTOP) != 0)
                {
                    result.StatusNames.Add("faced to top");
                }

                if ((status & S7FS_S_CATRIDGELOCK) != 0)
                {
                    result.StatusNames.Add("detect cartridge lock sensor");
                }

                if ((status & S7FS_S_CASEOPENSENSOR) != 0)
                {
                    result.StatusNames.Add("detect case open sensor. (board V2)");
                }

                if ((status & S7FS_S_CATRIDGEFULLSENSOR) != 0)
                {
                    result.StatusNames.Add("cartridge is full");
                }
                // The position control sensors and the three card detect sensors at bits 27 to 31
                // close the flipper state names before the error bits begin at 32.
                if ((status & S7FS_S_PCSVERTICALSENSOR) != 0)
                {
                    result.StatusNames.Add("Vertical Position Control Sensor");
                }
                if ((status & S7FS_S_PCSHORIZONTALSENSOR) != 0)
                {
                    result.StatusNames.Add("Horizontal Position Control Sensor");
                }
                if ((status & S7FS_S_DETECTCARDRIGHT) != 0)
                {
                    result.StatusNames.Add("Detect Card on Right Sensor");
                }
                if ((status & S7FS_S_DETECTCARDCENTER) != 0)
                {
                    result.StatusNames.Add("Detect Card on Center Sensor");
                }
                if ((status & S7FS_S_DETECTCARDLEFT) != 0)
                {
                    result.StatusNames.Add("Detect Card on Left Sensor");
                }
                if ((status & S7FS_E_CARDIN) != 0)
                {
                    result.StatusNames.Add("card insert error");
                }

                if ((status & S7FS_E_CARDOUT) != 0)
                {
                    result.StatusNames.Add("card eject error");
                }

                if ((status & S7FS_E_FLIP) != 0)
                {
                    result.StatusNames.Add("flipping error");
                }

                if ((status & S7FS_E_CARDMOVE) != 0)
                {
                    result.StatusNames.Add("card moving error");
                }

                if ((status & S7FS_E_SMARTREADERDOWN) != 0)
                {
                    result.StatusNames.Add("ic contactor contact error (board V2)");
                }

                if ((status & S7FS_E_SMARTREADERUP) != 0)
                {
                    result.StatusNames.Add("ic contactor release error (board V2)");
                }

                if ((status & S7FS_F_INIT) != 0)
                {
                    result.StatusNames.Add("initialize failure");
                }

                // IsError is true for a card-in, card-out or flip error or for the init failure.
                // For example, 0x0400000000 (flip error, bit 34) gives true, while 0x0800000000
                // (card move error, bit 35) is named "card moving error" but gives false.
                result.IsError = (status & S7FS_E_MASK) != 0 || (status & S7FS_F_INIT) != 0;
            }

            else if (result.ModuleType == S70ModuleType.Laminator)
            {
                // The laminator branch tests bits in constant order. Because F_INIT is tested
                // before E_PROCESSING and E_PROCESSUSBCMD, a failed init and a processing error
                // appear in StatusNames in that order.
                if ((status & S7LS_M_CARDIN) != 0)
                {
                    result.StatusNames.Add("card inserting");
                }

                if ((status & S7LS_M_CARDMOVE) != 0)
                {
                    result.StatusNames.Add("card moving");
                }

                if ((status & S7LS_M_CARDOUT) != 0)
                {
                    result.StatusNames.Add("card ejecting");
                }

                if ((status & S7LS_M_THEADUP) != 0)
                {
                    result.StatusNames.Add("thermal head lifting up");
                }

                if ((status & S7LS_M_THEADDOWN) != 0)
                {
                    result.StatusNames.Add("thermal head lifting down");
                }

                if ((status & S7LS_M_THEADHEAT) != 0)
                {
                    result.StatusNames.Add("thermal head heating");
                }

                if ((status & S7LS_M_LAMINATING) != 0)
                {
                    result.StatusNames.Add("laminating");
                }

                if ((status & S7LS_S_INSTALLEXTHOPPER) != 0)
                {
                    result.StatusNames.Add("install ext. hopper");
                }

                if ((status & S7LS_S_INSTALLEXTSTACKER) != 0)
                {
                    result.StatusNames.Add("install ext. stacker");
                }

                if ((status & S7LS_S_INSTALLEXTFLIPPER) != 0)
                {
                    result.StatusNames.Add("install ext. flipper");
                }

                // READY, PROCESSING and PROCESSUSBCMD at bits 16 to 18 only add state names; the
                // matching error bits, E_PROCESSING at 49 and E_PROCESSUSBCMD at 50, are tested
                // further down.
                if ((status & S7LS_S_READY) != 0)
                {
                    result.StatusNames.Add("ready state");
                }

                if ((status & S7LS_M_PROCESSING) != 0)
                {
                    result.StatusNames.Add("doing command");
                }

                if ((status & S7LS_M_PROCESSUSBCMD) != 0)
                {
                    result.StatusNames.Add("doing USB command");
                }

                if ((status & S7LS_S_CASEOPEN) != 0)
                {
                    result.StatusNames.Add("Case is opened");
                }

                if ((status & S7LS_S_CATRIDGELOCK) != 0)
                {
                    result.StatusNames.Add("Detect Cartridge Lock Sensor");
                }

                if ((status & S7LS_S_CARDOUT) != 0)
                {
                    result.StatusNames.Add("Detect a card from out sensor");
                }

                if ((status & S7LS_S_CARDCENTERB) != 0)
                {
                    result.StatusNames.Add("Detect a card from center sensor B");
                }

                if ((status & S7LS_S_CARDCENTERA) != 0)
                {
                    result.StatusNames.Add("Detect a card from center sensor A");
                }

                if ((status & S7LS_S_CARDIN) != 0)
                {
                    result.StatusNames.Add("Detect a card from in sensor");
                }

                if ((status & S7LS_S_THEAD) != 0)
                {
                    result.StatusNames.Add("Detect head lift sensor");
                }

                if ((status & S7LS_S_CASEOPENSENSOR) != 0)
                {
                    result.StatusNames.Add("Detect Case Open Check Sensor");
                }

                if ((status & S7LS_S_FILMMARKCHECKB) != 0)
                {
                    result.StatusNames.Add("Film Mark Check Sensor B");
                }

                if ((status & S7LS_S_FILMMARKCHECKA) != 0)
                {
                    result.StatusNames.Add("Film Mark Check Sensor A");
                }

                if ((status & S7LS_S_ENCODERB) != 0)
                {
                    result.StatusNames.Add("Encoder Sensor B");
                }

                if ((status & S7LS_S_ENCODERA) != 0)
                {
                    result.StatusNames.Add("Encoder Sensor A");
                }

                if ((status & S7LS_E_CARDIN) != 0)
                {
                    result.StatusNames.Add("error while insert card");
                }

                if ((status & S7LS_E_CARDMOVE) != 0)
                {
                    result.StatusNames.Add("error while move card");
                }

                if ((status & S7LS_E_CARDOUT) != 0)
                {
                    result.StatusNames.Add("error while eject card");
                }

                if ((status & S7LS_E_THEADUP) != 0)
                {
                    result.StatusNames.Add("error while lift up header");
                }

                if ((status & S7LS_E_THEADDOWN) != 0)
                {
                    result.StatusNames.Add("error while lift down header");
                }

                if ((status & S7LS_E_LAMINATING) != 0)
                {
                    result.StatusNames.Add("error while laminating");
                }

                // The install states at bits 7 to 9 and the install errors at bits 39 to 41 are
                // separate bits, so one word can add both "install ext. hopper" and "ext. hopper
                // connection failure".
                if ((status & S7LS_E_INSTALLEXTHOPPER) != 0)
                {
                    result.StatusNames.Add("ext. hopper connection failure");
                }

                if ((status & S7LS_E_INSTALLEXTSTACKER) != 0)
                {
                    result.StatusNames.Add("ext. stacker connection failure");
                }

                if ((status & S7LS_E_INSTALLEXTFLIPPER) != 0)
                {
                    result.StatusNames.Add("ext. flipper connection failure");
                }

                if ((status & S7LS_F_INIT) != 0)
                {
                    result.StatusNames.Add("initialize failure");
                }

                if ((status & S7LS_E_PROCESSING) != 0)
                {
                    result.StatusNames.Add("error while process command");
                }

                if ((status & S7LS_E_PROCESSUSBCMD) != 0)
                {
                    result.StatusNames.Add("error while process USB command");
                }

                if ((status & S7LS_F_FILMEMPTY) != 0)
                {
                    result.StatusNames.Add("laminate film empty");
                }

                if ((status & S7LS_F_FILMSEEK) != 0)
                {
                    result.StatusNames.Add("film seek failure");
                }

                if ((status & S7LS_F_THEAD) != 0)
                {
                    result.StatusNames.Add("thermal head error");
                }

                if ((status & S7LS_F_FILMABSENT) != 0)
                {
                    result.StatusNames.Add("laminate film is absent");
                }

                // IsError uses the full laminator F_MASK, so a status of only 0x010000000000000
                // (film empty, bit 52) gives true, while 0x02000000000 (laminating error, bit 37)
                // alone gives false.
                result.IsError = (status & S7LS_E_MASK) != 0 || (status & S7LS_F_MASK) != 0;
            }

            else if (result.ModuleType == S70ModuleType.Printer)
            {
                // The printer branch tests all fifty-five of its constants in bit order, from the
                // motion flags at bits 0 to 10 up to the faults at bits 57 to 62.
                if ((status & S7PS_M_SBSRUNNING) != 0)
                {
                    result.StatusNames.Add("doing SBS Command");
                }

                if ((status & S7PS_M_CARDMOVE) != 0)
                {
                    result.StatusNames.Add("card is moving");
                }

                if ((status & S7PS_M_CARDIN) != 0)
                {
                    result.StatusNames.Add("card is inserting");
                }

                if ((status & S7PS_M_CARDOUT) != 0)
                {
                    result.StatusNames.Add("card is ejecting");
                }

                if ((status & S7PS_M_THEAD) != 0)
                {
                    result.StatusNames.Add("thermal head lifting");
                }

                if ((status & S7PS_M_SEEKRIBBON) != 0)
                {
                    result.StatusNames.Add("seek ribbon");
                }

                if ((status & S7PS_M_MOVERIBBON) != 0)
                {
                    result.StatusNames.Add("moving ribbon");
                }

                if ((status & S7PS_M_PRINT) != 0)
                {
                    result.StatusNames.Add("printing");
                }

                if ((status & S7PS_M_MAGRW) != 0)
                {
                    result.StatusNames.Add("magnetic encoding");
                }

                if ((status & S7PS_M_RECVPRINTDATA) != 0)
                {
                    result.StatusNames.Add("receiving print data");
                }

                if ((status & S7PS_M_INIT) != 0)
                {
                    result.StatusNames.Add("device initializing");
                }

                // READY is bit 11. Its name carries a note about preemption, but the flag is read
                // like any other bit and has no effect on IsError.
                if ((status & S7PS_S_READY) != 0)
                {
                    result.StatusNames.Add("printer is ready. (valid not be preempted)");
                }

                // The installed-module flags at bits 15 to 21 and the connection failures at bits
                // 43 to 48 are separate bits, so one module kind can add both an "is installed"
                // name and a "connection failure" name.
                if ((status & S7PS_S_INSTALLINTENCODER) != 0)
                {
                    result.StatusNames.Add("internal encoder is installed");
                }

                if ((status & S7PS_S_INSTALLEXTHOPPER) != 0)
                {
                    result.StatusNames.Add("external input-hopper is installed");
                }

                if ((status & S7PS_S_INSTALLEXTSTACKER) != 0)
                {
                    result.StatusNames.Add("external output-hopper is installed");
                }

                if ((status & S7PS_S_INSTALLEXTENCODER) != 0)
                {
                    result.StatusNames.Add("external encoder is installed");
                }

                if ((status & S7PS_S_INSTALLEXTLAMINATOR) != 0)
                {
                    result.StatusNames.Add("external laminator is installed");
                }

                if ((status & S7PS_S_INSTALLEXTFLIPPER) != 0)
                {
                    result.StatusNames.Add("external flipper is installed");
                }

                if ((status & S7PS_S_INSTALLEXTETC) != 0)
                {
                    result.StatusNames.Add("external etc. module is installed");
                }

                if ((status & S7PS_S_CASEOPEN) != 0)
                {
                    result.StatusNames.Add("case is opened");
                }

                if ((status & S7PS_S_SOFTLOCKED) != 0)
                {
                    result.StatusNames.Add("soft locked state.");
                }

                if ((status & S7PS_S_KEYLOCKED) != 0)
                {
                    result.StatusNames.Add("key locked state.");
                }

                if ((status & S7PS_S_DETECTCARD) != 0)
                {
                    result.StatusNames.Add("detect a card");
                }

                if ((status & S7PS_S_DETECTFRONTDEVICE) != 0)
                {
                    result.StatusNames.Add("module is connected to left");
                }

                if ((status & S7PS_S_DETECTREARDEVICE) != 0)
                {
                    result.StatusNames.Add("module is connected to right");
                }

                if ((status & S7PS_S_CLEANWARNING) != 0)
                {
                    result.StatusNames.Add("need cleaning");
                }

                if ((status & S7PS_S_HAVEPRINTDATA) != 0)
                {
                    result.StatusNames.Add("have some printing data");
                }

                if ((status & S7PS_S_SBSMODE) != 0)
                {
                    result.StatusNames.Add("Manual Mode");
                }

                if ((status & S7PS_S_TESTMODE) != 0)
                {
                    result.StatusNames.Add("Test mode.");
                }

                // From here the tests cover bit 32 upward, so a status that fits in the low 32
                // bits only ever adds motion and state names and leaves IsError false.
                if ((status & S7PS_E_CARDIN) != 0)
                {
                    result.StatusNames.Add("failed to insert card");
                }

                if ((status & S7PS_E_CARDMOVE) != 0)
                {
                    result.StatusNames.Add("failed to move card");
                }

                if ((status & S7PS_E_CARDOUT) != 0)
                {
                    result.StatusNames.Add("failed to eject card");
                }

                if ((status & S7PS_E_THEADLIFT) != 0)
                {
                    result.StatusNames.Add("failed to lift thermal head");
                }

                if ((status & S7PS_E_PRINT) != 0)
                {
                    result.StatusNames.Add("error while printing");
                }

                if ((status & S7PS_E_MAGRW) != 0)
                {
                    result.StatusNames.Add("magnetic encoding error");
                }

                if ((status & S7PS_E_MAGREADT1) != 0)
                {
                    result.StatusNames.Add("magnetic ISO track 1 read error");
                }

                if ((status & S7PS_E_MAGREADT2) != 0)
                {
                    result.StatusNames.Add("magnetic ISO track 2 read error");
                }

                if ((status & S7PS_E_MAGREADT3) != 0)
                {
                    result.StatusNames.Add("magnetic ISO track 3 read error");
                }

                if ((status & S7PS_E_CONNECTEXTHOPPER) != 0)
                {
                    result.StatusNames.Add("ext. input-hopper connection failure");
                }

                if ((status & S7PS_E_CONNECTEXTSTACKER) != 0)
                {
                    result.StatusNames.Add("ext. output-hopper connection failure");
                }

                if ((status & S7PS_E_CONNECTEXTENCODER) != 0)
                {
                    result.StatusNames.Add("external encoder connection failure");
                }

                if ((status & S7PS_E_CONNECTEXTLAMINATOR) != 0)
                {
                    result.StatusNames.Add("external laminator connection failure");
                }

                if ((status & S7PS_E_CONNECTEXTFLIPPER) != 0)
                {
                    result.StatusNames.Add("external flipper connection failure");
                }

                if ((status & S7PS_E_CONNECTEXTETC) != 0)
                {
                    result.StatusNames.Add("ext. etc. module connection failure");
                }

                if ((status & S7PS_E_EXTPRESETMATCH) != 0)
                {
                    result.StatusNames.Add("ext. preset module connection failure");
                }

                if ((status & S7PS_E_SCHEDULER) != 0)
                {
                    result.StatusNames.Add("scheduler run error");
                }

                if ((status & S7PS_E_RIBBONEMPTY) != 0)
                {
                    result.StatusNames.Add("ribbon is empty");
                }

                if ((status & S7PS_E_RIBBONSEEK) != 0)
                {
                    result.StatusNames.Add("ribbon search failure");
                }

                if ((status & S7PS_E_RIBBONMOVE) != 0)
                {
                    result.StatusNames.Add("ribbon move failure");
                }

                if ((status & S7PS_F_THEADABSENT) != 0)
                {
                    result.StatusNames.Add("thermal head is absent");
                }

                if ((status & S7PS_F_THEADOVERHEAT) != 0)
                {
                    result.StatusNames.Add("thermal head is overheated");
                }

                if ((status & S7PS_F_RIBBONABSENT) != 0)
                {
                    result.StatusNames.Add("ribbon is absent");
                }

                if ((status & S7PS_F_PRINTDATA) != 0)
                {
                    result.StatusNames.Add("error on printing data");
                }

                if ((status & S7PS_F_INCORRECTPASSWORRD) != 0)
                {
                    result.StatusNames.Add("wrong password");
                }

                if ((status & S7PS_F_CONFIG) != 0)
                {
                    result.StatusNames.Add("failed to change printer config.");
                }

                // For the printer word 0x800000800 (ready plus thermal head lift failure, bits 11
                // and 35), the list is the ready name followed by "failed to lift thermal head",
                // and IsError is true because bit 35 is in E_MASK.
                result.IsError = (status & S7PS_E_MASK) != 0 || (status & S7PS_F_MASK) != 0;
            }

            else if (result.ModuleType == S70ModuleType.MultiHopper)
            {
                // Multi-hopper names follow the constants from bit 0 upward. The connect, run,
                // control, empty and error groups are each checked for hoppers 1 to 6 in turn, so
                // hopper 4 running, 0x2000, adds "hopper 4 is running".
                if ((status & S7MS_M_INIT) != 0)
                {
                    result.StatusNames.Add("initializing");
                }

                if ((status & S7MS_M_CARDOUT) != 0)
                {
                    result.StatusNames.Add("card ejecting");
                }

                if ((status & S7MS_S_READY) != 0)
                {
                    result.StatusNames.Add("ready to use");
                }

                if ((status & S7MS_M_PROCESSING) != 0)
                {
                    result.StatusNames.Add("doing command");
                }

                if ((status & S7MS_S_HOPPER1CONNECT) != 0)
                {
                    result.StatusNames.Add("detect hopper 1");
                }

                if ((status & S7MS_S_HOPPER2CONNECT) != 0)
                {
                    result.StatusNames.Add("detect hopper 2");
                }

                if ((status & S7MS_S_HOPPER3CONNECT) != 0)
                {
                    result.StatusNames.Add("detect hopper 3");
                }

                if ((status & S7MS_S_HOPPER4CONNECT) != 0)
                {
                    result.StatusNames.Add("detect hopper 4");
                }

                if ((status & S7MS_S_HOPPER5CONNECT) != 0)
                {
                    result.StatusNames.Add("detect hopper 5");
                }

                if ((status & S7MS_S_HOPPER6CONNECT) != 0)
                {
                    result.StatusNames.Add("detect hopper 6");
                }

                if ((status & S7MS_M_HOPPER1RUN) != 0)
                {
                    result.StatusNames.Add("hopper 1 is running");
                }

                if ((status & S7MS_M_HOPPER2RUN) != 0)
                {
                    result.StatusNames.Add("hopper 2 is running");
                }

                if ((status & S7MS_M_HOPPER3RUN) != 0)
                {
                    result.StatusNames.Add("hopper 3 is running");
                }

                if ((status & S7MS_M_HOPPER4RUN) != 0)
                {
                    result.StatusNames.Add("hopper 4 is running");
                }

                if ((status & S7MS_M_HOPPER5RUN) != 0)
                {
                    result.StatusNames.Add("hopper 5 is running");
                }

                if ((status & S7MS_M_HOPPER6RUN) != 0)
                {
                    result.StatusNames.Add("hopper 6 is running");
                }

                if ((status & S7MS_S_LEFTLSENSOR) != 0)
                {
                    result.StatusNames.Add("left limit sensor");
                }

                if ((status & S7MS_S_RIGHTLSENSOR) != 0)
                {
                    result.StatusNames.Add("right limit sensor");
                }

                if ((status & S7MS_S_SPSENSORA) != 0)
                {
                    result.StatusNames.Add("shifter position sensor A");
                }

                if ((status & S7MS_S_SPSENSORB) != 0)
                {
                    result.StatusNames.Add("shifter position sensor B");
                }

                if ((status & S7MS_S_SPSENSORC) != 0)
                {
                    result.StatusNames.Add("shifter position sensor C");
                }

                if ((status & S7MS_S_SPSENSORD) != 0)
                {
                    result.StatusNames.Add("shifter position sensor D");
                }

                if ((status & S7MS_S_CISENSORA0) != 0)
                {
                    result.StatusNames.Add("card in sensor A0");
                }

                if ((status & S7MS_S_CISENSORA1) != 0)
                {
                    result.StatusNames.Add("card in sensor A1");
                }

                if ((status & S7MS_S_CISENSORB0) != 0)
                {
                    result.StatusNames.Add("card in sensor B0");
                }

                if ((status & S7MS_S_CISENSORB1) != 0)
                {
                    result.StatusNames.Add("card in sensor B1");
                }

                if ((status & S7MS_S_CISENSORC0) != 0)
                {
                    result.StatusNames.Add("card in sensor C0");
                }

                if ((status & S7MS_S_CISENSORC1) != 0)
                {
                    result.StatusNames.Add("card in sensor C1");
                }

                if ((status & S7MS_S_CISENSORD0) != 0)
                {
                    result.StatusNames.Add("card in sensor D0");
                }

                if ((status & S7MS_S_CISENSORD1) != 0)
                {
                    result.StatusNames.Add("card in sensor D1");
                }

                // F_INIT is bit 32, the lowest of the high bits, so its name comes first among the
                // failures and errors.
                if ((status & S7MS_F_INIT) != 0)
                {
                    result.StatusNames.Add("initializing fail");
                }

                if ((status & S7MS_E_CARDOUT) != 0)
                {
                    result.StatusNames.Add("card out error");
                }

                if ((status & S7MS_E_RUN) != 0)
                {
                    result.StatusNames.Add("failed to run command");
                }

                if ((status & S7MS_E_HOPPER1CONTROL) != 0)
                {
                    result.StatusNames.Add("hopper 1 control error");
                }

                if ((status & S7MS_E_HOPPER2CONTROL) != 0)
                {
                    result.StatusNames.Add("hopper 2 control error");
                }

                if ((status & S7MS_E_HOPPER3CONTROL) != 0)
                {
                    result.StatusNames.Add("hopper 3 control error");
                }

                if ((status & S7MS_E_HOPPER4CONTROL) != 0)
                {
                    result.StatusNames.Add("hopper 4 control error");
                }

                if ((status & S7MS_E_HOPPER5CONTROL) != 0)
                {
                    result.StatusNames.Add("hopper 5 control error");
                }

                if ((status & S7MS_E_HOPPER6CONTROL) != 0)
                {
                    result.StatusNames.Add("hopper 6 control error");
                }

                // The empty flags only add names; given E_MASK and F_MASK above, they never set
                // IsError on their own.
                if ((status & S7MS_E_HOPPER1EMPTY) != 0)
                {
                    result.StatusNames.Add("hopper 1 is empty");
                }

                if ((status & S7MS_E_HOPPER2EMPTY) != 0)
                {
                    result.StatusNames.Add("hopper 2 is empty");
                }

                if ((status & S7MS_E_HOPPER3EMPTY) != 0)
                {
                    result.StatusNames.Add("hopper 3 is empty");
                }

                if ((status & S7MS_E_HOPPER4EMPTY) != 0)
                {
                    result.StatusNames.Add("hopper 4 is empty");
                }

                if ((status & S7MS_E_HOPPER5EMPTY) != 0)
                {
                    result.StatusNames.Add("hopper 5 is empty");
                }

                if ((status & S7MS_E_HOPPER6EMPTY) != 0)
                {
                    result.StatusNames.Add("hopper 6 is empty");
                }

                if ((status & S7MS_E_HOPPER1) != 0)
                {
                    result.StatusNames.Add("hopper 1 has error");
                }

                if ((status & S7MS_E_HOPPER2) != 0)
                {
                    result.StatusNames.Add("hopper 2 has error");
                }

                if ((status & S7MS_E_HOPPER3) != 0)
                {
                    result.StatusNames.Add("hopper 3 has error");
                }

                if ((status & S7MS_E_HOPPER4) != 0)
                {
                    result.StatusNames.Add("hopper 4 has error");
                }

                if ((status & S7MS_E_HOPPER5) != 0)
                {
                    result.StatusNames.Add("hopper 5 has error");
                }

                if ((status & S7MS_E_HOPPER6) != 0)
                {
                    result.StatusNames.Add("hopper 6 has error");
                }

                // IsError is true if any of the fourteen masked error bits or the bit-32 init
                // failure is set; for 0x01000000000000 (hopper 1 error, bit 48) it is true.
                result.IsError = (status & S7MS_E_MASK) != 0 || (status & S7MS_F_MASK) != 0;
            }

            else if (result.ModuleType == S70ModuleType.Hopper)
            {
                // The hopper branch reads its twelve bits in order. Near-empty and empty (bits 25
                // and 26) are separate bits, so when both are set both names are added.
                if ((status & S7IS_M_CARDOUT) != 0)
                {
                    result.StatusNames.Add("card ejecting");
                }

                if ((status & S7IS_S_READY) != 0)
                {
                    result.StatusNames.Add("ready to use");
                }

                if ((status & S7IS_M_PROCESSING) != 0)
                {
                    result.StatusNames.Add("doing command");
                }

                if ((status & S7IS_S_CATRIDGENEAREMPTY) != 0)
                {
                    result.StatusNames.Add("almost empty cards");
                }

                if ((status & S7IS_S_CATRIDGEEMPTY) != 0)
                {
                    result.StatusNames.Add("empty card");
                }

                if ((status & S7IS_S_CATRIDGELOCK) != 0)
                {
                    result.StatusNames.Add("detect cartridge lock sensor");
                }

                if ((status & S7IS_S_CATRIDGECONTACT) != 0)
                {
                    result.StatusNames.Add("detect cartridge contact sensor");
                }

                if ((status & S7IS_S_CARDOUT) != 0)
                {
                    result.StatusNames.Add("detect card-out sensor");
                }

                if ((status & S7IS_S_REARHOOK) != 0)
                {
                    result.StatusNames.Add("detect right hook");
                }

                // FRONTHOOK is bit 31 and adds "detect left hook", while REARHOOK at bit 30 adds
                // "detect right hook"; the text comes from these strings, not from the constant
                // names.
                if ((status & S7IS_S_FRONTHOOK) != 0)
                {
                    result.StatusNames.Add("detect left hook");
                }

                if ((status & S7IS_E_CARDOUT) != 0)
                {
                    result.StatusNames.Add("error while eject card");
                }

                if ((status & S7IS_F_INIT) != 0)
                {
                    result.StatusNames.Add("initializing failure");
                }

                // IsError is true for the card-out error at bit 33 or the init failure at bit 48.
                // An empty cartridge alone (0x04000000) adds "empty card" but leaves IsError
                // false.
                result.IsError = (status & S7IS_E_MASK) != 0 || (status & S7IS_F_INIT) != 0;
            }

            // If the module kind matched no branch, the result still carries the id, kind and raw
            // status, with no names added and IsError not assigned by this method.
            return result;
        }

        /// <summary>
        /// Reports whether a card is sensed, using raw id ranges instead of Helpers.GetModuleType.
        /// Printer ids 0x40 to 0x4F read one bit and flipper ids 0x60 to 0x6F read three; every
        /// other id returns false whatever the status holds.
        /// </summary>
        public static bool IsCardPresent(byte moduleId, long status)
        {
            // For printer ids the answer is the DETECTCARD bit, bit 25, so id 0x41 with status
            // 0x02000800 returns true.
            if (moduleId >= 0x40 && moduleId < 0x50)
            {
                return (status & S7PS_S_DETECTCARD) != 0;
            }
            else if (moduleId >= 0x60 && moduleId < 0x70)
            {
                // A flipper counts as holding a card if any of the left, center or right sensors
                // (bits 31, 30, 29) is set. Id 0x60 with status 0x40000000 returns true; with
                // 0x00010000 (ready only) it returns false.
                return (status & S7FS_S_DETECTCARDLEFT) != 0 ||
                    (status & S7FS_S_DETECTCARDCENTER) != 0 ||
                    (status & S7FS_S_DETECTCARDRIGHT) != 0;
            }
            // Hopper, multi-hopper, laminator and stacker ids, and ids outside every block, fall
            // through to false, even when their own status words carry card sensor bits such as
            // the laminator's CARDIN sensor.
            return false;
        }
    }
}
