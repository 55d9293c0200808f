/*
 * Extends the stored print layout with an in-memory FastReport report and read-only flags derived
 * from its encode definitions and external functions. The copy constructor takes over each field
 * from a loaded layout.
 */
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;
using FastReport;

namespace solreVex.Services.Layouts;

public class PrintLayoutDto : PrintLayout
{
    private Report? _report;

    public PrintLayoutDto(PrintLayout p)
    {
        Id = p.Id;
        Hidden = p.Hidden;
        Name = p.Name;
        Description = p.Description;
        ModifyDate = p.ModifyDate;
        CreateDate = p.CreateDate;
        DataSourceId = p.DataSourceId;
        DataSource = p.DataSource;
        ExternalFunctions = p.ExternalFunctions;
        Category = p.Category;
        EncodeDefinitions = p.EncodeDefinitions;
        EncodeVariables = p.EncodeVariables;
    }

    public PrintLayoutDto() { }

    public Report? Report
    {
        get { return _report; }
        set
        {
            if (value != null)
            {
                // The report's internal name is overwritten with the layout's Name, so Name must
                // be set before assigning Report.
                value.ReportInfo.Name = Name;
            }

            _report = value;
        }
    }

    public bool HasEncoding => EncodeDefinitions.Count > 0;

    /// <summary>
    /// A null ExternalFunctions collection counts as having no pre- or post-print functions.
    /// </summary>
    public bool HasPrePrintExternalFunctions => ExternalFunctions != null ? ExternalFunctions.Any(f => f.Target == Target.BeforePrint) : false;

    public bool HasPostPrintExternalFunctions => ExternalFunctions != null ? ExternalFunctions.Any(f => f.Target == Target.AfterPrint) : false;
}
