using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using solreVex.Shared.Conditions;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// An automatic and independent print process.
/// </summary>
public class PrintTrigger : INamedEntity, IModifyTrackedEntity
{
    /// <summary>
    /// Unique Id
    /// </summary>
    [Required, Key]
    public int Id { get; set; }

    /// <summary>
    /// Is this process active?
    /// </summary>
    [Required, DefaultValue(false)]
    public bool Active { get; set; }
    
    /// <summary>
    /// Date and Time of creating
    /// </summary>
    [Required]
    public DateTime CreateDate { get; set; }

    /// <summary>
    /// Date and Time of editing
    /// </summary>
    [Required]
    public DateTime ModifyDate { get; set; }

    /// <summary>
    /// The datasource to be used.
    /// </summary>
    [Required]
    public int DataSourceId { get; set; }

    /// <summary>
    /// Der Datasource
    /// </summary>
    [ForeignKey(nameof(DataSourceId))]
    public DataSource? DataSource { get; set; }

    /// <summary>
    /// Das auszuwertende Feld
    /// </summary>
    [MaxLength(1024)]
    public string? TriggerCondition { get; set; }


    /// <summary>
    /// Der Filter, der auf Datensätze der Datenquelle angewendet wird.
    /// </summary>
    [NotMapped]
    public Condition? FilterCondition { get; set; }

    /// <summary>
    /// The Id of the assigned print layout.
    /// Executed when condition is true.
    /// </summary>
    public int? PrintLayoutId { get; set; }

    /// <summary>
    /// The assigned print layout.
    /// </summary>
    [ForeignKey(nameof(PrintLayoutId))]
    public PrintLayout? PrintLayout { get; set; }

    /// <summary>
    /// The service instance that should execute this process.
    /// </summary>
    [MaxLength(256)]
    public string? ServiceWorker { get; set; }

    /// <summary>
    /// The printer name for execution.
    /// </summary>
    [MaxLength(512)]
    public string? PrinterName { get; set; }

    /// <summary>
    /// Should this process continue if an error occured?
    /// </summary>
    [Required, DefaultValue(false)]
    public bool ContinueOnError { get; set; }

    /// <summary>
    /// Should this process reset the condition field, so it will wait for a new true condition?
    /// </summary>
    [Required, DefaultValue(false)]
    public bool ResetTrigger { get; set; }

    /// <summary>
    /// Time intervall for retrying if an error happens.
    /// </summary>
    [Required, DefaultValue(10)]
    public int PollingIntervall { get; set; } = 10;

    /// <summary>
    /// Eindeutiger Name des PrintTriggers.
    /// Wird verwendet, um zu verhindern, dass zwei Print-Prozesse 
    /// gleichzeitig denselben Datensatz bearbeiten.
    /// </summary>
    [Required, MaxLength(128)]
    public string Name { get; set; } = "";

    /// <summary>
    /// Sets by the Executor at start and end of this Trigger.
    /// </summary>
    public DateTime LastExecution { get; set; }
}
