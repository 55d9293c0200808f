namespace Quanedex.UniC10.Shared.Results;

/// <summary>
/// Request envelope. The JSON contains CommandId as the numeric value of UnicCommandIds, plus Data
/// when the sender adds it.
/// </summary>
public class UnicRequest
{
    /// <summary>
    /// OperationCode
    /// </summary>
    public int CommandId { get; set; }

    /// <summary>
    /// optional
    /// </summary>
	public object? Data { get; set; }
}

public enum CommandCategoriesIds
{
    /// <summary>
    /// The following members count up implicitly from 1000, so the last one,
    /// CommissionOperationCategory, is 1006. Inserting a member shifts all later values.
    /// </summary>
    Null = 1000,
    ConfigurationToolCommandCategory,
    HandheldOperationCategory,
    VerificationOperationComplexCategory, 
    CodingOperationCategory,
    NetworkCategory,
    CommissionOperationCategory,
}

/// <summary>
/// lange Liste an Ids.
/// 
/// 1xx: ConfigurationToolCommand
/// 2xx: HandheldOperation
/// 3xx: VerificationOperationComplex
/// 4xx: Coding
/// 5xx: Network
/// 6xx: Commission
/// </summary>
public enum UnicCommandIds
{
	/// <summary>
	/// Sits just below the 1100 block, although its prefix belongs to the coding group.
	/// </summary>
	CCC_UsedUid_UncodedTransponder = 1099,

    //Configuration Tool Command Category  
    CTC_LiveModeStart       = 1100, //Startet LivemodeInit und Read
	CTC_LiveModeStop        = 1101, //Stoppt den Livemode                  
	CTC_LiveModeRead        = 1102, //Liest die verbundenen Transponder aus dem Slot                 
	/// <summary>
	/// Explicitly 1003, outside the 11xx range used by the other CTC entries.
	/// </summary>
	CTC_ProgFnk             = 1003, //Not in Use                    
	CTC_DeviceHello         = 1104,  //Return data in base class as Result string
	CTC_LiveModeCount       = 1105,  //Count the tags in range of the device
    CTC_ReadVarTagData      = 1106, //Readout the device specific raw data of the varistor tag

    /// <summary>
    /// 2xx: Handhelds
    /// </summary>
    //Handheld Operation Category (Operacja handstychą)
    HOP_LiveModeCount       = 1200,
    HOP_LiveModeRead        = 1201,
    HOP_TableModeWait       = 1202,
    HOP_TableModeAbort      = 1203,
    HOP_TableModeRead       = 1204,
    HOP_TableWriteTagUid    = 1205,
    HOP_ReadResultServer    = 1206,
// deprecated
    HOP_LockMasterDefaultMCLoop  =1207,
    HOP_ClearMasterDefaultMCLoop = 1208,
    HOP_ReadMCTagLoop       = 1209,
    /// <summary>
    /// The VOC_ entries after this one have no explicit values. They continue from 1210, so
    /// VOC_Timestamp through VOC_GetTransponderInfo are 1211 to 1215. Adding an entry here
    /// renumbers them.
    /// </summary>
    HOP_ReadVarTagData      = 1210,

    /// <summary>
    /// 3xx: Verification
    /// </summary>
    //Verification/Validation Operation Category (Operacja Walidacja/Kontrola)
    VOC_Timestamp,
    VOC_GetData,
    VOC_ConvertUIDs,
    VOC_GetTransponderInfoDepr,
    VOC_GetTransponderInfo,
                                            
    /// <summary>
    /// 4xx: CO(C)oding
    /// Reminder: Some of these Id's are used in the "App"! I. E HOP_TableWriteTagUid;
    /// </summary>
    //Coding Operation Category (Operacja Kodowania)
    CCC_Countdown            = 1400,
    CCC_GetReaderHead        = 1401,
    CCC_WriteReaderHead      = 1402,
    CCC_ReadReaderHeadInDec  = 1403,
    CCC_WriteReaderHeadInDec = 1404,
    CCC_ReadTME              = 1405,
    CCC_WriteTME             = 1406,
    CCC_GetScannedTag        = 1407,
    CCC_MCMacLoop            = 1408,
    CCC_SEAdress_Codieren    = 1409, //deprecated
    CCC_Centrala_Codieren    = 1410, //not used
	CCC_UsedUid              = 1412,
	CCC_UsedUids             = 1414,
	CCC_CheckTagName         = 1415,
    CCC_MCMacLoopTweak       = 1416,
    CCC_CheckTagNameTags     = 1417,
    CCC_MCFireLoop           = 1418,

    /// <summary>
    /// 5xx: Network Command Category 
    /// </summary>
    NET_VerifyIpAddress      = 1500,
	NET_VerifyDhcp           = 1501,
    NET_GetAllDevicesInfo    = 1502,
    NET_BlinkRequest         = 1503,
    NET_ServerHello          = 1504,
    NET_DeviceHello          = 1505,
    NET_NetworkChange        = 1506,
    NET_Reset                = 1507,
    NET_SetTimeout           = 1508,
    NET_EnableDHCP           = 1509,
    NET_UpdateTransport      = 1510,
    NET_GetTransport         = 1511,

    /// <summary>
    /// 6xx: Commission Command Category
    /// Machine Control, Firealarm, Revoke, etc.
    /// </summary>
    COM_Tagtype              = 1600,
    COM_Commission           = 1601,
}

/// <summary>
/// Setting StatusCode sets IsSuccess (0 is success); an IsSuccess set after it overrides that.
/// </summary>
public class UnicResult
{
    private readonly int _statusCode;
    public int StatusCode
    {
        get => _statusCode;
        init
        {
            _statusCode = value;
            IsSuccess = value == 0;
        }
    }
    public bool IsSuccess { get; init; }
    public string StatusMessage { get; init; } = string.Empty;
    public string Command { get; init; } = string.Empty;

    public static implicit operator bool( UnicResult result ) => result.IsSuccess;
    public override string ToString() => StatusMessage;
}

public class UnicResult<T> : UnicResult
{
    /// <summary>
    /// Null when the result carries no payload; each concrete T must be registered in
    /// UnicJsonContext to be read.
    /// </summary>
    public T? Data { get; init; }
}
