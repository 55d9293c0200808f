using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Shared.Entities;

/// <summary>
/// A field to fill on a layout. Each FieldName may occur only once per layout, and every variable
/// also points to an encode definition.
/// </summary>
[PrimaryKey(nameof(Id))]
[Index(nameof(PrintLayoutId), nameof(FieldName), IsUnique = true)]
[Index(nameof(EncodeDefinitionId))]
public class EncodeVariable
{
    /// <summary>
    /// Id is the primary key.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Foreign Key to the Printlayout this variable belongs to.
    /// </summary>
    [Required]
    public int PrintLayoutId { get; set; }

    /// <summary>
    /// Navigation that is resolved through PrintLayoutId.
    /// </summary>
    [ForeignKey(nameof(PrintLayoutId))]
    public PrintLayout? PrintLayout { get; set; }

    /// <summary>
    /// Foreign Key to the Encodedefinition this variable belongs to.
    /// </summary>
    [Required]
    public int EncodeDefinitionId { get; set; }

    /// <summary>
    /// Navigation that is resolved through EncodeDefinitionId.
    /// </summary>
    [ForeignKey(nameof(EncodeDefinitionId))]
    public EncodeDefinition? EncodeDefinition { get; set; }

    /// <summary>
    /// AliasName of the field. (Name to use on layout)
    /// </summary>
    [Required, MaxLength(128)]
    public string FieldName { get; set; } = "";

    /// <summary>
    /// Type of the variable (e.g. 'Int32', 'Double', 'String'...)
    /// </summary>
    [Required, MaxLength(128)]
    public string FieldType { get; set; } = "";

    /// <summary>
    /// Value of the field. Is null if no fixed value is assigned.
    /// </summary>
    [MaxLength(1024), DefaultValue(null)]
    public string? FieldValue { get; set; }

    /// <summary>
    /// Can this variable be changed by the user during printing?
    /// </summary>
    [Required, DefaultValue(false)]
    public bool IsFixedData { get; set; }
    
    /// <summary>
    /// Which keyboard should be used to input this field?
    /// </summary>
    [Required, DefaultValue(InputDataType.Decimal)]
    public InputDataType InputDataType { get; set; }
    
    /// <summary>
    /// Swap the beginn with the end to be inputed by keypad  
    /// </summary>
    [Required, DefaultValue(false)]
    public bool ReverseInput { get; set; }
}
