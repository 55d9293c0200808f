using System.ComponentModel.DataAnnotations;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// Stores one setting per unique Name. Values holds JSON, which callers must parse themselves.
/// </summary>
[PrimaryKey(nameof(Id))]
[Index(nameof(Name), IsUnique = true)]
public sealed class ApplicationSetting : INamedEntity, IModifyTrackedEntity
{
    /// <summary>
    /// Eindeutige Id
    /// </summary>
    [Required]
    public int Id { get; set; }

    /// <summary>
    /// Anlagedatum des Datensatzes
    /// </summary>
    [Required]
    public DateTime CreateDate { get; set; }

    /// <summary>
    /// Änderungsdatum des Datensatzes
    /// </summary>
    [Required]
    public DateTime ModifyDate { get; set; }

    /// <summary>
    /// Der Name der Einstellung
    /// </summary>
    [Required, MaxLength(128), MinLength(1)]
    public string Name { get; set; } = "";

    /// <summary>
    /// Der Wert JSON-Format
    /// </summary>
    [Required]
    public string Values { get; set; } = "";
}
