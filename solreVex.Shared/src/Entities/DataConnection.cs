using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// Holds a named database connection. Name is unique across all connections, and each connection
/// owns its data sources through DataConnectionId.
/// </summary>
[PrimaryKey(nameof(Id))]
[Index(nameof(Name), IsUnique = true)]
public class DataConnection : INamedEntity, IModifyTrackedEntity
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
    /// Der Name der Verbindung
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string Name { get; set; } = "";

    /// <summary>
    /// Der Anbieter (SQL)
    /// </summary>
    [Required]
    public DataProvider Provider { get; set; } = DataProvider.MsSql;

    /// <summary>
    /// Der Verbindungsstring der Datenquelle
    /// </summary>
    [Required, MaxLength(1024), MinLength(1)]
    public string ConnectionString { get; set; } = "";

    /// <summary>
    /// Gibt an, ob diese Datenquelle nicht in der Auswahl erscheint.
    /// </summary>
    [Required]
    public bool Hidden { get; set; } = false;

    /// <summary>
    /// Die Datenquellen dieser Verbindung.
    /// </summary>
    public List<DataSource> DataSources { get; set; } = new List<DataSource>();
}
