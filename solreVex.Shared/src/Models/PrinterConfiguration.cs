/*
 * Holds printer settings (name, two delays, a wait timeout) and an on/off flag, written with
 * defaults omitted by the custom converter.
 */
using solreVex.Shared.Utils;

using System.ComponentModel;
using System.Text.Json.Serialization;

namespace solreVex.Shared.Models;

[JsonConverter(typeof(CustomJsonConverter<PrinterConfiguration>))]
public sealed class PrinterConfiguration
{
    [DefaultValue(false)]
    public bool Active { get; set; }

    [DefaultValue("")]
    public string PrinterName { get; set; } = "";

    [DefaultValue(0)]
    public int DelayAfterPrint { get; set; }

    [DefaultValue(0)]
    public int DelayAfterCardMove { get; set; }

    /// <summary>
    /// The initializer and DefaultValue are both 30. Because the converter's Read starts from a new
    /// object, a file without this key still yields 30, and 30 is never written back.
    /// </summary>
    [DefaultValue(30)]
    public int WaitTimeout { get; set; } = 30;

    public PrinterConfiguration Clone()
    {
        return (PrinterConfiguration)MemberwiseClone();
    }
}
