using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json;

using solreVex.Shared.Models;

using Microsoft.EntityFrameworkCore;

#pragma warning disable CS8812
namespace solreVex.Shared.Entities;

/// <summary>
/// Hardware settings per machine. Name is unique per Machine, and Machine defaults to the current
/// computer name.
/// </summary>
[PrimaryKey(nameof(Id))]
[Index(nameof(Name), nameof(Machine), IsUnique = true)]
public sealed class HardwareDefinition : INamedEntity, IModifyTrackedEntity
{
    /// <summary>
    /// Eindeutige Id
    /// </summary>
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
    /// Der Name der Geräterückkopplung
    /// </summary>
    [Required, MaxLength(255)]
    public string Name { get; set; } = "Neu";

    /// <summary>
    /// Der PC-Name auf dem diese Definition zum Einsatz kommen soll
    /// </summary>
    [Required, MaxLength(255)]
    public string Machine { get; set; } = System.Environment.MachineName;

    /// <summary>
    /// Die spezifischen Einstellungen des HardwareControler als JSON-Serialisiert
    /// </summary>
    [Required, MaxLength(5000)]
    public string Settings { get; set; } = "";

    /// <summary>
    /// Die Hardwarekonfiguration der Rückkopplung.
    /// Wird in das Feld Setttings abgelegt.
    /// </summary>
    [NotMapped]
    public HardwareConfiguration HardwareConfiguration { get; set; } = new HardwareConfiguration();

    /// <summary>
    /// Gibt an, ob dieses die Standard-Definition ist.
    /// </summary>
    [Required,DefaultValue(false)]
    public bool IsDefault { get; set; } = false;

    /// <summary>
    /// Gibt an ob diese Definition bei Bedarf Aufträge ignorieren soll.
    /// </summary>
    [Required, DefaultValue(false)]
    public bool IsDeactivated { get; set; } = false;

    // Nicht in der Datenbank speichern.
    [NotMapped]
    public bool IsFixed { get; set; } = false;

    /// <summary>
    /// Gives a copy whose HardwareConfiguration is independent of the original. All other fields
    /// are shallow copies.
    /// </summary>
    public HardwareDefinition Clone()
    {
        // MemberwiseClone copies strings and values, and it copies references as references.
        HardwareDefinition clone = (HardwareDefinition) this.MemberwiseClone();
        // Replaced so that edits to the clone do not change the configuration of the original.
        clone.HardwareConfiguration = this.HardwareConfiguration.Clone();
        // Id is kept, so the clone still refers to the same database record.
        return clone;
    }
}
#pragma warning restore CS8812
