/*
 * Log record of one print job. It stores layout, data source and printer as plain strings rather
 * than foreign keys, and has non-unique indexes on PrintLayout and PrinterName for lookups.
 */
using System.ComponentModel.DataAnnotations;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;


[PrimaryKey(nameof(Id))]
[Index(nameof(PrintLayout), IsUnique = false)]
[Index(nameof(PrinterName), IsUnique = false)]
public class PrintLogEntry
{
    [Required]
    public int Id { get; set; }

    /// <summary>
    /// Defaults to UTC when the object is constructed, not when the row is inserted.
    /// </summary>
    [Required]
    public DateTime TimeStamp { get; set; } = DateTime.UtcNow;
    public int JobNo { get; set; }
    public string? Message { get; set; }

    [MaxLength(128)]
    public string? Level { get; set; }
    public string? Exception { get; set; }

    [MaxLength(128)]
    public string? HostName { get; set; }

    [MaxLength(128)]
    public string? UserName { get; set; }

    [MaxLength(128)]
    public string? PrinterName { get; set; }

    /// <summary>
    /// This is the layout name as text, so the index above covers this string column.
    /// </summary>
    [MaxLength(128)]
    public string? PrintLayout { get; set; }

    [MaxLength(64)]
    public string? DataSource { get; set; }

    [MaxLength(512)]
    public string? PrimaryKeys { get; set; }
}
