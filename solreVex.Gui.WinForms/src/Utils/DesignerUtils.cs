using solreVex.Services.Layouts;
using solreVex.Shared.Models;

namespace solreVex.Gui.WinForms.Utils;

/// <summary>
/// Opens the report engine's preview and designer on a layout's report.
/// </summary>
internal static class DesignerUtils
{
    /// <summary>
    /// Fills the layout's report with the rows of the given keys (one card per row) and shows the
    /// engine's preview.
    /// </summary>
    public static async Task PreviewReportAsync(PrintLayoutDto layout, List<PrimaryKey> keys, CancellationToken ct)
    {
        await LayoutService.EnsureReportIsValidAsync(layout, ct);
        var report = layout.Report!;

        if (layout.DataSource != null)
            await LayoutService.CreateDataConnectionAsync(report, layout.DataSource, keys, ct);

        await report.PrepareAsync(ct);
        report.ShowPrepared();
    }

    /// <summary>
    /// Opens the engine's designer on the layout's report, with one row of sample data of the
    /// layout's data source registered so its columns can be placed.
    /// </summary>
    public static async Task EditReportAsync(PrintLayoutDto layout, bool modal, CancellationToken ct)
    {
        await LayoutService.EnsureReportIsValidAsync(layout, ct);
        var report = layout.Report!;

        if (layout.DataSource != null)
            await LayoutService.CreateDataConnectionAsync(report, layout.DataSource, dummyData: true, ct: ct);

        report.Design(modal);
    }
}
