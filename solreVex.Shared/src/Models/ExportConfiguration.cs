/*
 * Holds export settings (target folder, file-name template, file type) and an on/off flag. When
 * written through the custom converter, properties still at their DefaultValue are omitted, and
 * Clone's member copy is a full copy.
 */
using solreVex.Shared.Utils;

using System.ComponentModel;
using System.Text.Json.Serialization;

namespace solreVex.Shared.Models;

[JsonConverter(typeof(CustomJsonConverter<ExportConfiguration>))]
public sealed class ExportConfiguration
{
    [DefaultValue(false)]
    public bool Active { get; set; }

    [DefaultValue("")]
    public string ExportPath { get; set; } = "";

    [DefaultValue("%date%-%time%-%layout%-%key%")]
    public string ExportFileName { get; set; } = "%date%-%time%-%layout%-%key%";

    [DefaultValue("pdf")]
    public string ExportType { get; set; } = "pdf";

    public ExportConfiguration Clone()
    {
        return (ExportConfiguration)MemberwiseClone();
    }
}
