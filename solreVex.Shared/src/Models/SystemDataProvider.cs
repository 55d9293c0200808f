/*
 * Lists the database kinds available for system data, each with a display label.
 */
using System.ComponentModel.DataAnnotations;

namespace solreVex.Shared.Models;

public enum SystemDataProvider
{
    [Display(Name = "SQLite")]
    SqLite,

    [Display(Name = "Microsoft SQL Server")]
    MsSql
}
