using System;
using FastReport.Data;
using GardaRio.Layout;
using FastReport.Design;
using GardaRio.Layout.Models.Data;
using FastReport.CedxPlugin.Mapping;
using GardaRio.Layout.Models;
using GardaRio.Layout.Models.Element;

namespace FastReport.CedxPlugin
{
    /// <summary>
    /// The main import plugin class.
    /// </summary>
    public class CedxImportPlugin : ImportPlugin
    {
        private readonly Parser _parser = new Parser();

        /// <summary>
        /// Initializes a new instance of the <see cref="CedxImportPlugin"/> class for import plugin registration.
        /// </summary>
        public CedxImportPlugin()
        {
            Filter = "GardaRio Template (*.cedx)|*.cedx";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CedxImportPlugin"/> class.
        /// </summary>
        /// <param name="designer">The Designer instance.</param>
        public CedxImportPlugin(Designer designer) : base(designer)
        {
            Filter = "GardaRio Template (*.cedx)|*.cedx";
        }

        /// <inheritdoc/>
        public override void LoadReport(Report report, string filename)
        {
            var template = _parser.ParseFile(filename);
            Map(template, report);
        }

        /// <inheritdoc/>
        public override void LoadReport(Report report, System.IO.Stream file)
        {
            var template = _parser.ParseFile(file);
            Map(template, report);
        }

        private static void Map(Template template, Report report)
        {
            // Only the first layout is imported.
            var layout = template.Layouts[0];

            // load pages and their elements
            report.Pages.Clear();
            foreach (var page in layout.Pages)
            {
                report.Pages.Add(CreateReportPage(template, page));
            }

            // load datasources or data columns
            foreach (var column in template.DatabaseColumns)
            {
                // Columns sharing a DatabaseName are collected into one data source, created on
                // first use.
                // Named without the database prefix, as the objects' expressions name it.
                var sourceName = Utils.SanitizeDatabaseName(column.DatabaseName);
                var dataSource = (TableDataSource?)report.Dictionary.FindByName(sourceName);

                if (dataSource == null)
                {
                    dataSource = new TableDataSource { Name = sourceName };
                    report.Dictionary.AddChild(dataSource);
                }

                ColumnCollection datasourceColumns = dataSource.Columns;
                Column datasourceColumn = new Column { Name = column.ColumnName };
                // A "s:" prefix maps to the System namespace, so "s:String" resolves to
                // System.String. Type.GetType returns null for a name it cannot resolve.
                datasourceColumn.DataType = Type.GetType(column.DataType.Replace("s:", "System."));
                datasourceColumns.Add(datasourceColumn);
            }
        }

        private static ReportPage CreateReportPage(Template template, LayoutPage layout)
        {
            var reportPage = new ReportPage
            {
                Name = layout.DisplayName,
                Landscape = layout.Landscape,
                PaperWidth = layout.Landscape ? template.CardWidthMillimeters : template.CardHeightMillimeters,
                PaperHeight = layout.Landscape ? template.CardHeightMillimeters : template.CardWidthMillimeters,

                //reset page margins to 0
                BottomMargin = 0,
                TopMargin = 0,
                LeftMargin = 0,
                RightMargin = 0
            };

            DataBand dataBand = new DataBand
            {
                Width = layout.Landscape ? template.CardWidth : template.CardHeight,
                Height = layout.Landscape ? template.CardHeight : template.CardWidth,
                Name = "DataBand1"
            };

            reportPage.Bands.Add(dataBand);

            foreach (PageElement element in layout.Elements)
            {
                var frElement = Mapper.Map(element);

                // ignore items out of bounds
                if (frElement.Top >= dataBand.Height || frElement.Left >= dataBand.Width)
                {
                    continue;
                }

                // items are trimmed only left and top and not the other way round
                // move element with negative top to the top
                if (frElement.Top < 0)
                {
                    // Keeps only the visible part: Top -10 with Height 30 becomes Top 0, Height
                    // 20. A zero height means "fill", so it takes the full band height.
                    var dif = frElement.Height == 0 ? dataBand.Height : frElement.Height + frElement.Top;
                    frElement.Top = 0;
                    frElement.Height = dif;
                }

                // move element with negative left to the left
                if (frElement.Left < 0)
                {
                    var dif = frElement.Width == 0 ? dataBand.Width : frElement.Width + frElement.Left;
                    frElement.Left = 0;
                    frElement.Width = dif;
                }

                // CheckBoxes have width and height set to 0
                if (frElement.Width == 0)
                {
                    frElement.Width = dataBand.Width;
                }

                if (frElement.Height == 0)
                {
                    frElement.Height = dataBand.Height;
                }

                // trim items width and height
                if (frElement.Width + frElement.Left > dataBand.Width)
                {
                    // Band width 300, Left 250, Width 100 gives Width 50.
                    frElement.Width = dataBand.Width - frElement.Left;
                }

                if (frElement.Height + frElement.Top > dataBand.Height)
                {
                    frElement.Height = dataBand.Height - frElement.Top;
                }

                dataBand.AddChild(frElement);
            }

            return reportPage;
        }
    }
}
