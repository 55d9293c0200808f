using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;
using System.Collections.Generic;
using System.IO.Ports;


namespace Quanedex.UniC10.Shared;


/// <summary>
/// Provides interface to access the UniC10's commission-XML functionality.
/// </summary>
public interface IEncoder
{
    /// <summary>
    /// Gets the current number of loaded (using <see cref="PrepareCoding(string[])"/>) commissions.
    /// </summary>
    int LoadedCommissionFiles { get; }

    /// <summary>
    /// Gets the number of estimated coding steps of the commission/task files loaded by <see cref="PrepareCoding(string[])"/>.
    /// Value is zero when no commission/task file is loaded or nothing could be loaded. This only works simply and is overridden
    /// after coding has started.
    /// </summary>
    int EstimatedCodingSteps { get; }

    /// <summary>
    /// Determines if the configured controller is connected or not.
    /// </summary>
    ReaderConnection ReaderConnected { get; }

    /// <summary>
    /// Gets the currently loaded transponder types after preparing (see <see cref="PrepareCoding(string[])"/>).
    /// Note that after starting coding (<see cref="SyncCode(CodingData, bool)"/>) the loaded types are overwritten
    /// by an actual type and an actual transponder.
    /// </summary>
    IEnumerable<string> LoadedTransponderTypes { get; }

    /// <summary>
    /// Gets the COM port index of the connected controller or zero if controller is not connected.
    /// </summary>
    byte ReaderComPort { get; }

    #region string[] GetComPorts()

    /// <summary>
    /// Gets all ports of this machine that the UniC10 Command Library can use to connect to a controller.
    /// </summary>
    /// <returns>Array containing all actual COM ports plus all simulated COM ports (see <see cref="ConnectReader(string, byte, uint, StopBits, byte, Parity)"/>).</returns>
    string[] GetComPorts();

    #endregion




    #region UnicResult<string[]> GetPcscDevices()

    /// <summary>
    /// Gets all available PC/SC devices of this machine. Please be aware that this
    /// could show devices that are not available as readers but as interfaces to other things e.g.
    /// payment terminals from Ingenico. Or transponders like cards (Mifare, etc.) or simple you see
    /// just your keyboard. You only get all the syscomponents devices which are currently pluged in.
    /// </summary>
    /// <returns>An empty string array if the current operating system does not support PC/SC or no PC/SC services are installed.
    /// Else a array with all available device names is returned.</returns>
    UnicResult<string[]> GetPcscDevices();

    #endregion




    /// <summary>
    /// Converts a UID using the given converter type; Name matches a TransponderType string and Id
    /// the type number from the commission file.
    /// </summary>
    string ConvertUid(UidConverter converter, string uid);




    #region Connection

    #region string GetDllVersion()

    /// <summary>
    /// Gets the version of the UniC10 library consisting of the software version of built-in scripts as
    /// three digits separated by a dot.
    /// </summary>
    /// <returns>The version of the UniC10.dll shared library.</returns>
    string GetDllVersion();

    #endregion




    #region UnicResult ConnectReader(string readerName, byte comPort, uint baudRate = 0, StopBits stopBits = StopBits.None, byte dataBits = 0xFF, Parity parity = Parity.None)

    /// <summary>
    /// Connects to an UHF RFID reader given by <paramref name="readerName"/>. If a serial port is used then
    /// the port <paramref name="comPort"/> with the specific settings <paramref name="baudRate"/>, etc. is
    /// used. If a USB-provider is used then the COM port entry is ignored. 
    /// </summary>
    /// <param name="readerName">The reader to use. This name is one of the supported ones by this library or
    /// one of user defined names (Autoconnect, PC/SC).</param>
    /// <param name="comPort">The number 1-based index of the devices port.</param>
    /// <param name="baudRate">The baud rate used to communicate</param>
    /// <param name="stopBits">The desired stop bit level.</param>
    /// <param name="dataBits">The desired amount of data bits.</param>
    /// <param name="parity">The desired paritiy level.</param>
    /// <returns>
    /// If there was no error then null is returned. Otherwise <see cref="ErrorMessage"/> message with
    /// value is returned with all information about the error.
    /// </returns>
    UnicResult ConnectReader(string readerName, byte comPort,
        uint baudRate = 0,
        StopBits stopBits = default,
        byte dataBits = 0xFF,
        Parity parity = Parity.None);

    #endregion




    #region bool IsPcscReader(string readerName)

    /// <summary>
    /// Determines if the given reader name declares the builtin PC/SC reader.
    /// </summary>
    /// <param name="readerName">The reader to use. This name is one of the supported ones by this library or
    /// one of user defined names (Autoconnect, PC/SC).</param>
    bool IsPcscReader(string readerName);

    #endregion




    #region void DisconnectReader()

    /// <summary>
    /// Closes all connections to all connected hardware. There is no error message occuring.
    /// </summary>
    void DisconnectReader();

    #endregion




    #region ReaderConnection CheckReaderConnection()

    /// <summary>
    /// Determines if the configured controller is connected or not.
    /// </summary>
    ReaderConnection CheckReaderConnection();

    #endregion




    #region UnicResult<byte> GetConnectedComPort()

    /// <summary>
    /// Gets the COM port index of the connected reader.
    /// </summary>
    /// <returns>Zero if reader is not connected. If no error occured then number greater zero.</returns>
    UnicResult<byte> GetConnectedComPort();

    #endregion




    #region IEnumerable<string> GetRegisteredReaderNames(bool includeAutoconnect = true)

    /// <summary>
    /// Gets all reader names which can be registered using the 'HERMES Reader Configurator' program.
    /// </summary>
    /// <param name="includeAutoconnect">Determines if the 'Autoconnect' entry should be in the result.</param>
    IEnumerable<string> GetRegisteredReaderNames(bool includeAutoconnect = true);

    #endregion




    #region string GetReaderSn()

    /// <summary>
    /// Gets the serial number of the connected HERMES RFID-Reader.
    /// </summary>
    /// <returns>The serial number of the reader or an empty string if the reader is not registred.</returns>
    string GetReaderSn();

    #endregion

    #endregion




    #region Registration

    #region UnicResult PerformRegistration(nint windowHandle)

    /// <summary>
    /// Performs HERMES UHF Registration process. This method displays a dialog box
    /// starting the 'HERMES Reader Configurator' tool. When configuration stopped the main 
    /// window is reactivated.
    /// </summary>
    /// <param name="windowHandle">The handle of the applications main window.</param>
    /// <returns>Null if the 'HERMES Reader Configurator' tool could not be executed.</returns>
    /// <example>
    /// <code>
    /// var result = Ex.PerformRegistration(new WindowInteropHelper(this).Handle);
    /// </code>
    /// </example>
    UnicResult PerformRegistration(nint windowHandle);

    #endregion




    /// <summary>
    /// Removes the stored reader registration, so CheckRegistration is expected to report false
    /// afterwards.
    /// </summary>
    void ClearRegistration();




    #region bool CheckRegistration()

    /// <summary>
    /// Determines if a UHF reader is registered.
    /// </summary>
    bool CheckRegistration();

    #endregion




    /// <summary>
    /// Sets the language code used by the library for its messages.
    /// </summary>
    void SetLanguage(string lang);




    #region string GetCustomerCode()

    /// <summary>
    /// Gets the customer code used in registration.
    /// </summary>
    /// <returns>The 4-digit customer code or null if driver wasn't registered.</returns>
    string GetCustomerCode();

    #endregion

    #endregion




    #region Coding

    #region UnicResult<TransponderInfo[]> SearchCards(string searchType, bool extraInfo)

    /// <summary>
    /// Searches for a particular UHF RFID card.
    /// </summary>
    /// <param name="searchType">Describes what types the controller should search for. Valid options are:
    /// "Any", "LegicPrime", "LegicAdvant", "MifareClassic1k", "MifareClassic4k", "MifareUltralight",
    /// "Desfire", "Hitag1", "Hitag2", "HitagS", "EM4102", "IRCoding", "Q5_T55x7", "Titan", "ICodeSLI", "TagIT",
    /// "SLE4442"</param>
    /// <param name="extraInfo">Determines if the extra information should be returned.</param>
    UnicResult<TransponderInfo[]> SearchCards(string searchType, bool extraInfo);

    #endregion




    #region UnicResult<Commission> PrepareCoding(string[] commissions)

    /// <summary>
    /// Prepares the coding process defined in <paramref name="commissions"/> by parsing the XML file(s).
    /// </summary>
    /// <param name="commissions">The commission(s)/task(s) to parse. Each element in the array represents one XML-file.
    /// If multiple commissions are provided all methods of this UniC10 command library perform a multi-coding process
    /// instead of a single-coding process. This means all actions are done on all provided commissions eg. number of
    /// estimated coding steps, fetched card ID, etc. </param>
    /// <returns>When <paramref name="commissions"/> was null (not initialized) then
    /// the given <see cref="Commission"/> structure contains information about all
    /// loaded transponders. If the list is empty then the machine has no internet connection. If everything went
    /// fine then the commission structure is filled with information about estimated coding steps, data and other stuff.
    /// </returns>
    UnicResult<Commission> PrepareCoding(string[] commissions);

    #endregion




    #region UnicResult<Commission> AnalyzeCodingMask(string[] commissions)

    /// <summary>
    /// Gets information containing coding requirements of each item in the <paramref name="commissions"/>.
    /// This is used to obtain more detailed information than given by <see cref="PrepareCoding(string[])"/> because
    /// <see cref="PrepareCoding(string[])"/> is intended for the coding start. Thus it defaults to write mode and not
    /// read mode. This function returns all possible elements assuming that all coding steps are read a value (save
    /// value in <see cref="Commission.VarData"/>). Please be aware that its possible
    /// that some events which define the coding process are only executed when some conditions are met. e.g. When data
    /// values set are using constraints (values of elements which also depends on other elements). Thus the task file
    /// is written to reflect always all elements read from e.g. a third party software (e.g. user interface) by the
    /// device coding application from the hangheld device itself or an external database. In the second coding step
    /// elements are inspected thus the list of <see cref="Commission.VarData"/> returned by this function could look
    /// different.
    /// </summary>
    /// <param name="commissions">The commission(s) to get details about.
    /// </param>
    /// <returns>Informational structure containing all variable elements of the <paramref name="commissions"/>.
    /// Empty list if no internet connection is available.</returns>
    UnicResult<Commission> AnalyzeCodingMask(string[] commissions);

    #endregion




    #region UnicResult ReadLegicMaster()

    /// <summary>
    /// Starts reading a LEGIC chip(s) memory. Currently only the first chip is read.
    /// Use <see cref="ReadLegicMasterMemory"/> to fetch contents and <see cref="CheckLegicMasters"/> to check for
    /// masters.
    /// </summary>
    UnicResult ReadLegicMaster();

    #endregion




    #region UnicResult<string[]> ReadLegicMasterMemory()

    /// <summary>
    /// Gets the full memory of the last read chip using <see cref="ReadLegicMaster"/>.
    /// </summary>
    /// <returns>Empty list if chip was not read before. Otherwise the memory read.</returns>
    UnicResult<string[]> ReadLegicMasterMemory();

    #endregion




    #region UnicResult<MasterInfo[]> CheckLegicMasters()

    /// <summary>
    /// Determines the filling status for each memory segment of the last read LEGIC chip (see <see cref="ReadLegicMaster"/>).
    /// </summary>
    UnicResult<MasterInfo[]> CheckLegicMasters();

    #endregion




    #region UnicResult<string> ReadLegicAdvantStamp(int segment)

    /// <summary>
    /// Only used for LEGIC advant tags. Starts reading the stamp specified by <paramref name="segment"/> without
    /// starting the coding process. For more details zu master tags see <see cref="ReadLegicMaster"/>.
    /// </summary>
    UnicResult<string> ReadLegicAdvantStamp(int segment);

    #endregion




    #region UnicResult<CodingData> SyncCode(CodingData coding, bool fetchExtraInfo = false)

    /// <summary>
    /// Executes one step of the coding process. At the end of the process <see cref="CodingData"/> contains the card/transponder ID
    /// and the card/transponder type in the members <see cref="CodingData.CardIdAfterCode"/> and <see cref="CodingData.TransTypeAfterCode"/>.
    /// </summary>
    /// <param name="coding">The object containing all information for the current coding step. This member can be <code>null</code>
    /// if no value should be given to the coding process. If you want to use user values it should not be null.</param>
    /// <param name="fetchExtraInfo">Determines if the transponder's ID and data should be fetched using extra commands. If set to
    /// <c>true</c> then the data is fetched but it can take more time. The result is found in the <see cref="CodingData"/>
    /// parameter of the coding process (see <see cref="IEncoder.SyncCode(CodingData, bool)"/>). The CardID
    /// is given by <see cref="CodingData.CardIdAfterCode"/>. It is <c>null</c> if no ID could be read. The type of the
    /// found RF transponder is given by <see cref="CodingData.TransTypeAfterCode"/>.
    /// </param>
    UnicResult<CodingData> SyncCode(CodingData coding, bool fetchExtraInfo = false);

    #endregion




    #region bool AbortCoding()

    /// <summary>
    /// Stops the coding process.
    /// </summary>
    /// <returns>Returns true if a coding process was executing.</returns>
    bool AbortCoding();

    #endregion




    #region UnicResult GetCodingState()

    /// <summary>
    /// Gets the current coding state.
    /// </summary>
    UnicResult GetCodingState();

    #endregion

    #endregion




    #region Extensions

    #region UnicResult LoadReadDefinition(string fileName)

    /// <summary>
    /// Loads a standalone read definition (read task file) which should be used when
    /// <see cref="ReadCard()"/> is called. This is not the common read definition but
    /// a 'first index defined by XML file'-task file. There is no 'Scripts.xml'.
    /// </summary>
    UnicResult LoadReadDefinition(string fileName);

    #endregion




    #region UnicResult<string> ReadCard()

    /// <summary>
    /// Starts reading the loaded standalone script. See <see cref="LoadReadDefinition(string)"/>.
    /// </summary>
    /// <returns>A result which is determined by the device script. 
    /// </returns>
    UnicResult<string> ReadCard();

    #endregion

    #endregion




    #region string GetLoadedCommissionTransType()

    /// <summary>
    /// Gets the type of transponder which was loaded with the last <see cref="IEncoder.PrepareCoding(string[])"/> call.
    /// This is not updated when <see cref="IEncoder.SyncCode(CodingData, bool)"/> is called. This function does not
    /// access the current PNDS commissions. It works locally.
    /// </summary>
    /// <returns> The member is determined by the derived classes of this class that is registered with the COM server.</returns>
    string GetLoadedCommissionTransType();

    #endregion
}
