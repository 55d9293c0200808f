/*
 * Declares the native entry points of the printer library through P/Invoke, all with the cdecl
 * calling convention. It also adds two managed helpers: one turns the version pointer into a
 * string, and one turns a ReturnCode into readable text. A caller opens a printer instance with
 * OpenWithMode and passes the returned pointer to GetState and SetCardPos. It finally hands that
 * pointer to Close, after which the pointer must not be used again. GetState and SetCardPos return
 * raw Int32 codes, which callers convert elsewhere.
 */
using System;
using System.Runtime.InteropServices;

namespace Quanedex.PrinterSdk.PrinterAPI.Evolis
{
    /// <summary>
    /// Holds no state: each member either forwards straight to the native library or is a pure
    /// conversion, so it can be called from any printer wrapper that holds a valid handle.
    /// </summary>
    internal static class EvolisSdk
    {
        /// <summary>
        /// Bare library name given to every DllImport; the .NET runtime adds the platform's usual
        /// file prefix and extension when it probes for the native library, so the same name serves
        /// each operating system.
        /// </summary>
        private const String LIBRARY = "evolis";

        #region Evolis functions

        /// <summary>
        /// Creates a new printer instance.
        /// </summary>
        /// <param name="name">The printer's device name.</param>
        /// <param name="mode">The connection mode between SDK and printer.</param>
        /// <returns></returns>
        [DllImport(LIBRARY, EntryPoint = "evolis_open_with_mode", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OpenWithMode(String name, OpenMode mode);

        /// <summary>
        /// Destroys the printer instance.
        /// </summary>
        [DllImport(LIBRARY, EntryPoint = "evolis_close", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Close(IntPtr printer);

        /// <summary>
        /// Fetches the printer's status.
        /// </summary>
        /// <param name="printer">The printer instance.</param>
        /// <param name="major">The output value for the major state.</param>
        /// <param name="minor">The output value for the minor state.</param>
        /// <returns></returns>
        [DllImport(LIBRARY, EntryPoint = "evolis_get_state", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetState(IntPtr printer, ref MajorState major, ref MinorState minor);

        /// <summary>
        /// Moves the card in the printer.
        /// </summary>
        /// <param name="printer">The printer instance.</param>
        /// <param name="pos">The destination.</param>
        /// <returns></returns>
        [DllImport(LIBRARY, EntryPoint = "evolis_set_card_pos", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetCardPos(IntPtr printer, CardPos pos);

        /// <summary>
        /// Kept private because it yields a raw pointer to a native ANSI string; callers use
        /// GetVersion, which converts that pointer into a managed string.
        /// </summary>
        [DllImport(LIBRARY, EntryPoint = "evolis_version", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetSdkVersion();

        /// <summary>
        /// Returns the native library's version text, or an empty string when the library hands
        /// back no string.
        /// </summary>
        public static String GetVersion()
        {
            // Marshal.PtrToStringAnsi copies the characters into a new managed string and returns
            // null for IntPtr.Zero, so the null-coalescing step turns a missing version into ""
            // rather than null.
            return Marshal.PtrToStringAnsi(GetSdkVersion()) ?? "";
        }

        /// <summary>
        /// Translates a ReturnCode into a human-readable sentence for logs or error responses; it
        /// does not call the native library, so it works even with no printer open.
        /// </summary>
        public static String GetSdkStatusMessage(ReturnCode code)
        {
            // The switch expression groups codes by area (network, card, smart, system, session,
            // print, lamination, magnetic, printer, user, sandbox, service, HTTP) and matches only
            // named members. Any other value, including an integer cast to ReturnCode that has no
            // named member, falls to the discard arm, which formats the code inside "Unknown error
            // (...)" and so never throws.
            return code switch
            {
                ReturnCode.Ok => "Everything is good",
                ReturnCode.Eundefined => "An undefined error occured",
                ReturnCode.Einternal => "An internal logic error occured",
                ReturnCode.Ecancelled => "The operation was cancelled before completion",
                ReturnCode.Edisabled => "The requested feature is currently disabled",
                ReturnCode.Eunsupported => "The requested feature is not supported by the library or the printer",
                ReturnCode.Eparams => "Some invalid parameters were provided to the API",
                ReturnCode.Etimeout => "A timeout occured during function call",
                // NETWORK
                ReturnCode.SystemEnetwork => "An error occured during a network operation",
                ReturnCode.PrinterNetworkEcert => "The certificate is invalid",
                ReturnCode.PrinterNetworkError => "An error occured during network operation",
                // CARD
                ReturnCode.CardError => "An error occured during card movement",
                ReturnCode.CardEinsertion => "An error occured during card insertion",
                // SMART
                ReturnCode.SmartError => "An error occured during a smart operation",
                ReturnCode.SmartEnocom => "Failed to communicate with the PCSC reader",
                ReturnCode.SmartEnocard => "No smart card present to perform the reading / encoding operations",
                ReturnCode.SmartEbusy => "The card is already connected to a PCSC encoder",
                // SYSTEM
                ReturnCode.SystemError => "An error occured during an internal OS process",
                ReturnCode.SystemEbusy => "The OS is currently busy",
                ReturnCode.SystemEfile => "An error occured during a filesystem operation",
                // SESSION
                ReturnCode.SessionEtimeout => "The printer reservation has expired",
                ReturnCode.SessionEbusy => "The printer is in use, session detected",
                ReturnCode.SessionDisabled => "The session management is disabled. See evolis_set_session_management()",
                ReturnCode.SessionFailed => "An error occured while trying to reserve the printer",
                ReturnCode.SessionEnabled => "The operation is not available when the session management is on." +
                                             "See evolis_set_session_management()",
                // PRINT
                ReturnCode.PrintEdata => "Invalid input data, check images and settings",
                ReturnCode.PrintNeedaction => "The printer is not ready to print." +
                                              "Check ribbon, cover, feeder, etc",
                ReturnCode.PrintEmechanical => "A mechanical error happened during printing",
                ReturnCode.PrintWaitcardinsert => "Avansia only",
                ReturnCode.PrintWaitcardeject => "Avansia only",
                ReturnCode.PrintEunknownribbon => "The GRibbonType setting missing",
                ReturnCode.PrintEnoimage => "No image was provided",
                ReturnCode.PrintWsetting => "The settings were imported from the driver and " +
                                            "at least one could not be read",
                ReturnCode.PrintEjob => "A print job was not created or has expired",
                ReturnCode.PrintEsession => "No session currently available",
                // LAMINATION
                ReturnCode.LamEnocom => "The lamination module is missing or can't communicate with the printer",
                ReturnCode.LamEdevice => "The device is not a lamination module",
                ReturnCode.LamError => "The lamination module indicated an error",
                ReturnCode.LamEvalue => "The value used or returned by the lamination module doesn't " +
                                        "match the expected format",
                // MAGNETIC
                ReturnCode.MagError => "Error reading or writing magnetic data",
                ReturnCode.MagEdata => "The data intended to be written to the magnetic track is not valid",
                ReturnCode.MagEblank => "The magnetic track is blank",
                // PRINTER
                ReturnCode.PrinterEnocom => "The printer is offline",
                ReturnCode.PrinterEreply => "The printer reply contains 'ERR'",
                ReturnCode.PrinterEother => "macOS only. USB printer in use by other software",
                ReturnCode.PrinterEbusy => "macOS only. CUPS is printing",
                ReturnCode.PrinterNostatus => "Statuses are disabled on the printer",
                ReturnCode.PrinterEmodel => "The printer model is invalid",
                // USER
                ReturnCode.UserError => "Authentication failure",
                ReturnCode.UserEunidentified => "No user currently logged in, authentication required",
                ReturnCode.UserEunauthorized => "The user is not authorized to perform this action",
                ReturnCode.UserEtimeout => "The login session expired",
                ReturnCode.UserEinvalid => "Invalid login data was provided",
                // SANDBOX
                ReturnCode.SandboxError => "An error occured during sandbox operation",
                ReturnCode.SandboxEbusy => "The sandbox is currently busy",
                // SERVICE
                ReturnCode.SvcEnocom => "Failed to communicate with the service",
                ReturnCode.SvcEreply => "Invalid service reply",
                ReturnCode.SvcError => "The service indicated an error",
                ReturnCode.SvcEdata => "The input data could not be send to the service",
                ReturnCode.SvcNoEvent => "No active event available for the printer",
                ReturnCode.SvcEevent => "The selected event is not active for the printer",
                ReturnCode.SvcEaction => "The selected action is not active for current printer event",
                // HTTP
                ReturnCode.HttpReplyNotOk => "A reply was received with an HTTP error code (internal usage)",
                ReturnCode.HttpErequestError => "The HTTP request is invalid",
                ReturnCode.HttpEreplyFormat => "The received data didn't match the expected format",
                ReturnCode.HttpError => "An unexpected HTTP communication error occured",
                _ => $"Unknown error ({code})",
            };
        }

        #endregion
    }
}
