/*
 * Declares interop layouts for the Windows spooler's PRINTER_INFO_2 and PRINTER_INFO_6 records and
 * the bit values of their printer status field.
 */
using System;
using System.Runtime.InteropServices;

namespace Quanedex.PrinterSdk.Printer
{
	/// <summary>
	/// Marshalling is positional, so field order and types must match the native record, and
	/// CharSet.Auto marshals the LPTStr strings as UTF-16 on Windows.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	struct Win32PrinterInfo2
	{
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pServerName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pPrinterName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pShareName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pPortName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pDriverName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pComment;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pLocation;
		/// <summary>
		/// The device mode and the security descriptor hold only native addresses, and reading what
		/// they point to needs separate marshalling.
		/// </summary>
		public IntPtr pDevMode;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pSepFile;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pPrintProcessor;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pDatatype;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pParameters;
		public IntPtr pSecurityDescriptor;
		public uint Attributes;
		public uint Priority;
		public uint DefaultPriority;
		public uint StartTime;
		public uint UntilTime;
		public uint Status;
		public uint cJobs;
		public uint AveragePPM;
	}

	/// <summary>
	/// No layout attribute is given, but C# structs default to sequential layout, so Status fills
	/// the first and only four bytes.
	/// </summary>
	struct Win32PrinterInfo6
	{
		public Win32PrinterStatus Status;
	}

	/// <summary>
	/// Each value is one spooler status bit, so several can be set at once, and Ready is zero
	/// because it means no bit is set.
	/// </summary>
	[Flags]
	enum Win32PrinterStatus
	{
		Ready = 0x0000_0000,
		Paused = 0x0000_0001,
		Error = 0x0000_0002,
		PendingDeletion = 0x0000_0004,
		PaperJam = 0x0000_0008,
		PaperOut = 0x0000_0010,
		ManualFeed = 0x0000_0020,
		PaperProblem = 0x0000_0040,
		Offline = 0x0000_0080,
		IoActive = 0x0000_0100,
		Busy = 0x0000_0200,
		Printing = 0x0000_0400,
		OutputBinFull = 0x0000_0800,
		NotAvailable = 0x0000_1000,
		Waiting = 0x0000_2000,
		Processing = 0x0000_4000,
		Initializing = 0x0000_8000,
		WarmingUp = 0x0001_0000,
		TonerLow = 0x0002_0000,
		NoToner = 0x0004_0000,
		PagePunt = 0x0008_0000,
		UserIntervention = 0x0010_0000,
		OutOfMemory = 0x0020_0000,
		DoorOpen = 0x0040_0000,
		ServerUnknown = 0x0080_0000,
		PowerSave = 0x0100_0000,
		ServerOffline = 0x0200_0000,
		DriverUpdateNeeded = 0x0400_0000,
	}
}
