using FastReport;
using solreVex.Shared.Models;

namespace solreVex.Services.Models;

/// <summary>
///     DTO from solreVex.Shared.Models.PrintLayout, that contains the FastReport.Report as well.
/// </summary>
public class PrintLayoutDto : PrintLayout
{
    /// <summary>
    /// The loaded report for this layout; null until it has been set.
    /// </summary>
    public Report? Report { get; set; }
}
