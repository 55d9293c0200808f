/*
 * Groups printer, export and encoder settings. Clone copies each part through its own Clone, so
 * the copy can be edited without changing the original.
 */
namespace solreVex.Shared.Models;

public class HardwareConfiguration
{
    public PrinterConfiguration Printer { get; set; } = new PrinterConfiguration();
    public ExportConfiguration Export { get; set; } = new ExportConfiguration();
    public EncoderConfiguration Encoder { get; set; } = new EncoderConfiguration();

    public HardwareConfiguration Clone()
    {
        return new()
        {
            Printer = Printer.Clone(),
            Export = Export.Clone(),
            Encoder = Encoder.Clone()
        };
    }
}
