/*
 * Holds the main form's state: the admin flag, grid paging, the chosen data source and layout, and
 * the hardware definition with its printer, encoder and export settings. The name properties
 * return an empty string when nothing is chosen.
 */
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.ViewModels;
using System.Collections.Generic;
using System.Text;

namespace solreVex.Gui.WinForms.Models;

internal sealed class MainFormViewModel
{
    public bool UserIsAdmin { get; set; } = false;

    /// <summary>
    /// Grid pages count from 1, with 10 rows per page by default.
    /// </summary>
    public int CurrentGridPage { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public DataSource? DataSource { get; set; }
    public string DataSourceName => DataSource?.Name ?? "";

    /// <summary>
    /// Stores available PrintLayouts for SDataSource
    /// </summary>
    public ICollection<PrintLayoutViewModel> PrintLayouts { get; internal set; } = new List<PrintLayoutViewModel>();
    public PrintLayoutViewModel SelectedLayout { get; set; }
    public string LayoutName => SelectedLayout?.Name ?? "";
    public HardwareDefinition? HardwareDefinition { get; internal set; }
    /// <summary>
    /// These three return null when HardwareDefinition is null.
    /// </summary>
    public PrinterConfiguration? Printer => HardwareDefinition?.HardwareConfiguration.Printer;
    public EncoderConfiguration? Encoder => HardwareDefinition?.HardwareConfiguration.Encoder;
    public ExportConfiguration? Export => HardwareDefinition?.HardwareConfiguration.Export;
    public ICollection<EncodeDefinition> EncodeDefinitions { get; internal set; } = new List<EncodeDefinition>();
    public ICollection<string> HardwareNames { get; internal set; } = new List<string>();
}
