/*
 * Runs CardTransportService against printers named in the WINSPOOL_PRINTERS variable. The
 * constructor keeps the previous value, installs named printers with driver names, one of them
 * marked busy, and builds a logger and a transport for one job. Dispose restores the variable
 * after disposing the logger. The tests walk the wait, feed and eject order per printer, the
 * timeout on a busy printer and the IDP module descriptor. A last test runs a full print job that
 * encodes the card and writes its UID back into the cardholder row.
 */
using System.Diagnostics;
using solreVex.Services.Layouts;
using solreVex.Services.Print;
using solreVex.Services.PrintLog;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Tests.Services;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Devices;

/// <summary>Moving the card for encoding, with printers from the spooler stand-in (WINSPOOL_PRINTERS, restored afterwards).</summary>
[Collection(WorkingDirectoryCollection.Name)]
public class CardTransportTests : ServicesTestBase, IDisposable
{
    /// <summary>
    /// Read before the constructor overwrites it, so Dispose can put back the earlier value, null
    /// included.
    /// </summary>
    private readonly string? _printers = Environment.GetEnvironmentVariable("WINSPOOL_PRINTERS");
    private readonly PrintJob _job = Job(1);
    private readonly PrintLogger _logger;
    private readonly CardTransportService _transport;

    public CardTransportTests()
    {
        // Entries are name=driver separated by semicolons; Busy carries an extra suffix after a
        // comma.
        Environment.SetEnvironmentVariable("WINSPOOL_PRINTERS", "Evo=Evolis Primacy;Busy=Evolis Primacy,busy;Idp=IDP SMART-70 Card Printer;Cx=CX 7000 USB;Soy=Seaory S21");
        _logger = new PrintLogger(_job);
        _transport = new CardTransportService(_job, _logger);
    }

    /// <summary>
    /// This class implements IDisposable again, so xUnit calls this method through the interface.
    /// It restores the variable, then calls base.Dispose last.
    /// </summary>
    public new void Dispose()
    {
        _logger.Dispose();
        Environment.SetEnvironmentVariable("WINSPOOL_PRINTERS", _printers);
        base.Dispose();
    }

    /// <summary>
    /// The smallest metadata that reaches the printer: primary key id 1, a layout with one encode
    /// definition, the printer and its WaitTimeout, and an active encoder.
    /// </summary>
    private static PrintJobMetadata Metadata(string printer, int timeout = 5) =>
        new(new DataSource { DataConnection = new() }, new PrimaryKey("id", 1L), new PrintLayoutDto { EncodeDefinitions = [new()] })
        {
            HardwareSettings = new() { Printer = new() { PrinterName = printer, WaitTimeout = timeout }, Encoder = new() { Active = true } },
        };

    [Theory]
    [InlineData("Evo")]
    [InlineData("Cx")]  // JVC
    [InlineData("Soy")] // Seaory
    public async Task WaitsForAReadyPrinterFeedsTheCardAndEjectsIt(string printer)
    {
        var metadata = Metadata(printer);

        // The steps run in order: wait for ready, feed (which sets CardInPrinter), then eject
        // (which clears it).
        Assert.True((await _transport.WaitForPrinterReadyAsync(metadata, Ct)).IsSuccess);
        Assert.True(_transport.FeedCard(metadata).IsSuccess);
        Assert.True(metadata.CardInPrinter);
        Assert.True(_transport.EjectCard(metadata).IsSuccess);
        Assert.False(metadata.CardInPrinter);
    }

    [Fact]
    public async Task WaitingForABusyPrinterTimesOut()
    {
        var watch = Stopwatch.StartNew();

        // WaitTimeout is 1, and the elapsed time must fall between 900 and 5000 ms, so the wait
        // lasts about a second before giving up.
        var result = await _transport.WaitForPrinterReadyAsync(Metadata("Busy", 1), Ct);

        Assert.False(result.IsSuccess);
        Assert.EndsWith("is not ready: The device is busy.", result.Message);
        Assert.InRange(watch.ElapsedMilliseconds, 900, 5000);
    }

    [Fact]
    public void FeedsAnIdpCardByItsModuleDescriptor()
    {
        // An IDP feed takes a module descriptor. "40;40-1" is accepted, while "x" throws
        // InvalidOperationException instead of returning a failed result.
        Assert.True(_transport.FeedCard(Metadata("Idp"), "40;40-1").IsSuccess);
        Assert.Equal("Module descriptor 'x' is invalid.", Assert.Throws<InvalidOperationException>(() => _transport.FeedCard(Metadata("Idp"), "x")).Message);
    }

    [Fact]
    public async Task PrintJobEncodesTheFedCardAndWritesBackItsUid()
    {
        var (source, layoutId) = await SetUpPrintingAsync();
        // The uid column is added so the job has a place to write the transponder serial number.
        Sql("ALTER TABLE cardholder ADD COLUMN uid TEXT");
        using (var db = Db())
        {
            var definition = new EncodeDefinition { Name = "Badge", Definition = File.ReadAllText(Path.Combine(EncodingTests.Data, "badge.xml")) };
            // The column with the TransponderSerialNumber function marks uid as the target of the
            // UID that is written back.
            db.AddRange(definition, new ColumnDefinition { DataSourceId = source.Id, EntityName = "cardholder", ColumnName = "uid", ColumnTypeName = "System.String", ColIndex = 6, Function = ColumnFunction.TransponderSerialNumber });
            // Saved first so definition.Id exists for the link and variable rows that follow.
            await db.SaveChangesAsync(Ct);
            // CardId and Name are taken from the row's id and name columns, while Company is the
            // fixed value 4711.
            db.AddRange(new PrintLayoutEncode { PrintLayoutId = layoutId, EncodeDefinitionId = definition.Id },
                new EncodeVariable { PrintLayoutId = layoutId, EncodeDefinitionId = definition.Id, FieldName = "CardId", FieldType = "Int64", FieldValue = "id" },
                new EncodeVariable { PrintLayoutId = layoutId, EncodeDefinitionId = definition.Id, FieldName = "Name", FieldType = "String", FieldValue = "name" },
                new EncodeVariable { PrintLayoutId = layoutId, EncodeDefinitionId = definition.Id, FieldName = "Company", FieldType = "Int32", FieldValue = "4711", IsFixedData = true });
            var hardware = new HardwareDefinition { Name = "Encoder", Machine = "*" };
            // The hardware also has an active export into the test folder, besides the printer Evo
            // and the encoder.
            hardware.HardwareConfiguration.Export = new() { Active = true, ExportPath = Path.Combine(Dir, "export"), ExportFileName = "%key%", ExportType = "pdf" };
            hardware.HardwareConfiguration.Printer.PrinterName = "Evo";
            hardware.HardwareConfiguration.Encoder = new() { Active = true, EncoderName = "Serial RFID Reader", EncoderPort = "COM3" };
            await db.AddAsync(hardware, Ct);
            Assert.True((await db.SaveHardwareDefinitionAsync(hardware, Ct)).IsSuccess);
        }

        var result = await PrintService.RunAsync(Job(2, hardware: "Encoder"), Ct);

        Assert.True(result.IsSuccess, result.Message);
        // Row 2 now holds the card UID as 8 uppercase hex digits.
        Assert.Matches("^[0-9A-F]{8}$", (string)Row(2)["uid"]);
    }
}
