/*
 * Describes a print layout for selection lists, with optional category, description and data
 * source details.
 */
using solreVex.Shared.Entities;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace solreVex.Shared.ViewModels;

public sealed class PrintLayoutViewModel
{
    public PrintLayoutViewModel(int id, string name)
    {
        Id = id;
        Name = name;
    }

    public string Name { get; set; }
    /// <summary>
    /// Layouts with Id above zero are indented with " - ", so Id 3 "Card" shows as " - Card"; Id 0
    /// or below shows the plain name.
    /// </summary>
    public string ListName => Id > 0 ? " - " + Name : Name;
    public int Id { get; set; }
    public string? Category { get; set; }
    public string? Description { get; set; }
    public int? DataSourceId { get; set; }
    public string? DataSourceName { get; set; }
    public bool HasEncodings { get; set; }
}
