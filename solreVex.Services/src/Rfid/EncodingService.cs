/*
 * Drives an RFID encoder through a device library: connecting, reading master tokens, preparing
 * commission files and encoding cards. Each instance keeps one encoder connection and one
 * CodingData object that EncodeCommission refills for each card, taking a pending CardIdAfterCode
 * from it when one is set; Dispose disconnects. Static helpers load encode definitions from the
 * system database and cache them as XML files under a relative "cache" folder, and preparing or
 * analysing reads those files by path, so a definition has to be loaded before its file is used.
 */
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using Quanedex.UniC10.Direct;
using Quanedex.UniC10.Shared.DataStructures;
using System.Data;
using System.IO.Ports;

namespace solreVex.Services.Rfid;

public partial class EncodingService : IDisposable
{
    readonly EncoderConfiguration _configuration;
    private readonly Encoder _encoder = new();
    /// <summary>
    /// Shared by all EncodeCommission calls on this instance: CardId is reset on each call, while
    /// CardIdAfterCode carries over until it is consumed.
    /// </summary>
    private readonly CodingData _lastCodingData = new();
    private static readonly Serilog.ILogger Logger = Serilog.Log.ForContext<EncodingService>();

    public EncodingService(EncoderConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// Returns the reader names registered with the encoder library, or an empty array after
    /// logging any exception.
    /// </summary>
    public static string[] GetSupportedEncoders()
    {
        try
        {
            var encoder = new Encoder();
            return encoder.GetRegisteredReaderNames().ToArray();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Could not get available encoders");
        }

        return [];
    }

    /// <summary>
    /// Any exception while querying the reader is logged and reported as false.
    /// </summary>
    public static bool IsEncoderPcsc(string encoderName)
    {
        try
        {
            var encoder = new Encoder();
            return encoder.IsPcscReader(encoderName);
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Could not get available encoders");
        }

        return false;
    }

    public EncodingResult ConnectEncoder()
    {
        byte port = 0;
        // Example: "COM3" becomes "3" and port 3; an empty value or a plain "COM" keeps port 0.
        // Text that is not a number from 0 to 255, such as "USB" or "COM300", is rejected.
        string portNumber = _configuration.EncoderPort.Replace("COM", "");
        if (!string.IsNullOrEmpty(portNumber) && !byte.TryParse(portNumber, out port))
        {
            return new(success: false, "Could not parse COM port value.");
        }

        var response = _encoder.ConnectReader(
            _configuration.EncoderName, 
            port
        );

        return GetEncodingResult(response);
    }

    private void DisconnectEncoder()
    {
        _encoder.DisconnectReader();
    }

    private bool IsEncoderConnected()
    {
        return _encoder.CheckReaderConnection() == ReaderConnection.ReaderConnected;
    }

    public string[] GetMasterTokens()
    {
        var result = _encoder.ReadLegicMasterMemory();
        return result.Data;
    }

    public EncodingResult GetMissingMasterTokens()
    {
        var result = _encoder.CheckLegicMasters();
        return new(result.IsSuccess, result.StatusMessage)
        {
            MissingMasterTokens = result.Data
        };
    }

    public EncodingResult AddMasterToken()
    {
        var result = _encoder.ReadLegicMaster();
        return GetEncodingResult(result);
    }

    /// <summary>
    /// These overloads only prepare coding on the encoder; unlike EncodeCommission, they do not
    /// connect first.
    /// </summary>
    public EncodingResult PrepareEncoding(ICollection<int> encodeDefinitionIds)
    {
        return PrepareEncoding(BuildCommissionFilePaths(encodeDefinitionIds));
    }

    public EncodingResult PrepareEncoding(int encodeDefinitionId)
    {
        return PrepareEncoding(BuildCommissionFilePath(encodeDefinitionId));
    }

    public EncodingResult PrepareEncoding(string filePath)
    {
        var result = _encoder.PrepareCoding([filePath]);
        return GetEncodingResult(result);
    }

    /// <summary>
    /// Encodes one card: connects if needed, prepares the cached commission file for the
    /// definition, sets the card id when the commission has one, maps each variable to the
    /// commission's VarData and passes the whole set to SyncCode. userData is read from its first
    /// row only, and the returned Uid is empty when no card UID comes back.
    /// </summary>
    public EncodingResult EncodeCommission(
        EncodeDefinition encodeDefinition,
        ICollection<EncodeVariable> variables,
        DataTable userData
    )
    {
        if (!IsEncoderConnected())
        {
            var response = ConnectEncoder();
            if (!response.Success)
            {
                return response;
            }
        }

        string configurationFile = BuildCommissionFilePath(encodeDefinition.Id);
        var prepareResult = _encoder.PrepareCoding([configurationFile]);
        var commission = prepareResult.Data!;
        // A failed preparation is returned with its status and message.
        if (!prepareResult)
        {
            return GetEncodingResult(prepareResult);
        }

        // Cleared on each call, so a commission without a card id, or a CardId variable with no
        // value, encodes with an empty CardId.
        _lastCodingData.CardId = "";
        if (commission.HasCardId)
        {
            // A pending CardIdAfterCode is used once in place of the card id derived from the
            // variables, then cleared.
            if (!string.IsNullOrEmpty(_lastCodingData.CardIdAfterCode))
            {
                _lastCodingData.CardId = _lastCodingData.CardIdAfterCode;
                _lastCodingData.CardIdAfterCode = "";
            }
            else
            {
                var cardIdResult = SetCardIdValue(commission, variables, userData);
                if (!cardIdResult.Success)
                {
                    return cardIdResult;
                }
            }
        }

        List<VarData> datafields = [];
        foreach (EncodeVariable variable in variables)
        {
            // The card id is set through SetCardIdValue, not sent as VarData.
            if (variable.FieldName == "CardId")
            {
                continue;
            }

            var commissionVariable = commission
                .VarData
                .FirstOrDefault(p => p.Name == variable.FieldName);

            // FirstOrDefault yields null when nothing matches, so a missing entry or an empty Name
            // means "not in the commission".
            if (string.IsNullOrEmpty(commissionVariable?.Name))
            {
                Logger.Warning("The EncodeVariable '{name}' is not present in the loaded commission and will be ignored.", variable.FieldName);
                continue;
            }

            // An empty FieldValue gives an empty value; fixed data uses FieldValue as literal
            // text; otherwise FieldValue names a column of userData whose first-row value is
            // turned into text.
            string value = "";
            if (!string.IsNullOrEmpty(variable.FieldValue))
            {
                value = !variable.IsFixedData
                    ? userData.Rows[0][variable.FieldValue].ToString() ?? ""
                    : variable.FieldValue;
            }

            Logger.Debug("Adding VarData '{name}' with type '{type}' and value '{value}' to encode definition.", commissionVariable.Name, commissionVariable.Type, value);
            // MaxValue, Name and Type come from the commission entry; only Value comes from the
            // variable.
            datafields.Add(new()
            {
                MaxValue = commissionVariable.MaxValue,
                Name = commissionVariable.Name,
                Type = commissionVariable.Type,
                Value = value
            });
        }

        _lastCodingData.VarData = datafields;
        var codingResult = _encoder.SyncCode(_lastCodingData);
        return new(codingResult.IsSuccess, codingResult.StatusMessage) { Uid = codingResult.Data?.CardUid ?? "" };
    }

    /// <summary>
    /// Derives a numeric card id from the CardId variable, taken as literal text or from row 0 of
    /// userData, and checks it against the commission's MaxCardId. The result is stored in
    /// _lastCodingData.CardId as a decimal string; for example, decimal input "0042" is stored as
    /// "42".
    /// </summary>
    private EncodingResult SetCardIdValue(Commission commission, ICollection<EncodeVariable> variables, DataTable userData)
    {
        var cardField = variables.FirstOrDefault(p => p.FieldName == "CardId");
        if (cardField is null)
        {
            Logger.Error("No CardId was found for encoding.");
            return new(false, "Variable 'CardId' is missing.");
        }

        // A CardId variable with a null FieldValue counts as success, and no card id is set.
        if (cardField.FieldValue is null)
        {
            // legacy-like behaviour: no card-id field for encoding on this encoder definition
            return new(true, "");
        }

        // analyse static information about the commission file
        if (!long.TryParse(commission.MaxCardId, out long maxCardIdValue))
        {
            // cannot parse the value, because there is no max card id stored
            Logger.Error("The MaxCardId field in the commission file is not a valid decimal value.");
            return new(false, "The MaxCardId field in the commission file is not a valid decimal value.");
        }

        if (cardField.IsFixedData)
        {
            _lastCodingData.CardId = cardField.FieldValue;
        }
        else
        {
            object value = userData.Rows[0][cardField.FieldValue];
            _lastCodingData.CardId = value.ToString() ?? "";
        }

        // An InputDataType other than Decimal or Hexadecimal leaves userValue at 0, so the stored
        // CardId becomes "0".
        long userValue = 0;
        var dataType = cardField.InputDataType;
        var reverseInput = cardField.ReverseInput;
        if (dataType == InputDataType.Decimal)
        {
            // Reversal flips the characters, so "1234" is parsed as 4321.
            if (!long.TryParse(reverseInput ? new string(_lastCodingData.CardId.Reverse().ToArray()) : _lastCodingData.CardId, out userValue))
            {
                Logger.Error("The supplied CardId is not a valid decimal value.");
                return new(false, "The supplied CardId is not a valid decimal value.");
            }
        }

        if (dataType == InputDataType.Hexadecimal)
        {
            string input = _lastCodingData.CardId;
            if (reverseInput)
            {
                // Reversal swaps byte pairs: "A1B2C3" becomes "C3B2A1" and is parsed as 12825249.
                // With an odd length the last character is dropped, because only length / 2 pairs
                // are taken.
                string reversedInput = string.Join("", Enumerable
                        .Range(0, input.Length / 2)
                        .Select(i => input.Substring(i * 2, 2))
                        .Reverse());

                input = reversedInput;
            }

            if (!long.TryParse(input, System.Globalization.NumberStyles.HexNumber, null, out userValue))
            {
                Logger.Error("The supplied CardId is not a valid decimal value.");
                return new(false, "The supplied CardId is not a valid decimal value.");
            }
        }

        // Stored before the range check, so a failed check leaves the converted value in place
        // until the next EncodeCommission clears it. With MaxCardId "65535", 65535 passes and
        // 65536 fails.
        _lastCodingData.CardId = userValue.ToString();

        // if our calculated value is to large, abort with an error
        if (userValue > maxCardIdValue)
        {
            Logger.Error("The supplied CardId is greater than the maximal supported value.");
            return new(false, "The supplied CardId is greater than the maximal supported value.");
        }

        Logger.Debug("Added CardId with value '{value}' to encode definition.", _lastCodingData.CardId);
        return new(true, "");
    }

    /// <summary>
    /// Builds an EncodeDefinition with its id and name from the database. Definition comes from the
    /// cached file when that file exists and is not empty; otherwise it comes from the database
    /// text, which is then written to the cache. An unknown id throws InvalidOperationException,
    /// and a definition without text is returned with no file written.
    /// </summary>
    private static async Task<EncodeDefinition> LoadEncodeDefinitionAsync(int encodeId, CancellationToken ct)
    {
        var filePath = BuildCommissionFilePath(encodeId);
        await using var ctx = Data.System.SystemDbContextFactory.Build();
        var encodeDefinitionModel = await ctx.GetEntityViewModelAsync<EncodeDefinition>(encodeId,  ct);
        if (!encodeDefinitionModel.HasValue)
        {
            throw new InvalidOperationException($"A EncodeDefinition with the ID '{encodeId}' could not be found.");
        }

        var encodeDefinition = new EncodeDefinition
        {
            Id = encodeDefinitionModel.Value.Id,
            Name = encodeDefinitionModel.Value.Name,
        };

        var fileInfo = new FileInfo(filePath);
        if (fileInfo.Exists && fileInfo.Length > 0)
        {
            encodeDefinition.Definition = await File.ReadAllTextAsync(filePath, ct);
        }
        else
        {
            var definitionResult = await ctx.GetEncodeDefinitionTextAsync(encodeId, ct);
            if (!definitionResult.HasValue)
            {
                // probably the EncodeDefinition does not contain a file (for whatever reason)
                return encodeDefinition;
            }

            encodeDefinition.Definition = definitionResult.Value;

            // save it to our local 'cache' folder
            if (!Directory.Exists("cache"))
            {
                Directory.CreateDirectory("cache");
            }

            await File.WriteAllTextAsync(filePath, encodeDefinition.Definition, ct);
        }

        return encodeDefinition;
    }

    /// <summary>
    /// Loads the definitions of a layout one after another, in the order of the returned ids; each
    /// load opens its own database context.
    /// </summary>
    public static async Task<ICollection<EncodeDefinition>> LoadEncodeDefinitionsAsync(int layoutId, CancellationToken ct)
    {
        await using var ctx = Data.System.SystemDbContextFactory.Build();
        var ids = await ctx.GetEncodeDefinitionIdsAsync(layoutId, ct);
        var definitions = new List<EncodeDefinition>();
        foreach (var encodeId in ids)
        {
            var encodeDefinition = await LoadEncodeDefinitionAsync(encodeId, ct);
            definitions.Add(encodeDefinition);
        }

        return definitions;
    }

    private static string BuildCommissionFilePath(int encodeId)
    {
        // The id is zero-padded to three digits: 7 gives "encode_007.xml" and 1234 gives
        // "encode_1234.xml". The folder is relative to the working directory.
        return Path.Combine("cache", $"encode_{encodeId:d3}.xml");
    }

    /// <summary>
    /// Joins cache paths with the U+0002 character between them: ids 1 and 2 give the paths of
    /// encode_001.xml and encode_002.xml with one separator, and no ids give an empty string.
    /// </summary>
    public static string BuildCommissionFilePaths(IEnumerable<int> encodeIds)
    {
        string files = "";
        foreach (var encodeId in encodeIds)
        {
            files += '\u0002' + BuildCommissionFilePath(encodeId);
        }

        return files.Trim('\u0002');
    }

    public static async Task<Quanedex.UniC10.Shared.Results.UnicResult<Commission>> AnalyseEncodeDefinitionAsync(int encodeId, CancellationToken ct)
    {
        var encoder = new Encoder();
        // Loading first makes sure the cache file exists before the encoder analyses it by path.
        var encodeDefinition = await LoadEncodeDefinitionAsync(encodeId, ct);
        var path = BuildCommissionFilePath(encodeDefinition.Id);
        var result = encoder.AnalyzeCodingMask([path]);
        if (result.IsSuccess) 
        {
            Logger.Information("Successfully analysed the encode definition '{name}'.", encodeDefinition.Name);
        }
        else
        {
            Logger.Warning("Could not analyse the encode definition '{name}'. Result: {result}", encodeDefinition.Name, result.StatusMessage);
        }

        return result;
    }

    static EncodingResult GetEncodingResult(Quanedex.UniC10.Shared.Results.UnicResult result)
    {
        return new(result.IsSuccess, result.StatusMessage);
    }

    /// <summary>
    /// Disposing drops the encoder connection held by this instance.
    /// </summary>
    public void Dispose()
    {
        DisconnectEncoder();
    }
}
