/*
 * Wraps the Windows spooler API to look up a printer's driver name, count its queued jobs and read
 * its status. Each public method opens the printer by name, queries it, and closes the handle in a
 * finally block. OpenPrinter throws a Win32Exception carrying the last error when the name cannot
 * be opened. GetPrinterInfo holds the two-call buffer pattern shared by the lookups.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Quanedex.PrinterSdk.Printer
{
    internal sealed class Win32Printer
    {
        public string DriverName { get; private set; } = "";
        public string Name { get; private set; } = "";

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "OpenPrinter")]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "GetPrinter")]
        private static extern bool GetPrinter(IntPtr hPrinter, int dwLevel, IntPtr pPrinter, int dwBuf, out int dwNeeded);

        [DllImport("winspool.drv", SetLastError = true, EntryPoint = "ClosePrinter")]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "EnumJobs")]
        private static extern bool EnumJobs(IntPtr hPrinter, uint firstJob, uint noJobs, uint level, IntPtr pJob, uint cbBuf, out uint pcbNeeded, out uint pcReturned);

        private static IntPtr OpenPrinter(string printerName)
        {
            if (OpenPrinter(printerName, out var handle, IntPtr.Zero))
                return handle;

            throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// The first call, with a null buffer, only reports the size needed; the second fills a
        /// buffer of that size, which is then copied into a managed T. If either call fails, a
        /// default T is returned, whose string fields are null.
        /// </summary>
        private static T GetPrinterInfo<T>(IntPtr handle, int level) where T : new()
        {
            var ptr = IntPtr.Zero;
            try
            {
                GetPrinter(handle, level, IntPtr.Zero, 0, out int needed);
                if (needed > 0)
                {
                    ptr = Marshal.AllocHGlobal(needed);
                    if (GetPrinter(handle, level, ptr, needed, out needed))
                        return Marshal.PtrToStructure<T>(ptr);
                }
            }
            finally
            {
                // Runs on every path, including the early return; freeing IntPtr.Zero does
                // nothing.
                Marshal.FreeHGlobal(ptr);
            }
            return new();
        }

        public static Win32Printer GetPrinter(string printerName)
        {
            var hPrinter = IntPtr.Zero;
            try
            {
                hPrinter = OpenPrinter(printerName);
                var info = GetPrinterInfo<Win32PrinterInfo2>(hPrinter, 2);

                // DriverName is null when the level 2 query failed, and PrinterManager checks for
                // that.
                return new Win32Printer() { Name = printerName, DriverName = info.pDriverName };
            }
            finally
            {
                if (hPrinter != IntPtr.Zero)
                    ClosePrinter(hPrinter);
            }
        }

        public static int GetPrintQueueCount(string printerName)
        {
            var hPrinter = OpenPrinter(printerName);
            try
            {
                // Query required buffer + count
                EnumJobs(hPrinter, 0, 256, 1, IntPtr.Zero, 0, out uint needed, out _);
                // The first EnumJobs call only sizes the buffer for level 1 records of up to 256
                // jobs, starting at job 0; a size of zero means the queue is empty.
                if (needed == 0)
                    return 0;

                // Allocate buffer and fetch real items
                var buffer = Marshal.AllocHGlobal((int)needed);
                try
                {
                    // The returned count, not the buffer contents, is the result, so a queue of
                    // more than 256 jobs still reports 256.
                    if (EnumJobs(hPrinter, 0, 256, 1, buffer, needed, out _, out uint returned))
                        return (int)returned;
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
            finally
            {
                if (hPrinter != IntPtr.Zero)
                    ClosePrinter(hPrinter);
            }
        }

        public static Win32PrinterStatus GetPrinterStatus(string printerName)
        {
            var hPrinter = OpenPrinter(printerName);
            try
            {
                // Level 6 returns only the printer status field.
                return GetPrinterInfo<Win32PrinterInfo6>(hPrinter, 6).Status;
            }
            finally
            {
                if (hPrinter != IntPtr.Zero)
                    ClosePrinter(hPrinter);
            }
        }
    }
}
