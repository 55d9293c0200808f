using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using solreVex.Shared.Utils;
using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// Within one data source, both ColumnName and AliasName must be unique.
/// </summary>
[Index(nameof(DataSourceId), nameof(ColumnName), IsUnique = true)]
[Index(nameof(DataSourceId), nameof(AliasName), IsUnique = true)]
[PrimaryKey(nameof(Id))]

public class ColumnDefinition
{
    /// <summary>
    /// Eindeutige Id.
    /// </summary>
    [Required]
    public int Id { get; set; }

    /// <summary>
    /// Der Name des Entity-Typs.
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string EntityName { get; set; } = "";

    /// <summary>
    /// Der Name der Spalte.   
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string ColumnName { get; set; } = "";

    /// <summary>
    /// Der Aliasname der Spalte.
    /// </summary>
    [MaxLength(64)]
    public string? AliasName { get; set; }

    /// <summary>
    /// Der vollständige Name des Datentyps.
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string ColumnTypeName { get; set; } = "";

    /// <summary>
    /// Der Name des Datentyps ohne das Präfix "System.".
    /// Wird aus ColumnTypeName ermittelt.
    /// </summary>
    [NotMapped]
    public string ColumnTypeDisplayName
    {
        // For example, "System.Int32" becomes "Int32". The number 7 is the length of "System.".
        // Other names pass through unchanged.
        get
        {
            // The check is case sensitive, so "system.Int32" stays as it is.
            return ColumnTypeName.StartsWith("System.") ? ColumnTypeName.Substring(7) : ColumnTypeName;
        }
    }

    /// <summary>
    /// Die Index-Position in der Datenquelle.
    /// Unabhängig von Anzeigereihenfolge
    /// </summary>
    [Required, Range(0, 255)]
    public byte ColIndex { get; set; }

    /// <summary>
    /// Die Funktion, die auf die Spalte angewendet wird.
    /// </summary>
    [Required]
    public ColumnFunction Function { get; set; }

    /// <summary>
    /// Der ermittelte Typ der Spalte
    /// NotMapped 
    /// </summary>
    [NotMapped]    
    public Type ColumnType
    {
        // This is computed on every access from the type name and IsRequired. It is never cached
        // or stored.
        get { return TypeUtils.ConvertToType(this.ColumnTypeName, this.IsRequired); }        
    }

    /// <summary>
    /// Maximale Länge des Feldes falls gegeben
    /// </summary>
    public int? MaxLength { get; set; }

    /// <summary>
    /// Notwendiges Feld
    /// </summary>
    [Required]
    public bool IsRequired { get; set; }

    /// <summary>
    /// Gibt an, ob dieses Feld der Primärschlüssel ist.
    /// </summary>
    [Required]
    public bool IsPrimaryKey { get; set; }

    /// <summary>
    /// Nur lesen
    /// </summary>
    [Required]
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Ausblenden des Feldes beim bearbeiten
    /// </summary>
    [Required]
    public bool IsHidden { get; set; }

    /// <summary>
    /// Ignoriert das Feld bei der Verarbeitung.
    /// </summary>
    [Required]
    public bool Ignore { get; set; } = false;

    /// <summary>
    /// Gibt die Id des Elternelements zurück.
    /// </summary>
    [Required]
    public int DataSourceId { get; set; }

    /// <summary>
    /// Der Elternknoten.
    /// </summary>
    [NotMapped]
    public DataSource? DataSource { get; set; }

    /// <summary>
    /// Gibt an, ob dieses Feld in der Filterbedingung verwendet wird.
    /// Dann wird auch der Filtereditor angeboten.
    /// </summary>
    [Required]
    public bool? UseForSearch { get; set; } = true;

    /// <summary>
    /// Benutzerdefiniertes Anzeigeformat
    /// </summary>
    [MaxLength(128)]
    public string? CustomFormat { get; set; }
}
