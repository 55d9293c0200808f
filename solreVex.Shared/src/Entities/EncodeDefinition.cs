using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// A named encoding template whose fields are stored as JSON in Definition. Name is unique.
/// </summary>
[PrimaryKey(nameof(Id))]
[Index(nameof(Name), IsUnique = true)]
public class EncodeDefinition : INamedEntity
{
    /// <summary>
    /// Id is the primary key.
    /// </summary>
    [Required]
    public int Id { get; set; }

    /// <summary>
    /// Unique Name of DataTemplate
    /// </summary>
    [Required, MaxLength(64), MinLength(1)]
    public string Name { get; set; } = "";

    /// <summary>
    /// Layouts, die dieses Datenvorlage enthalten.
    /// </summary>
    [NotMapped]
    public ICollection<PrintLayout>? PrintLayouts { get; set; }

    /// <summary>
    /// JSON with Custom FieldDefinition
    /// </summary>
    [Required]
    public string Definition { get; set; } = "";
    
}
