using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// An external function with a unique name, loaded from Assembly and linked to a layout through
/// PrintLayoutId.
/// </summary>
[PrimaryKey(nameof(Id))]
[Index(nameof(Name), IsUnique = true)]
public sealed class ExternalFunction : INamedEntity
{
    /// <summary>
    /// Eindeutige Id
    /// </summary>
    [Required]
    public int Id { get; set; }
    /// <summary>
    /// Der Name der Funktion
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string Name { get; set; } = "";
    /// <summary>
    /// Das Ziel der Funktion
    /// </summary>
    [Required]
    public Target Target { get; set; } = 0;
    /// <summary>
    /// Die Assembly, die die Funktion bereitstellt
    /// </summary>
    [Required, MaxLength(1024)]
    public string Assembly { get; set; } = "";
    
    /// <summary>
    /// This is not mapped, so it must be filled by hand. Only PrintLayoutId is stored.
    /// </summary>
    [NotMapped]
    public PrintLayout? PrintLayout { get; set; }
    
    /// <summary>
    /// PrintLayoutId is optional: null points to no layout.
    /// </summary>
    public int? PrintLayoutId { get; set; }
    /// <summary>
    /// Holds the mappings of the function's inputs.
    /// </summary>
    public IList<ExternalFunctionMapping>? Variables { get; set; }
}
