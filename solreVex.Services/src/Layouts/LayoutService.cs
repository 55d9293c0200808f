using solreVex.Data.Extern;
using solreVex.Data.System;
using solreVex.Shared;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;
using solreVex.Shared.ViewModels;
using FastReport;
using FastReport.Barcode;
using FastReport.CedxPlugin;
using FastReport.Data;
using FastReport.Export.Image;
using FastReport.Utils;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace solreVex.Services.Layouts
{
    public partial class LayoutService
    {
        /// <summary>
        /// Name of the single zip entry that holds the FRX data; ToByteArray and FromByteArray must
        /// agree on it, or reading a stored layout fails.
        /// </summary>
        private const string ZIP_ENTRY = "layout";
        /// <summary>
        /// Every loaded report has its first data source renamed to this, so expressions like
        /// [PrintData.Column] resolve whatever the source was called before.
        /// </summary>
        private const string DEFAULT_DS_NAME = "PrintData";
        private readonly SystemDbContext _context;
        private readonly ILogger _logger;
        /// <summary>
        /// Definitions removed from a layout during this service's lifetime are kept here, so
        /// re-adding one reuses the same tracked instance instead of creating a second object with
        /// the same Id.
        /// </summary>
        private readonly List<EncodeDefinition> _deletedOnes = [];

        public LayoutService(SystemDbContext context)
        {
            _context = context;
            _logger = Log.ForContext<LayoutService>();

            // Global FastReport settings; they apply process-wide, not just to this instance.
            Config.ReportSettings.ShowProgress = false;
            Config.ReportSettings.ShowPerformance = false;
        }

        /// <summary>
        /// Ensures a layout has a valid fast report where its name is set to the one given within the layout object
        /// and data source set.
        /// </summary>
        /// <param name="layout">The layout with a potential empty report.</param>
        public static async Task EnsureReportIsValidAsync(PrintLayoutDto layout, CancellationToken ct = default)
        {
            // A report with no pages counts as missing and is replaced by a fresh default card
            // report.
            if (layout.Report == null || layout.Report.Pages.Count == 0)
            {
                layout.Report = await CreateReportAsync(layout.Name, layout.DataSource, ct);
            }
        }

        /// <summary>
        /// Creates a standard report with sane defaults for the size and orientation.
        /// Optionally includes a data source.
        /// </summary>
        /// <param name="name">The name of the report.</param>
        /// <param name="dataSource">The optional and the data source which should be connected.</param>
        private static async Task<Report> CreateReportAsync(string name, DataSource? dataSource = null, CancellationToken ct = default)
        {
            Report report = new()
            {
                ReportInfo = { Name = name },
            };

            // Card-sized page: 86 x 54 mm landscape with no margins, so the data band below fills
            // the whole height.
            var page = new ReportPage()
            {
                Name = "Page1",
                Landscape = true,
                PaperWidth = 86,
                PaperHeight = 54,
                BottomMargin = 0,
                LeftMargin = 0,
                RightMargin = 0,
                TopMargin = 0,
            };

            page.Bands.Clear();
            BandCollection bands = page.Bands;

            DataBand band = new()
            {
                Name = "Data1",
                Height = (float)(Units.Centimeters * 5.4)
            };

            bands.Add(band);
            report.Pages.Add(page);

            if (dataSource != null)
            {
                // Binds to the first row of the real table (no key filter), not to dummy data.
                await CreateDataConnectionAsync(report, dataSource, null, dummyData: false, ct);
            }

            return report;
        }

        /// <summary>
        /// Replaces the report's (including its bands) DataSource with a dataview which represents a row inside the db table.
        /// </summary>
        /// <param name="report">The fast report instance.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="primaryKeys">The primary keys values to return.</param>
        public static async Task<int> CreateDataConnectionAsync(Report report, DataSource dataSource, ICollection<PrimaryKey> primaryKeys, CancellationToken ct = default)
        {
            DataProviderBase dataProvider = ProductionDataUtils.BuildDataProvider(dataSource);

            // Take equals the number of keys, so one row per key is expected; an empty collection
            // gives Take 0 and an Or condition with no children.
            var taConfig = new TableAccessDefinition(dataSource, true)
            {
                Take = primaryKeys.Count,
                Skip = 0
            };

            // or conditions
            var filtered = CompositeCondition.Or();

            // Keys are combined with Or, so each key selects its own row rather than all keys
            // narrowing one row.
            foreach (PrimaryKey pk in primaryKeys)
            {
                filtered.AddCondition(SimpleCondition.Equals(pk.Name, pk.Value));
            }

            taConfig.FilterCondition = filtered;

            // get the data using the constructed sql from datasource, where conditions...
            DataTable viewData = await dataProvider.GetViewDataAsync(taConfig, ct);

            return CreateDataConnection(report, viewData);
        }

        /// <summary>
        /// Replaces the report's (including its bands) DataSource with a dataview which represents a row inside the db table.
        /// </summary>
        /// <param name="report">The fast report instance.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="primaryKey">The primary key value to return. If NULL, the db is empty.</param>
        /// <param name="dummyData">Set if dummy data should returned. If true, primaryKey is ignored.</param>
        public static async Task<int> CreateDataConnectionAsync(Report report, DataSource dataSource, PrimaryKey? primaryKey = null, bool dummyData = false, CancellationToken ct = default)
        {
            DataTable viewData;

            if (dummyData)
            {
                // Dummy data is one generated row; the database is not queried at all.
                viewData = dataSource.GetDataTableWithDummyData(1, true);
            }
            else
            {
                DataProviderBase dataProvider = ProductionDataUtils.BuildDataProvider(dataSource);

                var taConfig = new TableAccessDefinition(dataSource, true)
                {
                    Take = 1,
                    Skip = 0
                };

                // Without a key the first row of the table is taken, whatever it is.
                if (primaryKey != null)
                {
                    taConfig.FilterCondition = SimpleCondition.Equals(primaryKey.Name, primaryKey.Value);
                }

                // get the data using the constructed sql from datasource, where conditions...
                viewData = await dataProvider.GetViewDataAsync(taConfig, ct);
            }

            return CreateDataConnection(report, viewData);
        }

        /// <summary>
        /// Registers the data table as the report's only data source, under the name every loaded
        /// layout's first source is renamed to, so its [PrintData.Column] expressions resolve.
        /// </summary>
        /// <param name="report">The fast report instance.</param>
        /// <param name="dataTable">The rows to print.</param>
        /// <returns>The number of newly created data connections.</returns>
        public static int CreateDataConnection(Report report, DataTable dataTable)
        {
            report.Dictionary.DataSources.Clear();
            report.RegisterData(dataTable, DEFAULT_DS_NAME);
            DataSourceBase dataSource = report.GetDataSource(DEFAULT_DS_NAME)!;
            dataSource.Enabled = true;
            foreach (FastReport.Data.Column column in dataSource.Columns)
            {
                column.Alias = column.Name;
            }

            return 1;
        }

        private static byte[] ToByteArray(Stream stream)
        {
            // Rewinds first because the caller has just written the report and left the position
            // at the end.
            stream.Position = 0;
            using var memoryStream = new MemoryStream();
            // The archive must be disposed before ToArray, since the zip central directory is only
            // written on dispose.
            using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, false))
            {
                using var entryStream = archive.CreateEntry(ZIP_ENTRY).Open();
                stream.CopyTo(entryStream);
            }

            return memoryStream.ToArray();
        }

        private static MemoryStream FromByteArray(byte[] data)
        {
            using var memoryStream = new MemoryStream(data);
            using var archive = new ZipArchive(memoryStream, ZipArchiveMode.Read);
            // Throws if the stored data has no entry named ZIP_ENTRY.
            using var entryStream = archive.GetEntry(ZIP_ENTRY)!.Open();

            MemoryStream stream = new();
            entryStream.CopyTo(stream);
            // Rewound so the caller can read the report from the start.
            stream.Position = 0;
            return stream;
        }

        public async Task<PrintLayoutDto?> LoadLayoutAsync(string name, bool duplicate, CancellationToken ct)
        {
            // Returns null when no layout has this name, unlike the id overload, which throws.
            Result<PrintLayout> resultLayout = await _context.GetPrintLayoutAsync(name, ct);
            if (!resultLayout.HasValue)
            {
                return null;
            }

            var layout = await LoadLayoutFileAsync(resultLayout.Value, ct);

            if (duplicate)
            {
                // Id 0 plus Add makes EF insert a new layout row; the name gets " Kopie" so it
                // does not collide with the original's name on save.
                layout.Id = 0;
                layout.Name += " Kopie";

                foreach (var variable in layout.EncodeVariables)
                {
                    // Variables (tracked by the load) are detached, reset to Id 0 and marked Added
                    // so they are copied as new rows for the duplicate.
                    _context.Entry<EncodeVariable>(variable).State = EntityState.Detached;
                    variable.Id = 0;
                    _context.Entry<EncodeVariable>(variable).State = EntityState.Added;
                }

                _context.Add<PrintLayoutDto>(layout);

                foreach (var definition in layout.EncodeDefinitions)
                {
                    // Definitions are shared, not copied: marked Unchanged so only the link to the
                    // new layout is stored.
                    _context.Entry<EncodeDefinition>(definition).State = EntityState.Unchanged;
                }
            }
            else
            {
                _context.Attach<PrintLayoutDto>(layout);
            }

            return layout;
        }

        /// <summary>
        /// Loads the designated layout from the DB and loads the FRX file in memory.
        /// </summary>
        /// <param name="id">The layout's ID.</param>
        /// <param name="duplicate">If set, the returned layout object is a duplicate with a different name and no ID at all.</param>
        /// <param name="ct">An optional cancellation token.</param>
        /// <returns>A fully loaded DTO with a lot of extra data.</returns>
        public async Task<PrintLayoutDto> LoadLayoutAsync(int id, bool duplicate, CancellationToken ct)
        {
            // Id 0 means a new, empty layout; it is tracked as Added and has no report until
            // EnsureReportIsValidAsync runs.
            if (id == 0)
            {
                PrintLayoutDto layout2 = new();
                _context.Add<PrintLayoutDto>(layout2);
                return layout2;
            }

            Result<PrintLayout> resultLayout = await _context.GetPrintLayoutAsync(id, ct);
            if (!resultLayout.HasValue)
            {
                // Unlike the name overload, a missing layout here is an error.
                throw new InvalidDataException(resultLayout.Message);
            }

            var layout = await LoadLayoutFileAsync(resultLayout.Value, ct);

            if (duplicate)
            {
                layout.Id = 0;
                layout.Name += " Kopie";

                foreach (var variable in layout.EncodeVariables)
                {
                    _context.Entry<EncodeVariable>(variable).State = EntityState.Detached;
                    variable.Id = 0;
                    _context.Entry<EncodeVariable>(variable).State = EntityState.Added;
                }

                _context.Add<PrintLayoutDto>(layout);

                foreach (var definition in layout.EncodeDefinitions)
                {
                    _context.Entry<EncodeDefinition>(definition).State = EntityState.Unchanged;
                }
            }
            else
            {
                _context.Attach<PrintLayoutDto>(layout);
            }

            return layout;
        }

        public async ValueTask AddEncodeDefinitionAsync(PrintLayoutDto layout, int definitionId, CancellationToken ct)
        {
            // Already linked: adding again would duplicate the definition in the collection.
            if (layout.EncodeDefinitions.Any(p => p.Id == definitionId))
            {
                return;
            }

            var definition = _deletedOnes.FirstOrDefault(p => p.Id == definitionId);
            if (definition == null)
            {
                var resultDef = await _context.GetEntityViewModelAsync<EncodeDefinition>(definitionId, ct);
                if (!resultDef.HasValue)
                {
                    // An unknown definition id is ignored silently.
                    return;
                }

                EntityViewModel current = resultDef.Value;
                // A stub with only Id and Name; the full entity is not loaded.
                definition = new()
                {
                    Id = current.Id,
                    Name = current.Name
                };
            }

            layout.EncodeDefinitions.Add(definition);
        }

        public void RemoveEncodeDefinition(PrintLayoutDto layout, int definitionId)
        {
            // Throws if the layout has no definition with this id.
            EncodeDefinition definition = layout.EncodeDefinitions.First(p => p.Id == definitionId);
            _deletedOnes.Add(definition);
            layout.EncodeDefinitions.Remove(definition);
        }

        /// <summary>
        /// Tries to load the current layout from the cache folder.
        /// If this is not possible, loads it from the DB.
        /// Also updates the cache, if it changed.
        /// </summary>
        private async Task<PrintLayoutDto> LoadLayoutFileAsync(PrintLayout layout, CancellationToken ct)
        {
            string filePath = GetReportPath(layout.Name);
            FileInfo cacheInfo = new(filePath);
            PrintLayoutDto layoutDto = new(layout);

            // The cache file is valid only when its write time equals the layout's ModifyDate
            // exactly; that time is set below when the cache is written, and an empty file is
            // never trusted.
            if (cacheInfo.Exists && layout.ModifyDate == cacheInfo.LastWriteTime && cacheInfo.Length > 0)
            {
                // local version is up to date
                layoutDto.Report = Report.FromFile(filePath);
            }
            else
            {
                Result<byte[]> resultData = await _context.GetPrintLayoutDataAsync(layout.Id, ct);
                if (!resultData.HasValue)
                {
                    // With no stored data a default report is built, and the cache is not written.
                    layoutDto.Report = await CreateReportAsync(layout.Name, layout.DataSource, ct);
                }
                else
                {
                    byte[] data = resultData.Value;

                    // db version is newer -> update cache
                    using var stream = FromByteArray(data);
                    layoutDto.Report = Report.FromStream(stream);
                    // The cache folder path is relative to the working directory.
                    if (!Directory.Exists("cache"))
                    {
                        Directory.CreateDirectory("cache");
                    }

                    // Rewinds because Report.FromStream has read the stream to its end.
                    stream.Position = 0;
                    using (var file = File.Open(filePath, FileMode.Create))
                    {
                        await stream.CopyToAsync(file, ct);
                    }

                    File.SetCreationTime(filePath, layout.CreateDate);
                    // The write time is set to ModifyDate so the cache check above matches on the
                    // next load.
                    File.SetLastWriteTime(filePath, layout.ModifyDate);
                }
            }

            layoutDto.Report.FileName = layout.Name + ".frx";

            // rename the datasource's name & alias to PrintData
            UpdateDataSourceName(layoutDto.Report);

            // remove outdated thumbnail
            FileInfo imageInfo = new(GetThumbPath(layout.Name));
            // Thumbnails older than the layout are deleted so CreateThumbnailAsync renders them
            // again.
            if (imageInfo.Exists && imageInfo.LastWriteTime < layout.ModifyDate)
            {
                File.Delete(GetThumbPath(layout.Name));
            }

            return layoutDto;
        }

        private static void UpdateDataSourceName(Report report)
        {
            // rename the datasource's name & alias to PrintData
            if (report.Dictionary.DataSources.Count > 0)
            {
                // Only the first data source is renamed; any others keep their names.
                DataSourceBase ds = report.Dictionary.DataSources[0];

                ds.Alias = DEFAULT_DS_NAME;
                ds.Name = DEFAULT_DS_NAME;

                foreach (object? obj in report.AllObjects)
                {
                    if (obj is BarcodeObject barcode)
                    {
                        // Everything before the first dot is replaced, e.g. "Persons.Photo"
                        // becomes "PrintData.Photo"; a value with no dot is left unchanged.
                        barcode.DataColumn = ReplaceDataSourceName(barcode.DataColumn);
                        barcode.Text = ReplaceDataExpression(barcode.Text);
                    }
                    else if (obj is TextObject text)
                    {
                        text.Text = ReplaceDataExpression(text.Text);
                    }
                }
            }
        }

        private static string ReplaceDataSourceName(string expression)
        {
            int idx = expression.IndexOf('.');
            return idx >= 0
                ? DEFAULT_DS_NAME + expression[idx..]
                : expression;
        }

        private static string ReplaceDataExpression(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return expression;
            }

            // Every "[Name." prefix becomes "[PrintData.", e.g. "[Persons.FirstName]" becomes
            // "[PrintData.FirstName]".
            return ReplaceDataSourceNameRegex().Replace(expression, "[PrintData.");
        }

        /// <summary>
        /// Saves the layout to the db and updates the cache, if necessary.
        /// </summary>
        /// <param name="value">The layout to save.</param>
        public async Task<Result<int>> SavePrintLayoutAsync(PrintLayoutDto value, CancellationToken ct)
        {
            try
            {
                // test, if the name is unique first
                int id = await _context.GetEntityIdAsync<PrintLayout>(value.Name, ct);
                // Another layout already has this name; the layout's own id is allowed so it can
                // be saved again under the same name.
                if (id > 0 && value.Id != id)
                {
                    _logger.Error("PrintLayout with name '{name}' already exists.", value.Name);
                    return Result.Error($"PrintLayout with name '{value.Name}' already exists.", 0);
                }

                await EnsureReportIsValidAsync(value, ct);

                // check first if the changes or any local version exists
                var report = value.Report!;
                DateTime reportDate = report.ReportInfo.Modified.ToUniversalTime();
                DateTime layoutDate = value.ModifyDate.ToUniversalTime();

                // save to db first
                bool uploadData = reportDate > layoutDate
                    || value.Id == 0;
                byte[] data = [];
                if (uploadData)
                {
                    // have to upload to server
                    report.SetName(value.Name);

                    using var stream = new MemoryStream();
                    report.Save(stream);
                    data = ToByteArray(stream);
                }

                Result<int> resultLayout = await _context.SavePrintLayoutAsync(value, uploadData, data, ct);
                return resultLayout;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error saving print layout, Message: {msg}", ex.Message);
                // Exceptions are returned as an error result with 0 instead of being thrown.
                return Result.Error(ex.Message, 0);
            }
        }

        public bool LoadLayoutFromFile(PrintLayoutDto layout, string fileName)
        {
            Report report = new();

            // The extension check is case-sensitive, so ".FRX" is rejected.
            if (!fileName.EndsWith(".cedx") && !fileName.EndsWith(".frx"))
            {
                _logger.Error("Unsupported file format '{f}' for loading a layout.", Path.GetExtension(fileName));
                return false;
            }

            try
            {
                if (fileName.EndsWith(".cedx"))
                {
                    CedxImportPlugin plugin = new();
                    plugin.LoadReport(report, fileName);
                }
                else
                {
                    report.Load(fileName);
                }

                // The DTO's Report setter renames the report to the layout's name.
                layout.Report = report;
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error("Error while importing layout: '{msg}'", ex.Message);
                if (ex.InnerException != null)
                {
                    _logger.Error("Error while importing layout (inner Exception): '{msg}'", ex.InnerException.Message);
                }
            }

            return false;
        }

        public static async Task<Stream> CreateThumbnailAsync(PrintLayoutDto layout, PrimaryKey? primaryKey = null, CancellationToken ct = default)
        {
            string cacheFile = GetThumbPath(layout.Name);
            // A cached thumbnail is returned as it is, whatever key is passed.
            if (File.Exists(cacheFile))
            {
                return File.OpenRead(cacheFile);
            }

            Report report = layout.Report;

            // for now just use a png
            var imageExport = new ImageExport()
            {
                Resolution = 96,
                ImageFormat = ImageExportFormat.Png,
                PageNumbers = "1",
                ShowProgress = false,
            };

            if (layout.DataSource == null)
            {
                // Without a data source no image is rendered and nothing is cached.
                return Stream.Null;
            }

            if (primaryKey == null)
            {
                // With no key, one dummy row is rendered, so a preview does not need real data.
                await CreateDataConnectionAsync(report, layout.DataSource, dummyData: true, ct: ct);
            }
            else
            {
                await CreateDataConnectionAsync(report, layout.DataSource, primaryKey, dummyData: false, ct: ct);
            }

            // The report's data connection is replaced as a side effect; the layout's report stays
            // bound to this row afterwards.
            await report.PrepareAsync(ct);
            // The cache folder exists only once a stored layout was loaded.
            Directory.CreateDirectory("cache");
            report.Export(imageExport, cacheFile);
            return File.OpenRead(cacheFile);
        }

        private static string GetReportPath(string name)
        {
            return Path.Combine("cache", name + ".frx");
        }

        private static string GetThumbPath(string name)
        {
            return Path.Combine("cache", name + ".thumb.png");
        }

        /// <summary>
        /// Matches "[" followed by word characters or hyphens and a dot, i.e. the data source
        /// prefix of a bracketed expression.
        /// </summary>
        private static Regex ReplaceDataSourceNameRegex() => new(@"\[[\d\w_-]+\.");
    }
}
