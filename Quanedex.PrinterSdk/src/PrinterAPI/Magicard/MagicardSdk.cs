/*
 * Declares the P/Invoke surface of the Magicard native library with its status, return-code, port
 * and encode-position constants. A session needs a printer device context, so OpenSession creates
 * one through GDI CreateDC with the WINSPOOL driver, passes it to ID_OpenSession and, on success,
 * keeps it in a process-wide dictionary keyed by the session handle. CloseSession closes the
 * native session and then deletes the context stored for that handle, so every successful
 * OpenSession should be paired with CloseSession. GetErrorMessage turns a code into the text
 * carried by responses.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace Quanedex.PrinterSdk.PrinterAPI.Magicard;

internal static class MagicardSdk
{
    private const string DLL_NAME = "magapi.dll";
    
    /* Status Definitions */

    public const int STATUS_READY = 0;
    public const int STATUS_BUSY = 1;
    public const int STATUS_ERROR = 2;
    public const int STATUS_OFFLINE = 3;

    /* Return Code Definitions */

    public const int RETURN_SUCCESS = 0;
    public const int RETURN_TIMEOUT = -1;
    public const int RETURN_ERROR = -2;
    public const int RETURN_PRINTER_ERROR = -3;
    public const int RETURN_DRIVER_NOT_COMPLIANT = -4;
    public const int RETURN_OPEN_PRINTER_ERROR = -5;
    public const int RETURN_REMOTE_COMM_ERROR = -6;
    public const int RETURN_LOCAL_COMM_ERROR = -7;
    public const int RETURN_SPOOLER_NOT_EMPTY = -8;
    public const int RETURN_REMOTE_COMM_IN_USE = -9;
    public const int RETURN_LOCAL_COMM_IN_USE = -10;
    public const int RETURN_PARAM_ERROR = -11;
    public const int RETURN_INVALID_SESSION = -12;
    public const int RETURN_MORE_DATA = -13;
    public const int RETURN_INVALID_PRINTER = -14;
    public const int RETURN_INVALID_ACTION = -15;
    public const int RETURN_READ_ERROR = -16;
    public const int RETURN_WRITE_ERROR = -17;

    /* Port Types */

    public const int PORT_UNKNOWN = 0; // Not Connected
    public const int PORT_USB = 1; // USB Port
    public const int PORT_ETH = 3; // Ethernet Port
    public const int PORT_FILE = 4; // File Port

    /* Contactless Encoding Position Definitions */

    public const int POS_CONTACTLESS_ENCODE = 1;
    public const int POS_CHIP_ENCODE = 0;

    /// <summary>
    /// Private native overload taking the device context; the public string overload below wraps
    /// it.
    /// </summary>
    [DllImport(DLL_NAME, EntryPoint = "ID_OpenSession")]
    private static extern int OpenSession(nint hdc, out nint session, byte flags);

    [DllImport("gdi32.dll", EntryPoint = "CreateDC")]
    private static extern IntPtr CreateDC(string driver, string device, string output, IntPtr initData);

    [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
    private static extern bool DeleteDC(IntPtr hdc);

    // Device contexts stay alive for as long as their session is open.
    private static readonly ConcurrentDictionary<nint, IntPtr> SessionDcs = new();

    public static int OpenSession(string printerName, out nint session)
    {
        const byte flags = 0x00;
        // CreateDC returns zero when it fails; that zero is still handed to ID_OpenSession, whose
        // return code decides what happens next.
        var hdc = CreateDC("WINSPOOL", printerName, null, IntPtr.Zero);
        var result = OpenSession(hdc, out session, flags);
        // On success the context is kept until CloseSession; on failure a non-zero context is
        // deleted at once so it does not outlive the failed open.
        if (result == RETURN_SUCCESS)
            SessionDcs[session] = hdc;
        else if (hdc != IntPtr.Zero)
            DeleteDC(hdc);
        return result;
    }

    [DllImport(DLL_NAME, EntryPoint = "ID_FeedCard")]
    public static extern int FeedCard(nint session, byte mode, byte param);

    [DllImport(DLL_NAME, EntryPoint = "ID_EjectCard")]
    public static extern int EjectCard(nint session);

    /// <summary>
    /// CardPosition is marshalled as a single unsigned byte.
    /// </summary>
    [DllImport(DLL_NAME, EntryPoint = "ID_MoveCard")]
    public static extern int MoveCard(nint session, [In, MarshalAs(UnmanagedType.U1)] CardPosition position);

    [DllImport(DLL_NAME, EntryPoint = "ID_CloseSession")]
    private static extern int NativeCloseSession(nint session);

    public static int CloseSession(nint session)
    {
        // The native session is closed before its context is deleted; a handle missing from the
        // dictionary has no context to delete, and the native result is returned either way.
        var result = NativeCloseSession(session);
        if (SessionDcs.TryRemove(session, out var hdc) && hdc != IntPtr.Zero)
            DeleteDC(hdc);
        return result;
    }

    [DllImport(DLL_NAME, EntryPoint = "ID_PrinterStatus")]
    public static extern int PrinterStatus(nint session);

    [DllImport(DLL_NAME, EntryPoint = "ID_SDKVersion")]
    public static extern int GetVersion(nint session, ref SdkVersion version);

    /// <summary>
    /// The native return value is read directly as the PrinterType enum.
    /// </summary>
    [DllImport(DLL_NAME, EntryPoint = "ID_PrinterType")]
    public static extern PrinterType GetPrinterType(nint session);

    [DllImport(DLL_NAME, EntryPoint = "ID_ConnectionType")]
    public static extern int ConnectionType(nint session);

    /// <summary>
    /// Besides the return codes, STATUS_OFFLINE (3) and 254 have entries; any other value, e.g. 7,
    /// gives "Unknown Error '7'".
    /// </summary>
    public static string GetErrorMessage(int errorCode)
    {
        return errorCode switch
        {
            RETURN_SUCCESS => "Success",
            RETURN_TIMEOUT => "Timeout",
            RETURN_ERROR => "Other SDK Error.",
            RETURN_PRINTER_ERROR => "The printer has aborted the operation, due to an error.",
            RETURN_DRIVER_NOT_COMPLIANT => "Non compliant driver.",
            RETURN_OPEN_PRINTER_ERROR => "Failed to open the printer for the given DC.",
            RETURN_REMOTE_COMM_ERROR => "Remote communication error.",
            RETURN_LOCAL_COMM_ERROR => "Local communication error.",
            RETURN_SPOOLER_NOT_EMPTY => "Spooler is not empty.",
            RETURN_REMOTE_COMM_IN_USE => "Remote communication is in use.",
            RETURN_LOCAL_COMM_IN_USE => "Local communication is in use.",
            RETURN_PARAM_ERROR => "Invalid parameter.",
            RETURN_INVALID_SESSION => "Invalid session.",
            RETURN_MORE_DATA => "Buffer presented is to small.",
            RETURN_INVALID_PRINTER => "Invalid printer.",
            RETURN_INVALID_ACTION => "Invalid action.",
            RETURN_READ_ERROR => "Read error",
            RETURN_WRITE_ERROR => "Write error",
            STATUS_OFFLINE => "The printer is offline",
            254 => "There are no cards left",
            _ => $"Unknown Error '{errorCode}'"
        };
    }
}
