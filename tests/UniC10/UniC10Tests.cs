/*
 * Tests the string parsing of plugin data, the VarData serializer, and the JSON stream round trip
 * of commands and results. It also checks the exact bytes of a device command frame.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Helpers;
using Quanedex.UniC10.Shared.Results;
using Xunit;

namespace solreVex.Tests.UniC10;

public class UniC10Tests
{
    // '|' stands for the plugin's list separator \x02, '~' for its field separator \x03.
    private static string P(string s) => s.Replace('|', '\x02').Replace('~', '\x03');

    [Fact]
    public void ParsesPluginStrings()
    {
        // The leading separator does not produce an empty entry, and missing chip fields come back
        // as empty strings.
        Assert.Equal(["04A1:MifareClassic1k:Card::", "E0:LegicAdvant:Tag:ATC:2"],
            P("|04A1~MifareClassic1k~Card|E0~LegicAdvant~Tag~ATC~2").ParseTransponderInfo().Select(t => $"{t.Uid}:{t.TransponderType}:{t.Description}:{t.Chip}:{t.ChipVersion}"));
        // A two-field entry is read as name and value with type Hex. The type name is matched
        // ignoring case, and trailing empty entries are dropped.
        Assert.Equal(["Id:Hex:1F:", "Num:Dec::99"],
            P("Id~1F|Num~dec~99||").ParseVarData().Select(v => $"{v.Name}:{v.Type}:{v.Value}:{v.MaxValue}"));
        // Type and source names are matched ignoring case, so "cardidnumber" becomes CardIdNumber.
        Assert.Equal(["CardIdNumber::42:Human", "VarData:Pin:7:Ocr"],
            P("|cardidnumber~~42~human|VarData~Pin~7~ocr").ParseUserInput().Select(u => $"{u.Type}:{u.Name}:{u.Value}:{u.Source}"));
    }

    [Fact]
    public void RejectsMalformedPluginStrings()
    {
        // Entries with the wrong field count throw: two fields are too few for a transponder, four
        // are too many for var data, and three are too few for user input.
        Assert.Throws<ArgumentOutOfRangeException>(() => P("|a~b").ParseTransponderInfo());
        Assert.Throws<ArgumentOutOfRangeException>(() => P("a~b~c~d").ParseVarData());
        Assert.Throws<ArgumentOutOfRangeException>(() => P("|VarData~Pin~7").ParseUserInput());
    }

    [Theory]
    [InlineData(VarDataType.Hex, "1F", "5", true)]
    [InlineData(VarDataType.Hex, "1F", "4", false)]
    [InlineData(VarDataType.Hex, "0F", "4", true)]
    [InlineData(VarDataType.Bcd, "999", "3", true)]
    [InlineData(VarDataType.Bcd, "1000", "3", false)]
    [InlineData(VarDataType.Dec, "", "9", false)]
    public void SerializesVarDataOnlyWhenValid(VarDataType type, string value, string max, bool valid)
    {
        // Entry A is always valid, so only entry B decides success and what text is produced.
        VarData[] data = [new() { Name = "A", Value = "1", Type = VarDataType.Dec, MaxValue = "9" }, new() { Name = "B", Value = value, Type = type, MaxValue = max }];
        Assert.Equal(valid, data.ParseVarData(out var text).IsSuccess);
        // An invalid entry is left out of the text while the valid ones are still written, each
        // followed by the list separator.
        Assert.Equal(P(valid ? $"A~1|B~{value}|" : "A~1|"), text);
    }

    [Fact]
    public async Task RoundTripsThroughGeneratedContext()
    {
        using var stream = new MemoryStream();
        // Two messages are written one after the other into the same stream and must be read back
        // in that order.
        await SerializationHelper.WriteAsync(stream, new UnicCommand { FunctionName = "SearchCards", Parameters = ["Gen2", true] }, default);
        await SerializationHelper.WriteAsync(stream, new UnicResult<TransponderInfo[]> { Command = "SearchCards", StatusCode = 0, Data = [new() { Uid = "E0", TransponderType = "Gen2" }] }, default);
        // The stream is rewound so the reads start at the first message.
        stream.Position = 0;

        var command = (await SerializationHelper.ReadAsync<UnicCommand>(stream, default))!;
        Assert.Equal("SearchCards(Gen2, True)", command.ToString());
        var result = (await SerializationHelper.ReadAsync<UnicResult<TransponderInfo[]>>(stream, default))!;
        // The result converts to true here, where StatusCode is 0.
        Assert.True(result);
        Assert.Equal(("SearchCards", "E0", "Gen2"), (result.Command, result.Data![0].Uid, result.Data[0].TransponderType));
    }

    [Theory]
    [InlineData(null, "{\"CommandId\":1104}\f")]
    [InlineData("a\"b", "{\"CommandId\":1104,\"Data\":\"a\\\"b\"}\f")]
    [InlineData(7, "{\"CommandId\":1104,\"Data\":7}\f")]
    public async Task WritesDeviceCommand(object? data, string expected)
    {
        using var stream = new MemoryStream();
        // A null payload omits Data entirely, a string payload is JSON-escaped, and every frame
        // ends with a form feed.
        await ComProtocol.WriteCommandAsync(stream, UnicCommandIds.CTC_DeviceHello, data, default);
        Assert.Equal(expected, Encoding.UTF8.GetString(stream.ToArray()));
    }
}
