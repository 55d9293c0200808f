/*
 * Tests EncodingService with commission files copied from Data/Devices in the output folder. Cache
 * puts a commission into cache/encode_NNN.xml in the working directory, and EncodeCommission finds
 * it there by the definition's Id. The tests analyse a stored commission, encode two rows and read
 * the last card back, stop on a bad reader or a missing file, and track the LEGIC master tokens
 * that are still missing.
 */
using Quanedex.UniC10.Direct;
using solreVex.Services.Rfid;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Tests.Services;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Devices;

/// <summary>RFID coding through EncodingService with the engine stand-in (commissions in Data/Devices).</summary>
[Collection(WorkingDirectoryCollection.Name)]
public class EncodingTests : ServicesTestBase
{
    /// <summary>
    /// Internal so other device tests load badge.xml from the same folder.
    /// </summary>
    internal static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Devices");
    private static readonly EncoderConfiguration Reader = new() { EncoderName = "Serial RFID Reader", EncoderPort = "COM3" };

    /// <summary>
    /// The id is formatted with three digits, so 7 gives cache/encode_007.xml, relative to the
    /// current directory.
    /// </summary>
    private static void Cache(string file, int id)
    {
        Directory.CreateDirectory("cache");
        File.Copy(Path.Combine(Data, file), $"cache/encode_{id:d3}.xml");
    }

    [Fact]
    public async Task AnalysesAStoredCommission()
    {
        var definition = new EncodeDefinition { Name = "Badge", Definition = File.ReadAllText(Path.Combine(Data, "badge.xml")) };
        using (var db = Db())
        {
            db.Add(definition);
            await db.SaveChangesAsync(Ct);
        }

        // Only the id is passed, so the analysis reads the definition stored just before.
        var result = await EncodingService.AnalyseEncodeDefinitionAsync(definition.Id, Ct);

        Assert.True(result.IsSuccess, result.StatusMessage);
        Assert.Equal(["Company:Dec:65535", "Name:Ascii:16"], result.Data!.VarData.Select(v => $"{v.Name}:{v.Type}:{v.MaxValue}"));
        Assert.Equal(("16777215", "MifareClassic1k"), (result.Data.MaxCardId, result.Data.TransponderTypes.Single()));
    }

    [Fact]
    public void EncodesEachCardWithItsRowAndAFreshUid()
    {
        Cache("badge.xml", 7);
        // read.xml names the fields to read back, Name and CardId, on a MifareClassic1k
        // transponder.
        File.WriteAllText("read.xml", "<ReadDefinition transponder=\"MifareClassic1k\"><Read name=\"Name\"/><Read name=\"CardId\"/></ReadDefinition>");
        EncodeVariable[] variables = [new() { FieldName = "CardId", FieldValue = "id" }, new() { FieldName = "Name", FieldValue = "name" },
                                      new() { FieldName = "Company", FieldValue = "4711", IsFixedData = true }];
        using var service = new EncodingService(Reader);

        var first = service.EncodeCommission(new EncodeDefinition { Id = 7 }, variables, Row(1).Table);
        var second = service.EncodeCommission(new EncodeDefinition { Id = 7 }, variables, Row(2).Table);

        Assert.True(first.Success, first.Message);
        Assert.Matches("^[0-9A-F]{8}$", first.Uid);
        // Two cards coded one after another get different UIDs.
        Assert.NotEqual(first.Uid, second.Uid);
        var encoder = new Encoder();
        encoder.LoadReadDefinition("read.xml");
        Assert.Equal("Name\u0003Bob\u0002CardId\u00032", encoder.ReadCard().Data);
    }

    [Theory]
    [InlineData("Nope", "badge.xml", "Reader name invalid.")]
    [InlineData("Serial RFID Reader", null, "File not found.")]
    public void EncodingStopsAtTheReaderOrTheCommissionFile(string encoder, string? file, string message)
    {
        // A null file leaves the cache empty, which produces "File not found."; the "Nope" reader
        // fails first even though the file exists.
        if (file != null) Cache(file, 7);
        using var service = new EncodingService(new EncoderConfiguration { EncoderName = encoder, EncoderPort = "COM3" });

        var result = service.EncodeCommission(new EncodeDefinition { Id = 7 }, [new() { FieldName = "CardId", FieldValue = "id" }], Row(1).Table);

        // A failure returns Success false, the message and an empty Uid.
        Assert.Equal((false, message, ""), (result.Success, result.Message, result.Uid));
    }

    [Fact]
    public void ListsTheMasterTokensStillMissing()
    {
        using var service = new EncodingService(Reader);
        var legic = Path.Combine(Data, "legic.xml");
        // Preparing before ConnectEncoder fails with "Reader not connected."
        Assert.Equal("Reader not connected.", service.PrepareEncoding(legic).Message);
        Assert.True(service.ConnectEncoder().Success);
        Assert.True(service.PrepareEncoding(legic).Success);

        Assert.Equal(["4A1B2C IAM", "4A1B2D GAM"], service.GetMissingMasterTokens().MissingMasterTokens.Select(t => $"{t.Stamp} {t.Type}"));
        // AddMasterToken adds the first missing token, 4A1B2C IAM, which then appears in
        // GetMasterTokens.
        Assert.True(service.AddMasterToken().Success);
        Assert.Equal(["4A1B2D GAM"], service.GetMissingMasterTokens().MissingMasterTokens.Select(t => $"{t.Stamp} {t.Type}"));
        Assert.Equal(["4A1B2C"], service.GetMasterTokens());
    }
}
