/*
 * Wraps the native UniC10 coding library behind the IEncoder interface, covering reader
 * connection, registration, commission loading, card coding, Legic master data and card reading.
 * Nearly every method follows one pattern: copy .NET strings into unmanaged UTF-16 buffers, call
 * UniC10Wrapper, turn any returned wide-char pointers back into strings, free both kinds of buffer
 * in a finally block, and map the integer status code to a message in a UnicResult. The instance
 * keeps a small amount of state: the reader connection and its COM port are refreshed after
 * connect and disconnect, and the estimated step count and loaded transponder types are refreshed
 * after PrepareCoding. The status messages show the expected order: connect a reader and call
 * PrepareCoding to reach the Online state, then call SyncCode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using Quanedex.UniC10.Direct.Helpers;
using Quanedex.UniC10.Shared;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Helpers;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Direct;

public class Encoder : IEncoder
{
    #region External define/parameter properties

    /// <summary>
    /// Starts empty and is replaced only by UpdateLoadedCommissionsCount, which PrepareCoding
    /// calls; it holds the raw separated pieces of the native transponder-type string.
    /// </summary>
    public IEnumerable<string> LoadedTransponderTypes { get; private set; } = [ ];

    /// <summary>
    /// Set to the number of pieces in LoadedTransponderTypes, so an empty native string still
    /// counts as 1 because Split returns one empty element.
    /// </summary>
    public int LoadedCommissionFiles { get; private set; }

    #endregion

    #region Passive properties

    /// <summary>
    /// Written only by PrepareCoding; AnalyzeCodingMask puts its own estimate into the returned
    /// Commission and leaves this property unchanged.
    /// </summary>
    public int EstimatedCodingSteps { get; private set; }
    /// <summary>
    /// Refreshed by UpdateReaderConnection after ConnectReader and DisconnectReader;
    /// CheckReaderConnection queries the library without updating it.
    /// </summary>
    public ReaderConnection ReaderConnected { get; private set; }
    /// <summary>
    /// Only updated while a reader is connected, so after a disconnect it still holds the last port
    /// that was read.
    /// </summary>
    public byte ReaderComPort { get; private set; }

    #endregion

    #region Com port / PCSC helpers

    public string[] GetComPorts() => SerialPort.GetPortNames();
    public UnicResult<string[]> GetPcscDevices() => Pcsc.GetPcscDevices();

    #endregion

    #region Initialization / SDK info functions

    /// <summary>
    /// Two allocators are in play and each pointer must go back to its own: uidPtr comes from
    /// StringToHGlobalUni and is released with FreeHGlobal, while convPtr is filled by the native
    /// call and is released with FreeWideChar.
    /// </summary>
    public string ConvertUid(UidConverter converter, string uid)
    {
        var convPtr = IntPtr.Zero;

        var uidPtr = Marshal.StringToHGlobalUni(uid); // wchar_t (utf-16), windows => 2 bytes

        try
        {
            UniC10Wrapper.ConvertUID(converter.Id, uidPtr, ref convPtr);

            // If the native call leaves convPtr at zero, PtrToStringUni returns null and the
            // method returns an empty string.
            return Marshal.PtrToStringUni(convPtr) ?? "";
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(convPtr);
            Marshal.FreeHGlobal(uidPtr);
        }
    }

    /// <summary>
    /// The native status code is kept but the conversion work ignores it, so converters may be
    /// partly filled on failure. The returned code is the last one seen: that of the final
    /// GetConverterName call, or that of GetConverterIDs when there are no ids.
    /// </summary>
    public UnicResult GetUidConverters(out List<UidConverter> converters)
    {
        converters = new List<UidConverter>();

        var idsPtr   = IntPtr.Zero;
        var namePtr  = IntPtr.Zero;
        var statusCode = -1;

        try
        {
            statusCode = UniC10Wrapper.GetConverterIDs(ref idsPtr);

            var idsString = Marshal.PtrToStringUni(idsPtr) ?? "";
            var ids       = idsString.Split(Common.SEPARATOR, StringSplitOptions.RemoveEmptyEntries);

            foreach (var s in ids)
            {
                // byte.Parse throws for any id that isn't numeric or is above 255; the finally
                // block still frees both native strings before the exception leaves.
                var id = byte.Parse(s);

                statusCode = UniC10Wrapper.GetConverterName(id, ref namePtr);

                var name = Marshal.PtrToStringUni(namePtr) ?? "";
                // Each name is freed inside the loop, and namePtr is then reset to zero so the
                // finally block only frees a name the loop has not freed yet.
                UniC10Wrapper.FreeWideChar(namePtr);
                namePtr = IntPtr.Zero;

                converters.Add(new UidConverter(name, id));
            }
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(namePtr);
            UniC10Wrapper.FreeWideChar(idsPtr);
        }

        return new UnicResult
        {
            StatusCode    = statusCode,
            Command       = nameof(GetUidConverters),
            IsSuccess     = statusCode == 0,
            StatusMessage = ""
        };
    }

    public string GetDllVersion()
    {
        var versionPtr = UniC10Wrapper.GetDLLVersion();

        try
        {
            // Falls back to "?" instead of an empty string when the library returns no version
            // text.
            return Marshal.PtrToStringUni(versionPtr) ?? "?";
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(versionPtr);
        }
    }

    #endregion

    #region Conn/Disconn Read/Write devices

    /// <summary>
    /// The optional serial settings are converted to bytes by ParameterHelper and passed straight
    /// to the library; the defaults are sent as they are.
    /// </summary>
    public UnicResult ConnectReader(
        string    readerName,
        byte      comPort,
        uint      baudRate = 0,
        StopBits  stopBits = System.IO.Ports.StopBits.None,
        byte      dataBits = 255,
        Parity    parity   = Parity.None)
    {
        var readerNamePtr = Marshal.StringToHGlobalUni(readerName);

        try
        {
            var statusCode = UniC10Wrapper.ConnectReader(readerNamePtr, comPort, baudRate,
                ParameterHelper.ToByte(stopBits), dataBits, ParameterHelper.ToByte(parity));

            // Runs whatever the status code is, so ReaderConnected and ReaderComPort reflect the
            // library's actual state even after a failed attempt.
            UpdateReaderConnection();

            var statusMessage = statusCode switch
            {
                0 => "Connection was successful.",
                1 => "Reader name invalid.",
                2 => "Connection could not be established.",
                _ => $"Unknown error code: {statusCode}",
            };

            // IsSuccess is not assigned here, unlike in GetConnectedComPort, so callers need to
            // check StatusCode for 0.
            return new UnicResult { Command = nameof(ConnectReader), StatusCode = statusCode, StatusMessage = statusMessage };
        }
        finally
        {
            Marshal.FreeHGlobal(readerNamePtr);
        }
    }

    public bool IsPcscReader(string readerName)
    {
        var readerNamePtr = Marshal.StringToHGlobalUni(readerName);

        try
        {
            // The library reports a PC/SC reader with a return value of 1; every other value maps
            // to false.
            return UniC10Wrapper.IsPCSCReader(readerNamePtr) == 1;
        }
        finally
        {
            Marshal.FreeHGlobal(readerNamePtr);
        }
    }

    public void DisconnectReader()
    {
        UniC10Wrapper.DisconnectReader();
        UpdateReaderConnection();
    }

    /// <summary>
    /// Casts the raw native value to ReaderConnection without range checking, so unknown values
    /// pass through as unnamed enum values.
    /// </summary>
    public ReaderConnection CheckReaderConnection() => (ReaderConnection)UniC10Wrapper.CheckReaderConnection();

    public UnicResult<byte> GetConnectedComPort()
    {
        // Starts at 0 and keeps that value when the library does not write a port, which happens
        // on status 1 (not connected).
        var     data       = (byte)0;
        var     statusCode = UniC10Wrapper.GetConnectedComPort(ref data);
        var     statusMessage = statusCode switch
        {
            0 => "Reader is connected.",
            1 => "Reader not connected.",
            _ => $"Unknown error code: {statusCode}",
        };

        return new UnicResult<byte> { StatusCode = statusCode, Command = nameof(GetConnectedComPort), IsSuccess = statusCode == 0, StatusMessage = statusMessage, Data = data };
    }

    /// <summary>
    /// Reads the port only when the state is not ReaderNotConnected, so an extra native call is
    /// avoided and the previous ReaderComPort is kept otherwise.
    /// </summary>
    private void UpdateReaderConnection()
    {
        ReaderConnected = (ReaderConnection)UniC10Wrapper.CheckReaderConnection();

        if (ReaderConnected == ReaderConnection.ReaderNotConnected)
        {
            return;
        }

        var result = GetConnectedComPort();
        ReaderComPort = result.Data;
    }

    /// <summary>
    /// Real names are placed at the front in library order, and their AUTOCONNECT variants go to
    /// the end. Example with names R1 and R2: the loop gives [R1, R2, AUTOCONNECT:R1,
    /// AUTOCONNECT:R2], and the final insert at index 2 gives [R1, R2, AUTOCONNECT, AUTOCONNECT:R1,
    /// AUTOCONNECT:R2].
    /// </summary>
    public IEnumerable<string> GetRegisteredReaderNames(bool includeAutoconnect = true)
    {
        var namesPtr = IntPtr.Zero;
        var result = new List<string>();

        try
        {
            UniC10Wrapper.GetRegisteredReaderNames(ref namesPtr);

            var names = Marshal.PtrToStringUni(namesPtr) ?? "";

            var i = 0;

            foreach (var s in names.Split(Common.SEPARATOR))
            {
                // Empty or whitespace pieces come from a trailing or doubled separator and are
                // skipped, so they never shift the insert index.
                if (string.IsNullOrWhiteSpace(s))
                {
                    continue;
                }

                // i counts the real names added so far, so each new name goes just before the
                // AUTOCONNECT entries that are appended to the end.
                result.Insert(i++, s);

                if (includeAutoconnect)
                {
                    result.Add("AUTOCONNECT:" + s);
                }
            }

            if (includeAutoconnect)
            {
                // The bare AUTOCONNECT entry is placed between the plain names and the prefixed
                // ones; with no names at all it becomes the only entry.
                result.Insert(i, "AUTOCONNECT");
            }

            return result;
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(namesPtr);
        }
    }

    #endregion

    #region (Un-)Registration

    /// <summary>
    /// Only the handle is passed to the library. Status 0 and 2 both leave the product registered,
    /// but IsSuccess is not assigned, so callers have to read StatusCode.
    /// </summary>
    public UnicResult PerformRegistration(nint windowHandle)
    {
        var statusCode = UniC10Wrapper.PerformRegistration(windowHandle);

        var statusMessage = statusCode switch
        {
            0 => "Perform Registration OK",
            1 => "Registration invalid.",
            2 => "Already registered.",
            _ => $"Unknown error code: {statusCode}",
        };

        return new UnicResult { Command = nameof(PerformRegistration), StatusCode = statusCode, StatusMessage = statusMessage };
    }

    public void ClearRegistration()
    {
        UniC10Wrapper.ClearRegistration();
    }

    /// <summary>
    /// Returns true only when the native check returns 0.
    /// </summary>
    public bool CheckRegistration() => UniC10Wrapper.CheckRegistration() == 0;

    #endregion

    #region Badge customization params

    /// <summary>
    /// The language buffer is freed right after the call, with no try/finally, so an exception
    /// thrown by the native call would leave it allocated.
    /// </summary>
    public void SetLanguage(string lang)
    {
        var langPtr = Marshal.StringToHGlobalUni(lang);

        UniC10Wrapper.SetLanguage(langPtr);

        Marshal.FreeHGlobal(langPtr);
    }

    public string GetCustomerCode()
    {
        // The returned pointer belongs to the library and is released with FreeWideChar after
        // being copied into a managed string.
        var ptr = UniC10Wrapper.GetCustomerCode();
        var customerCode = Marshal.PtrToStringUni(ptr) ?? "";

        UniC10Wrapper.FreeWideChar(ptr);

        return customerCode;
    }

    #endregion

    #region Transponder related functions

    /// <summary>
    /// extraInfo selects which native search runs; both write a separated text result into the same
    /// pointer, and ParseTransponderInfo turns it into the array.
    /// </summary>
    public UnicResult<TransponderInfo[]> SearchCards(string searchType, bool extraInfo)
    {
        var searchTypePtr = Marshal.StringToHGlobalUni(searchType);
        var transponderInfoPtrPtr  = IntPtr.Zero;

        try
        {
            var statusCode = extraInfo
                                 ? UniC10Wrapper.SearchCardsExtraInfo(searchTypePtr, ref transponderInfoPtrPtr)
                                 : UniC10Wrapper.SearchCards(searchTypePtr, ref transponderInfoPtrPtr);

            // The string is read and parsed whatever the status code is, so a failed search gives
            // whatever Data the parser produces from an empty or partial string.
            var transpInfoStr = Marshal.PtrToStringUni(transponderInfoPtrPtr) ?? "";
            var transpInfos = transpInfoStr.ParseTransponderInfo();
            var statusMessage = statusCode switch
            {
                0 => "Success.",
                1 => "No reader connected.",
                2 => "Invalid coding state",
                3 => "Unknown transponder type.",
                4 => "Error reading chip type and version.",
                _ => $"Unknown error code: {statusCode}",
            };

            return new UnicResult<TransponderInfo[]> { Command = nameof(SearchCards), StatusCode = statusCode, StatusMessage = statusMessage, Data = transpInfos.ToArray() };
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(transponderInfoPtrPtr);
            Marshal.FreeHGlobal(searchTypePtr);
        }
    }

    #endregion

    #region Master data functions

    /// <summary>
    /// Adds the master card currently in the field to the reader's master data memory; the outcome
    /// is reported only through StatusCode and its message.
    /// </summary>
    public UnicResult ReadLegicMaster()
    {
        var statusCode = UniC10Wrapper.ReadLegicMaster();

        var statusMessage = statusCode switch
        {
            0 => "Master card successfully added to master data memory.",
            1 => "The connected reader does not support Legic media.",
            2 => "No card or no Legic card in the RFID field of the reader.",
            3 => "Invalid coding state. Has to be \"Online\" or \"Offline\" and a reader has to be connected.",
            4 => "Could not add Legic master data.",
            _ => $"Unknown error code: {statusCode}",
        };

        return new UnicResult { Command = nameof(ReadLegicMaster), StatusCode = statusCode, StatusMessage = statusMessage };
    }

    public UnicResult<string[]> ReadLegicMasterMemory()
    {
        var stampsPtr = IntPtr.Zero;

        try
        {
            var statusCode = UniC10Wrapper.ReadLegicMasterMemory(ref stampsPtr);

            var stampsStr = Marshal.PtrToStringUni(stampsPtr) ?? "";
            // Split without RemoveEmptyEntries, so an empty result string gives an array holding
            // one empty string, not an empty array.
            var stamps = stampsStr.Split(Common.SEPARATOR);

            var statusMessage = statusCode switch
            {
                0 => "Success",
                1 => "There is no Legic reader connected.",
                2 => "Error accessing the reader’s master data memory.",
                _ => $"Unknown error code: {statusCode}",
            };

            return new UnicResult<string[]> { Command = nameof(ReadLegicMasterMemory), StatusCode = statusCode, StatusMessage = statusMessage, Data = stamps };

        }

        finally
        {
            UniC10Wrapper.FreeWideChar(stampsPtr);
        }
    }

    /// <summary>
    /// Each SEPARATOR piece is expected to hold a stamp and a type joined by SEPARATOR2, with the
    /// stamp first.
    /// </summary>
    public UnicResult<MasterInfo[]> CheckLegicMasters()
    {
        var stampsPtr = IntPtr.Zero;
        var list = new List<MasterInfo>();

        try
        {
            var statusCode = UniC10Wrapper.CheckLegicMasters(ref stampsPtr);

            var stampsStr = Marshal.PtrToStringUni(stampsPtr) ?? "";

            foreach (var s in stampsStr.Split(Common.SEPARATOR))
            {
                var stamps = s.Split(Common.SEPARATOR2);

                // Pieces that do not split into exactly two parts are dropped, including the empty
                // piece from an empty or separator-terminated result.
                if (stamps.Length == 2)
                {
                    list.Add(new MasterInfo
                    {
                        Stamp = stamps[ 0 ],
                        Type  = stamps[ 1 ],
                    });
                }
            }

            var statusMessage = statusCode switch
            {
                0 => "Success",
                1 => "The connected reader does not support Legic media.",
                2 => "None of the loaded commissions is a Legic commission.",
                3 => "Invalid coding state. has to be \"Online\".",
                4 => "Error accessing the reader’s master data memory.",
                _ => $"Unknown error code: {statusCode}",
            };

            return new UnicResult<MasterInfo[]>
            {
                Command       = nameof(CheckLegicMasters), StatusCode = statusCode, StatusMessage = statusMessage, Data = list.ToArray()
            };
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(stampsPtr);
        }
    }

    #endregion

    #region Legic utility functions

    /// <summary>
    /// segment is narrowed to a byte; in an unchecked context values above 255 wrap, so 300 would
    /// be sent as 44.
    /// </summary>
    public UnicResult<string> ReadLegicAdvantStamp(int segment)
    {
        var deallocHelperPtr = IntPtr.Zero;

        try
        {
            var statusCode = UniC10Wrapper.ReadLegicAdvantStamp((byte)segment, ref deallocHelperPtr);

            // The stamp is copied before the finally block frees the native buffer, and it is also
            // put into the success message.
            var stamp = Marshal.PtrToStringUni(deallocHelperPtr) ?? "";

            var statusMessage = statusCode switch
            {
                0 => $"Stamp: {stamp}",
                1 => "No Legic reader connected.",
                2 => "Invalid coding state.",
                3 => "No card found.",
                4 => "Segment number not found.",
                _ => $"Unknown error code: {statusCode}",
            };

            return new UnicResult<string> { Command = nameof(ReadLegicAdvantStamp), StatusCode = statusCode, IsSuccess = statusCode == 0, StatusMessage = statusMessage, Data = stamp };
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(deallocHelperPtr);
        }
    }

    #endregion

    #region Transponder coding functions

    /// <summary>
    /// Loads the commission files into the library's coding session. The native out values are
    /// copied into a new Commission, and EstimatedCodingSteps on the encoder is set as well.
    /// </summary>
    public UnicResult<Commission> PrepareCoding(string[] commissions)
    {
        var commission = new Commission();

        var estimatedCodingSteps = 0;
        var hasCardId              = (byte)0;
        var transponderTypes      = IntPtr.Zero;
        var dataPtr             = IntPtr.Zero;

        // The file names are joined into one separated string because the native call takes a
        // single wide string.
        var ptrInputFiles = Marshal.StringToHGlobalUni(HandleInputFileName(commissions));

        try
        {
            var statusCode = UniC10Wrapper.PrepareCoding(
                ptrInputFiles, IntPtr.Zero, IntPtr.Zero,
                ref estimatedCodingSteps,
                ref hasCardId,
                ref transponderTypes,
                ref dataPtr);

            var varData = Marshal.PtrToStringUni(dataPtr) ?? "";

            // These fields are filled even on a non-zero status, so Data always holds whatever the
            // library wrote, or zero and empty values.
            commission.EstimatedCodingSteps = estimatedCodingSteps;
            commission.HasCardId            = hasCardId > 0;
            // MaxCardId takes its text from the pointer passed as the transponderTypes out
            // argument.
            commission.MaxCardId            = Marshal.PtrToStringUni(transponderTypes) ?? "";
            commission.VarData              = varData.ParseVarData();
            EstimatedCodingSteps = estimatedCodingSteps;

            // Runs on every status, so LoadedTransponderTypes and LoadedCommissionFiles match the
            // library's loaded state after a failed load as well.
            UpdateLoadedCommissionsCount();

            var statusMessage = statusCode switch
            {
                0  => "Preparation successful.",
                1  => "File not found.",
                2  => "Reader not connected.",
                3  => "Reader cannot code the commission(s).",
                4  => "Invalid license.",
                5  => "CRC validation of one of the specified commission files failed.",
                6  => "Commission file deprecated.",
                7  => "Transponder type specified by one of the commission files is unknown because it was introduced by a later version of UniC10.",
                8  => "Commission file(s) invalid.",
                9  => "At least one of the commissions cannot be used because it defines external data source fields.",
                10 => "Tried to load a combi commission with a duplicate transponder type – for combi codings, all loaded commissions must be of a different transponder type.",
                11 => "Tried to autoconnect a reader but no reader was found that can encode all commissions.",
                _  => $"Unknown error code: {statusCode}",
            };

            return new UnicResult<Commission> { Command = nameof(PrepareCoding), StatusCode    = statusCode, StatusMessage = statusMessage, Data = commission };
        }
        finally
        {
            Marshal.FreeHGlobal(ptrInputFiles);
            UniC10Wrapper.FreeWideChar(transponderTypes);
            UniC10Wrapper.FreeWideChar(dataPtr);
        }
    }

    /// <summary>
    /// Example: ["a.xml", "b.xml"] becomes "a.xml", then SEPARATOR, then "b.xml"; an empty array
    /// gives an empty string.
    /// </summary>
    private static string HandleInputFileName(string[] commissions)
    {
        return string.Join(Common.SEPARATOR, commissions);
    }

    /// <summary>
    /// Asks the library for the loaded transponder types instead of counting the files passed to
    /// PrepareCoding, so the count follows native state.
    /// </summary>
    private void UpdateLoadedCommissionsCount()
    {
        var transTypes = GetLoadedCommissionTransType()
           .Split(Common.SEPARATOR);

        LoadedTransponderTypes = transTypes;
        LoadedCommissionFiles  = transTypes.Length;
    }

    /// <summary>
    /// Analyses the commission files without loading them for coding; only the returned Commission
    /// is filled, and the encoder's properties stay unchanged.
    /// </summary>
    public UnicResult<Commission> AnalyzeCodingMask(string[] commissions)
    {
        var commission     = new Commission();
        var inputFiles     = Marshal.StringToHGlobalUni(HandleInputFileName(commissions));
        var maxCardIdFlag  = (byte)0;
        var maxCardID      = IntPtr.Zero;
        var dataPtr        = IntPtr.Zero;
        var tranSpPtr      = IntPtr.Zero;

        try
        {
            var statusCode = UniC10Wrapper.AnalyzeCodingMask(inputFiles, ref tranSpPtr, ref maxCardIdFlag, ref maxCardID, ref dataPtr);
            var transTypesSeparated = Marshal.PtrToStringUni(tranSpPtr) ?? "";
            var varDataSeparated    = Marshal.PtrToStringUni(dataPtr)   ?? "";
            var transTypes          = transTypesSeparated.Split(Common.SEPARATOR);

            commission.HasCardId             = maxCardIdFlag > 0;
            commission.MaxCardId             = Marshal.PtrToStringUni(maxCardID) ?? "";
            commission.VarData               = varDataSeparated.ParseVarData();
            commission.TransponderTypes      = transTypes;
            // The step estimate here is the number of transponder-type pieces, so two separated
            // types give 2 and an empty string still gives 1.
            commission.EstimatedCodingSteps  = transTypes.Length;

            var statusMessage = statusCode switch
            {
                0 => "XML file is valid and could be analysed.",
                1 => "File not found.",
                4 => "License not valid.",
                5 => "CRC validation of the specified commission file failed.",
                6 => "Commission file deprecated.",
                7 => "Transponder type specified is unknown because it was introduced by a later version of UniC10.",
                8 => "Commission file invalid.",
                9 => "The commission cannot be used because it defines external data source fields.",
                _ => $"Unknown error code: {statusCode}",
            };

            return new UnicResult<Commission> { Command = nameof(AnalyzeCodingMask), StatusCode = statusCode, StatusMessage = statusMessage, Data = commission };
        }
        finally
        {
            Marshal.FreeHGlobal(inputFiles);
            UniC10Wrapper.FreeWideChar(maxCardID);
            UniC10Wrapper.FreeWideChar(dataPtr);
            UniC10Wrapper.FreeWideChar(tranSpPtr);
        }
    }

    /// <summary>
    /// coding is changed in place and returned as Data. If the var data fails validation, the
    /// method returns before any native call or allocation, with IsSuccess false and StatusCode
    /// left at its default.
    /// </summary>
    public UnicResult<CodingData> SyncCode(CodingData coding, bool fetchExtraInfo = false)
    {
        var varDataValidationResult = coding.VarData.ParseVarData(out var varDataParsedStr);

        if (!varDataValidationResult.IsSuccess)
        {
            return new UnicResult<CodingData>() { IsSuccess = false, StatusMessage = varDataValidationResult.Message };
        }

        var cardIdPtr      = Marshal.StringToHGlobalUni(coding.CardId);
        var varDataPtr     = Marshal.StringToHGlobalUni(varDataParsedStr);
        var outCardIdPtr   = IntPtr.Zero;
        var cardIdRfPtr    = IntPtr.Zero;
        var errMsgPtr      = IntPtr.Zero;
        var userInputsPtr  = IntPtr.Zero;
        var chipVersionPtr = IntPtr.Zero;
        var targetTypePtr  = IntPtr.Zero;
        var settingsPtr    = IntPtr.Zero;

        try
        {
            var chipType    = 0;
            var chipVersion = 0;

            // The two native variants fill different out pointers: only SyncCode sets cardIdRfPtr,
            // and only SyncCodeExtraInfo sets the target type, user inputs and chip values.
            // Pointers that stay at zero convert to empty strings and 0.
            var statusCode = fetchExtraInfo
                                 ? UniC10Wrapper.SyncCodeExtraInfo(cardIdPtr, varDataPtr, ref outCardIdPtr, ref targetTypePtr, ref userInputsPtr, ref chipType,
                                                                   ref chipVersion, ref chipVersionPtr, ref settingsPtr, ref errMsgPtr)
                                 : UniC10Wrapper.SyncCode(cardIdPtr, varDataPtr, ref outCardIdPtr, ref cardIdRfPtr, ref errMsgPtr);

            var separatedInput = Marshal.PtrToStringUni(userInputsPtr) ?? "";

            coding.CardUid               = Marshal.PtrToStringUni(outCardIdPtr) ?? "";
            coding.TransTypeAfterCode    = Marshal.PtrToStringUni(targetTypePtr) ?? "";
            coding.CardIdAfterCode       = Marshal.PtrToStringUni(cardIdRfPtr)  ?? "";
            coding.UserInputs            = separatedInput.ParseUserInput();
            coding.ChipType              = chipType;
            coding.ChipVersion           = chipVersion;

            // On failure the library's own error text is preferred; success always gets a fixed
            // text, so the table below is only reached for a failing code with no native message.
            var statusMessage =
                statusCode != 0
                    ? Marshal.PtrToStringUni(errMsgPtr) ?? ""
                    : "Coding Success";

            if (string.IsNullOrEmpty(statusMessage))
            {
                statusMessage = statusCode switch
                {
                    1 => "Invalid card ID. Either no decimal value or doesn't fit into the commission's smallest card ID field.",
                    2 => "Invalid var data string.",
                    3 => "Invalid coding state. Has to be \"Online\"",
                    4 => "License invalid. This can occur for example if a dongle license is in use and the dongle has been removed.",
                    5 => "Combi coding file loaded in PrepareCoding function. Combi codings are not supported by the synchronous code function.",
                    6 => "Either none or more than one card of the transponder type specified in the coding file found in the RFID field of the reader.",
                    7 => "Coding error. The error message that led to the failure of the coding is stored in the errorMessage result parameter.",
                    8 => "Unable to build the laserParameters string because of invalid settings in the coding file or unknown UID Converter ID",
                    _ => $"Unknown error code: {statusCode}",
                };
            }

            return new UnicResult<CodingData> { Command = nameof(SyncCode), StatusCode = statusCode, StatusMessage = statusMessage, Data = coding };
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(outCardIdPtr);
            UniC10Wrapper.FreeWideChar(targetTypePtr);
            UniC10Wrapper.FreeWideChar(userInputsPtr);
            // settingsPtr and chipVersionPtr are freed without being read, because the extra-info
            // call may still have allocated them.
            UniC10Wrapper.FreeWideChar(settingsPtr);
            UniC10Wrapper.FreeWideChar(errMsgPtr);
            UniC10Wrapper.FreeWideChar(cardIdRfPtr);
            UniC10Wrapper.FreeWideChar(chipVersionPtr);
            Marshal.FreeHGlobal(cardIdPtr);
            Marshal.FreeHGlobal(varDataPtr);
        }
    }

    /// <summary>
    /// Returns true only when the native abort returns 0; no other status detail is kept.
    /// </summary>
    public bool AbortCoding() => UniC10Wrapper.AbortCoding() == 0;

    public UnicResult GetCodingState()
    {
        var statusCode = UniC10Wrapper.GetCodingState();

        var statusMessage = statusCode switch
        {
            0 => "Offline – coding has not yet been initialized with a valid commission and reader.",
            1 => "Online – coding is initialized and can be started.",
            2 => "Scan for card – coding has been started by the Code function and the reader is currently searching for a card that can be coded.",
            3 => "Create card – card is currently being coded.",
            4 => "Wait for remove – card was coded but is still in the reader’s field.",
            _ => $"Unknown error code: {statusCode}",
        };

        // Online (1) and Wait for remove (4) count as success, and the in-progress scanning and
        // creating states do not. Offline counts as a failure.
        return new UnicResult { Command = nameof(GetCodingState),
            StatusCode    = statusCode,
            IsSuccess     = statusCode is 1 or 4,
            StatusMessage = statusMessage };
    }

    #endregion

    #region Transponder read functions

    public UnicResult LoadReadDefinition(string fileName)
    {
        // Backslashes replace forward slashes, and only the last SEPARATOR piece is used, so when
        // several names are joined only the final one is loaded.
        var truncatedFileName = fileName.Replace("/", @"\").Split(Common.SEPARATOR).Last();

        // The existence check runs before the native call and returns the same code 1 the library
        // uses for a missing file, so callers see one meaning for it.
        if (!File.Exists(truncatedFileName))
        {
            return new UnicResult
            {
                Command       = nameof(LoadReadDefinition),
                StatusCode    = 1,
                StatusMessage = "File not found."
            };
        }

        var fileNamePtr = Marshal.StringToHGlobalUni(truncatedFileName);
        var statusCode  = UniC10Wrapper.LoadReadDefinition(fileNamePtr);

        // Freed straight after the call because nothing further reads the name; there is no
        // try/finally around this call.
        Marshal.FreeHGlobal(fileNamePtr);

        var statusMessage = statusCode switch
        {
            0 => "Ok",
            1 => "File not found.",
            2 => "File is no valid read definition file.",
            _ => $"Unknown error code: {statusCode}",
        };

        return new UnicResult { Command = nameof(LoadReadDefinition), StatusCode = statusCode, StatusMessage = statusMessage };
    }

    public UnicResult<string> ReadCard()
    {
        var dataPtr = IntPtr.Zero;

        try
        {
            var statusCode = UniC10Wrapper.ReadCard(ref dataPtr);

            var statusMessage = statusCode switch
            {
                0 => "Ok",
                1 => "Wrong coding state. Must be Online or Offline.",
                2 => "No read definition file loaded.",
                3 => "No reader connected.",
                4 => "The connected reader cannot read the transponder specified in the loaded read definition file.",
                5 => "Zero or more than one transponder in the field that matches the transponder specified in the loaded read definition file.",
                6 => "The data defined in the read definition file could not be read from the transponder.",
                _ => $"Unknown error code: {statusCode}",
            };

            // The data pointer is read while building the result, before the finally block frees
            // it; on failure Data is usually an empty string.
            return new UnicResult<string> { Command = nameof(ReadCard), StatusCode = statusCode, StatusMessage = statusMessage, Data = Marshal.PtrToStringUni(dataPtr) ?? "" };
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(dataPtr);
        }
    }

    #endregion

    #region Getter (possible) Options

    public string GetReaderSn()
    {
        var ptr = IntPtr.Zero;

        try
        {
            // Assigned inside the try so that the finally block frees whatever the library
            // returned, even if string conversion throws.
            ptr = UniC10Wrapper.GetReaderSNR();

            return Marshal.PtrToStringUni(ptr) ?? "";
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(ptr);
        }
    }

    #endregion

    /// <summary>
    /// Returns the library's separated list of transponder types for the loaded commissions;
    /// UpdateLoadedCommissionsCount splits it to update the public counts.
    /// </summary>
    public string GetLoadedCommissionTransType()
    {
        var ptr = IntPtr.Zero;

        try
        {
            UniC10Wrapper.GetLoadedCommissionTransType(ref ptr);

            return Marshal.PtrToStringUni(ptr) ?? "";
        }
        finally
        {
            UniC10Wrapper.FreeWideChar(ptr);
        }
    }

}
