/*
 * Lists the database kinds available for production data, each with a human-readable display
 * label.
 */
using System.ComponentModel.DataAnnotations;

namespace solreVex.Shared.Models;

public enum ProdDataProvider
{
    [Display(Name = "SQLite")]
    SqLite,

    [Display(Name = "Microsoft SQL Server")]
    MsSql,

    [Display(Name = "AEOS")]
    AeosMsSql
}
