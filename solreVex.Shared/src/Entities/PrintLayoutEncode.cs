using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// Verbindungstabelle zwischen PrintLayouts und EncodeDefinitions.
/// Erlaubt eine M:N-Beziehung.
/// </summary>
[PrimaryKey(nameof(PrintLayoutId), nameof(EncodeDefinitionId))]
public class PrintLayoutEncode
{
    /// <summary>
    /// Fremdschlüssel zum PrintLayout.
    /// </summary>
    [Required]
    public int PrintLayoutId { get; set; }

    /// <summary>
    /// Navigation zum PrintLayout.
    /// </summary>
    [ForeignKey(nameof(PrintLayoutId))]
    public PrintLayout? PrintLayout { get; set; }

    /// <summary>
    /// Fremdschlüssel zur EncodeDefinition.
    /// </summary>
    [Required]
    public int EncodeDefinitionId { get; set; }

    /// <summary>
    /// Navigation zur EncodeDefinition.
    /// </summary>
    [ForeignKey(nameof(EncodeDefinitionId))]
    public EncodeDefinition? EncodeDefinition { get; set; }
}
