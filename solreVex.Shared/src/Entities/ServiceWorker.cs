using System.ComponentModel.DataAnnotations;

namespace solreVex.Shared.Entities;

/// <summary>
/// A service instance that is identified by Name. It defaults to the machine name and is matched
/// against PrintTrigger.ServiceWorker.
/// </summary>
public class ServiceWorker : INamedEntity
{
    /// <summary>
    /// Database-Id
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// Identifiziert den Namen und damit die Verbindung zum Service.
    /// Wird aus der Konfiguration des Workers übernommen.
    /// </summary>
    [Required, MaxLength(256)]
    public string Name { get; set; } = Environment.MachineName;

    /// <summary>
    /// Gibt an, ob der Worker aktiv ist.
    /// </summary>
    [Required]
    public bool IsActive { get; set; }

    /// <summary>
    /// Anlagedatum des Datensatzes
    /// Wird bei Erstellung gesetzt.
    /// </summary>
    [Required]
    public DateTime CreateDate { get; set; }

    /// <summary>
    /// Zeitpunkt, zu dem der Worker zuletzt gesehen wurde.
    /// </summary>
    [Required]
    public DateTime LastSeen { get; set; }
}
