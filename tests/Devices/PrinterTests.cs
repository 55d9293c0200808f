/*
 * Checks that PrinterManager.Create chooses the SDK class from the driver name of a printer listed
 * in WINSPOOL_PRINTERS. The constructor installs four printers and Dispose puts back the previous
 * value.
 */
using System.ComponentModel;
using Quanedex.PrinterSdk;
using Quanedex.PrinterSdk.PrinterAPI.Evolis;
using Quanedex.PrinterSdk.PrinterAPI.Idp;
using Quanedex.PrinterSdk.PrinterAPI.Magicard;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Devices;

/// <summary>The spooler stand-in's printers (WINSPOOL_PRINTERS) are process-wide: these tests run alone and restore them.</summary>
[Collection(WorkingDirectoryCollection.Name)]
public class PrinterTests : IDisposable
{
    private readonly string? _printers = Environment.GetEnvironmentVariable("WINSPOOL_PRINTERS");

    public PrinterTests() =>
        Environment.SetEnvironmentVariable("WINSPOOL_PRINTERS", "Evo=Evolis Primacy;Mag=Magicard Rio Pro 360;Idp=IDP SMART-70 Card Printer;Plain=Generic / Text Only");

    public void Dispose() => Environment.SetEnvironmentVariable("WINSPOOL_PRINTERS", _printers);

    [Theory]
    [InlineData("Evo", typeof(Evolis))]
    [InlineData("Mag", typeof(Magicard))]
    [InlineData("Idp", typeof(IdpS70))]
    public void CreatePicksTheSdkFromTheDriverName(string printer, Type sdk) =>
        Assert.IsType(sdk, PrinterManager.Create(printer));

    [Fact]
    public void CreateRefusesUnknownDriversAndPrinters()
    {
        // A known printer with an unsupported driver throws NotSupportedException naming the
        // driver.
        Assert.Equal("Driver 'Generic / Text Only' is not supported!", Assert.Throws<NotSupportedException>(() => PrinterManager.Create("Plain")).Message);
        // An unknown printer name gives native error 1801, the Win32 code for an invalid printer
        // name.
        Assert.Equal(1801, Assert.Throws<Win32Exception>(() => PrinterManager.Create("Nope")).NativeErrorCode);
    }
}
