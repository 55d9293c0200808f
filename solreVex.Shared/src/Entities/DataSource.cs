using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using solreVex.Shared.Conditions;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// Describes a table, view or query on a connection. The same table and schema may appear only once
/// per connection.
/// </summary>
[PrimaryKey(nameof(Id))]
[Index(nameof(TableName), nameof(TableSchema), nameof(DataConnectionId), IsUnique = true)]
public class DataSource : INamedEntity
{
    /// <summary>
    /// Eindeutige Id
    /// </summary>
    [Required]
    public int Id { get; set; }

    /// <summary>
    /// Der Name der Datenquelle
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string Name { get; set; } = "";

    /// <summary>
    /// Der Name der Tabelle oder View
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string TableName { get; set; } = "";

    /// <summary>
    /// Das Schema der Tabelle oder View
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string TableSchema { get; set; } = "";

    /// <summary>
    /// Gibt an, ob die Datenquelle als readonly gekennzeichnet ist.
    /// </summary>
    [Required, DefaultValue(false)]
    public bool IsReadOnly { get; set; } = false;

    /// <summary>
    /// Die von der Datenquelle zu lesenden Spalten.
    /// Falls die TableDefinition mit QueryText gesetzt wurde, sind dies die Projektionen.
    /// </summary>
    public List<ColumnDefinition> Columns { get; set; } = new List<ColumnDefinition>();

    /// <summary>
    /// Der Text der Select-Anweisung.
    /// Wird dieser Text gesetzt, sind die Elemente von Columns die zu benutze Projektionen.
    /// </summary>
    [MaxLength(2048)]
    public string? QueryText { get; set; }

    /// <summary>
    /// Die Definitionen der druckbaren Layouts, welche dieser Datenquelle zugeordnet sind.
    /// </summary>
    [NotMapped]
    public List<PrintLayout> PrintLayouts { get; set; } = new List<PrintLayout>();

    /// <summary>
    /// Der Filter, der auf Datensätze der Datenquelle angewendet wird.
    /// </summary>
    [NotMapped]
    public Condition? FilterCondition { get; set; }

    /// <summary>
    /// Der Filter als JSON.
    /// </summary>
    [MaxLength(1024)]
    public string? FilterConditionText { get; set; }

    /// <summary>
    /// Die Verbindung der Datenquelle.
    /// </summary>
    [NotMapped]
    public DataConnection? DataConnection { get; set; }

    /// <summary>
    /// Die Id der Verbindung der Datenquelle.
    /// </summary>
    [Required]
    public int DataConnectionId { get; set; }

    /// <summary>
    /// Gibt den Namen der Primary-Key Spalte zurück.
    /// </summary>
    [NotMapped]
    public string PrimaryKeyColumnName
    {
        // Returns the first column marked as primary key. With no key column it returns "" instead
        // of null.
        get
        {
            // When more than one column is marked as key, only the first in list order counts.
            // ColIndex is not used here.
            var r = Columns.Where(p => p.IsPrimaryKey).Select(p => p.ColumnName).FirstOrDefault();
            return r ?? "";
        }
    }

    /// <summary>
    /// Gibt an, ob diese Datenquelle auf Basis einer Query ist.
    /// </summary>
    [NotMapped]
    public bool IsQueryBased => !string.IsNullOrWhiteSpace(this.QueryText);

    /// <summary>
    /// Abhängige Druckaufträge.
    /// </summary>
    [NotMapped]
    public List<PrintTrigger> PrintTriggers { get; set; } = new();
}
