using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// A printable layout that is stored as a binary blob. Name is unique, and the link to a data
/// source is optional.
/// </summary>
[PrimaryKey(nameof(Id))]
[Index(nameof(Name), IsUnique = true)]
public class PrintLayout : INamedEntity, IModifyTrackedEntity
{
    /// <summary>
    /// Unique Id for each Report in JobCreator
    /// </summary>
    [Required]
    public int Id { get; set; }

    /// <summary>
    /// Creation Date to check for updates
    /// </summary>
    [Required]
    public DateTime CreateDate { get; set; }

    /// <summary>
    /// ModifyDate to check for Updates
    /// </summary>
    [Required]
    public DateTime ModifyDate { get; set; }

    /// <summary>
    /// Name and unique Id
    /// </summary>
    [Required, MinLength(1), MaxLength(64)]
    public string Name { get; set; } = "Print Layout";

    /// <summary>
    /// The LDD representation of Layout
    /// </summary>
    [Required]
    public byte[] Data { get; set; } = [];


    /// <summary>
    /// Description of the printlayout
    /// </summary>
    [MaxLength(256)]
    public string? Description { get; set; }

    /// <summary>
    /// Category of printLayout.
    /// Used to filter printLayout to a certain group.
    /// </summary>
    [MaxLength(64)]
    public string? Category { get; set; }

    /// <summary>
    /// Not visible on GUI
    /// </summary>
    [Required]
    public bool Hidden { get; set; }

    /// <summary>
    /// Gibt die Id des Elternelements zurück.
    /// </summary>
    public int? DataSourceId { get; set; }

    /// <summary>
    /// Die Beziehung zur Datenquelle.
    /// </summary>
    public DataSource? DataSource { get; set; }

    /// <summary>
    /// Externe Funktionen, die diesem Layout zugeordnet sind.
    /// </summary>
    [NotMapped]
    public ICollection<ExternalFunction>? ExternalFunctions { get; set; }

    /// <summary>
    /// Alle Encode-Definitionen, die mit diesem Layout verknüpft sind.
    /// </summary>
    [NotMapped]
    public ICollection<EncodeDefinition>? EncodeDefinitions { get; set; } = new List<EncodeDefinition>();

    /// <summary>
    /// Die Felder die im Layout zu füllen sind.
    /// </summary>
    [NotMapped]
    public ICollection<EncodeVariable>? EncodeVariables { get; set; } = new List<EncodeVariable>();
}
