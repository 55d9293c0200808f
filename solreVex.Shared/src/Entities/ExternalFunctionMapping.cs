/*
 * Entity that maps one named field to an ExternalFunction through ExternalFunctionId. The unique
 * index on Name and ExternalFunctionId lets each name occur only once per function.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

[PrimaryKey(nameof(Id))]
[Index(nameof(Name), nameof(ExternalFunctionId), IsUnique = true)]
public sealed class ExternalFunctionMapping : INamedEntity
{
    public int Id { get; set; }
    [Required, MaxLength(256)]
    public string Name { get; set; } =""; // der Name des anderen Feldes
    [Required]
    public MappingType Type { get; set; }
    [MaxLength(1024)]
    public string? Value { get; set; } // konstant oder leer
    
    [NotMapped]
    public ExternalFunction? ExternalFunction { get; set; }
    
    /// <summary>
    /// This key is the persisted link, because the ExternalFunction navigation above is NotMapped.
    /// </summary>
    public int ExternalFunctionId { get; set; }
}
