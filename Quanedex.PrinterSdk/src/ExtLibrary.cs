/*
 * Loads a native DLL at run time and exposes its exported functions as typed delegates. The module
 * handle is owned through SafeHandle, so it is freed when the object is disposed or finalized. A
 * derived class calls LoadLibrary first, which sets the handle and fills LibPath, LibInfo and
 * LibVersion. GetFunc then resolves entry points through GetFunctionPointer and caches one
 * delegate per name, and ReleaseHandle resets the path and version strings to "?" before freeing
 * the module.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Quanedex.PrinterSdk
{
    internal abstract class ExtLibrary : SafeHandle
    {
        /// <summary>
        /// Starts with a zero handle, which IsInvalid treats as "nothing loaded"; passing true for
        /// ownsHandle makes the runtime call ReleaseHandle on disposal.
        /// </summary>
        protected ExtLibrary() : base(IntPtr.Zero, true)
        {
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        public string LibVersion { get; private set; } = "?";

        public string LibPath { get; private set; } = "?";

        public FileVersionInfo? LibInfo { get; private set; }

        #region Native functions

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, EntryPoint = "LoadLibraryEx")]
        private static extern IntPtr LoadLibraryE(
            [MarshalAs(UnmanagedType.LPStr)] string lpLibFileName,
            IntPtr hFile,
            uint dwFlags);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddressE(
            IntPtr hModule,
            [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibraryE(IntPtr hModule);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetModuleFileNameW")]
        private static extern uint GetModuleFileName(
            [In] IntPtr hModule,
            [Out] StringBuilder lpFilename,
            [In][MarshalAs(UnmanagedType.U4)] int nSize);

        private const uint LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;

        #endregion

        private readonly Dictionary<string, Delegate> _functions = new();

        protected override bool ReleaseHandle()
        {
            LibPath = "?";
            LibVersion = "?";
            return FreeLibraryE(handle);
        }

        protected void LoadLibrary(string dllPath)
        {
            // For a fully qualified path, the altered search path flag makes Windows look for the
            // DLL's own dependencies in its folder; a bare name keeps the default search order.
            var flag = Path.IsPathFullyQualified(dllPath) ? LOAD_WITH_ALTERED_SEARCH_PATH : 0;

            handle = LoadLibraryE(dllPath, IntPtr.Zero, flag);
            if (handle == IntPtr.Zero)
                throw new DllNotFoundException("The DLL '" + dllPath + "' could not be loaded.");

            var sb = new StringBuilder(255);
            // Reads back the path Windows actually loaded, which can differ from dllPath when a
            // bare name was resolved through the search order.
            GetModuleFileName(handle, sb, sb.Capacity);
            LibPath = sb.ToString();

            LibInfo = FileVersionInfo.GetVersionInfo(LibPath);
            LibVersion = LibInfo.FileVersion!.Replace(", ", ".");
        }

        protected T GetFunc<T>(string entryPoint) where T : Delegate
        {
            // The cache is keyed by entry point only, so a name must always be requested with the
            // same delegate type, or the cast throws.
            if (_functions.TryGetValue(entryPoint, out var func))
                return (T)func;

            var ptr = GetFunctionPointer(entryPoint);
            var delegateInstance = Marshal.GetDelegateForFunctionPointer(ptr, typeof(T));
            _functions.Add(entryPoint, delegateInstance);

            return (T)delegateInstance;
        }

        private IntPtr GetFunctionPointer(string entryPoint)
        {
            if (IsInvalid)
                throw new InvalidOperationException("No external library loaded.");
            if (string.IsNullOrWhiteSpace(entryPoint))
                throw new InvalidOperationException("No entry point supplied.");

            var functionPtr = GetProcAddressE(handle, entryPoint);
            if (functionPtr == IntPtr.Zero)
                throw new InvalidOperationException("The entry point '" + entryPoint + "' could not be found.");

            return functionPtr;
        }
    }
}
