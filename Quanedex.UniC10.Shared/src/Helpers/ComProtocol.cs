using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Extensions;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Shared.Helpers;

[JsonSourceGenerationOptions(WriteIndented = false, PropertyNameCaseInsensitive = true, IncludeFields = true)]
[JsonSerializable(typeof(UnicCommand))] //Anfrage
[JsonSerializable(typeof(UnicResult))] //Antwort
[JsonSerializable(typeof(UnicResult<string>))] //Antwort mit String
[JsonSerializable(typeof(UnicResult<byte>))] //Antwort eines Bytes
[JsonSerializable(typeof(UnicResult<string[]>))]
[JsonSerializable(typeof(UnicResult<TransponderInfo[]>))]
[JsonSerializable(typeof(UnicResult<Commission>))]
[JsonSerializable(typeof(UnicResult<MasterInfo[]>))]
[JsonSerializable(typeof(UnicResult<CodingData>))]
[JsonSerializable(typeof(UnicResult<List<UidConverter>>))]
[JsonSerializable(typeof(UnicResult<UidConverter[]>))]
[JsonSerializable(typeof(string))] //string like Transponder UID
[JsonSerializable(typeof(string[]))] //string array like Transponder UID
[JsonSerializable(typeof(bool))] 
[JsonSerializable(typeof(int))] 
[JsonSerializable(typeof(byte))] 
[JsonSerializable(typeof(uint))] 
[JsonSerializable(typeof(ReaderConnection))] //Auflistung verbundener Geräte
[JsonSerializable(typeof(IEnumerable<string>))]
[JsonSerializable(typeof(List<string>))]
[JsonSerializable(typeof(Commission))]
[JsonSerializable(typeof(CodingData))]
[JsonSerializable(typeof(TransponderInfo))] //Steckadresse der Transponder
[JsonSerializable(typeof(TransponderInfo[]))] //Steckadresse der Transponder
[JsonSerializable(typeof(MasterInfo))] //Steckadresse der Transponder
[JsonSerializable(typeof(MasterInfo[]))] //Steckadresse der Transponder
[JsonSerializable(typeof(UserInput))] 
[JsonSerializable(typeof(UserInput[]))]
[JsonSerializable(typeof(StopBits))]
[JsonSerializable(typeof(Parity))]
[JsonSerializable(typeof(UidConverter))]
[JsonSerializable(typeof(UidConverter[]))]
[JsonSerializable(typeof(List<UidConverter>))]
[JsonSerializable(typeof(VarData))]
[JsonSerializable(typeof(VarData[]))]
[JsonSerializable(typeof(object[]))]
public partial class UnicJsonContext : JsonSerializerContext;

/// <summary>
/// Kommunikationsprotokoll für das UniC
/// Übertragung ist ein JSON-String mit folgender Struktur:
/// { CommandId: int, Data: string }
/// </summary>
public static class ComProtocol
{
    /// <summary>
    /// Deserialises one value of type T from the stream using only the types registered in
    /// UnicJsonContext; a T that is not registered there yields default without reading anything.
    /// </summary>
    public static async Task<T?> ReadDataAsync<T>(this Stream stream, CancellationToken cancellationToken)
    {
        // GetTypeInfo returns null for types the source-generated context does not know, so a new
        // result type must be added as a JsonSerializable attribute above before it can be read.
        var serializerContext = UnicJsonContext.Default.GetTypeInfo(typeof(T));

        if (serializerContext is not null)
            return await JsonSerializer.DeserializeAsync<T>(stream, (JsonTypeInfo<T>)serializerContext, cancellationToken);

        return default;
    }

    /// <summary>
    /// Sends a command without a Data member; the null data matches no case in the switch of the
    /// generic overload.
    /// </summary>
    public static async Task WriteCommandAsync(Stream stream, UnicCommandIds commandId, CancellationToken cancellationToken)
    {
        await WriteCommandAsync(stream, commandId, (object?)null, cancellationToken);
    }

    /// <summary>
    /// Sendet einen Befehl an das UniC
    /// </summary>
    public static async Task WriteCommandAsync<T>(Stream stream, UnicCommandIds commandId, T? data, CancellationToken cancellationToken)
    {
        // Wraps the caller's stream so the write and the flush of this message each take the
        // wrapper's semaphore.
        var syncstream = new SyncByteStream(stream);

        try
        {
            //siehe auch ReadCommandAsync
            //hier wird das Command in das Data Objekt serialisiert
            var dataObj = new UnicRequest()
            {
                CommandId = (int)commandId
            };

            //UTF8 Encoding nutzen, ASCII verhindert Kommunikation per Chinesischer Taste (UTF8)
            var encoding = Encoding.UTF8;

            // Every message ends with a single form feed, which marks the end of a message on the
            // device stream. Example: CTC_DeviceHello gives {"CommandId":1104} followed by \f.
            var dataJsonString = JsonSerializer.Serialize(dataObj, JsonSourceGenerationContext.Default.UnicCommand) + '\f'; //Terminiere mit \f (FormFeed - support for OBID i scan (.NET))
            
            //Data object mit data verbinden (besser wäre ein Wrapper, aber dann müssen im Client Side Blazor beide nochmal geparst werden) :(
            switch (data)
            {
                // The cases below splice Data into the already serialised command text instead of
                // serialising one object, so UnicCommand.Data itself is not used for sending.
                case string str:
                    var escaped = JsonEncodedText.Encode(str, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).Value;
                    // [..^2] drops the trailing "}" and "\f" before Data is appended, then both
                    // are restored. Example: {"CommandId":1104}\f with "A" becomes
                    // {"CommandId":1104,"Data":"A"}\f.
                    dataJsonString = dataJsonString[..^2] + $",\"Data\":\"{escaped}\"}}" + '\f';
                    break;
                case List<string> strArray:
                    // Null list entries are sent as empty strings. An empty list still produces
                    // [""], one empty element, not [].
                    var values = string.Join("\",\"", strArray.Select(s => JsonEncodedText.Encode(s ?? string.Empty, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).Value));
                    dataJsonString = dataJsonString[..^2] + $",\"Data\":[\"{values}\"]}}" + '\f';

                    break;
                // Any other non-null value is serialised through UnicJsonContext, so its type T
                // must be registered there; null data matches no case and the message goes out
                // without Data.
                case object:
                    var value = JsonSerializer.Serialize(data, UnicJsonContext.Default.GetTypeInfo(typeof(T))!);
                    dataJsonString = dataJsonString[..^2] + $",\"Data\":{value}}}" + '\f';
                    break;
            }

            // The byte count may exceed the character count, because non-ASCII characters take
            // several bytes in UTF-8.
            var dataJsonStringBuffer = encoding.GetBytes(dataJsonString);
            
            await syncstream.WriteAsync(dataJsonStringBuffer, cancellationToken);

			// Flushing here pushes the complete message, form feed included, out of any buffering
			// in the inner stream.
			await syncstream.FlushAsync(cancellationToken);
        }
        catch (Exception ex) //Fehler: Serialisierung fehlgeschlagen
        {
            throw;
        }
    }

    
}
