/*
 * Declares the native structures that the printer library fills: a fixed-size device list, a
 * device's basic, USB, network and option data, and a list of connected modules. Sequential layout
 * keeps the fields in declaration order. ByValTStr and ByValArray place strings and arrays inline,
 * sized by SizeConst, so field order and every SizeConst must match the native definitions. The
 * Unicode charset applies to the structs that hold strings.
 */
using System.Runtime.InteropServices;

namespace Quanedex.PrinterSdk.PrinterAPI.Idp.Data
{
    // Stand-ins for the structures SmartComm70.dll fills (device list, device info, connected
    // modules), with the fields this SDK reads. Strings are fixed UTF-16 buffers, flags are 32-bit.

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct S70PrinterItem
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Id;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct S70PrinterList
    {
        /// <summary>
        /// Items is always marshalled as exactly this many entries, whatever Count says, so only
        /// the first Count entries should be read.
        /// </summary>
        public const int MaxDevices = 16;

        public int Count;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxDevices)]
        public S70PrinterItem[] Items;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct S70UsbInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Link;
        public int Port;
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsBridge;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct S70NetInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Ip;
        public int Port;
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsSsl;
        public int ProtocolVersion;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct S70PrinterBasic
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Device;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Id;
        public int Pid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Name;
        public int DeviceType;
        /// <summary>
        /// The nested USB and network structs are embedded inline, not referenced by pointer, so
        /// their sizes shift the offsets of every later field.
        /// </summary>
        public S70UsbInfo Usb;
        public S70NetInfo Net;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct S70PrinterOptions
    {
        public int ic1;
        public int ic2;
        public int rf1;
        public int rf2;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct S70PrinterInfo
    {
        public S70PrinterBasic Standard;
        public S70PrinterOptions Options;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct S70DevConn
    {
        public byte Id;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct S70DevConnList
    {
        public int Count;
        /// <summary>
        /// The array length comes from SMART70_MAX_MODULES, so changing that constant changes the
        /// marshalled size of this struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = IdpS70SdkConsts.SMART70_MAX_MODULES)]
        public S70DevConn[] Devices;
    }
}
