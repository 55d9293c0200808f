/*
 * Holds an encoder's serial settings (name, port, stop bits, parity, baud rate) and an on/off
 * flag. It is written through CustomJsonConverter, so values equal to their DefaultValue are left
 * out of the JSON. Clone makes an independent copy because every member is a value type or an
 * immutable string.
 */
using solreVex.Shared.Utils;

using System.ComponentModel;
using System.Text.Json.Serialization;

namespace solreVex.Shared.Models;

[JsonConverter(typeof(CustomJsonConverter<EncoderConfiguration>))]
public sealed class EncoderConfiguration
{
    [DefaultValue(false)]
    public bool Active { get; set; }

    [DefaultValue("")]
    public string EncoderName { get; set; } = "";

    [DefaultValue("")]
    public string EncoderPort { get; set; } = "";

    [DefaultValue("One")]
    public string StopBits { get; set; } = "One";

    [DefaultValue("None")]
    public string Parity { get; set; } = "None";

    [DefaultValue(9600)]
    public int BaudRate { get; set; } = 9600;

    public EncoderConfiguration Clone()
    {
        return (EncoderConfiguration)MemberwiseClone();
    }
}
