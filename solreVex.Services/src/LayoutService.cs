using solreVex.ProductionData;
using solreVex.Services.Models;
using solreVex.Shared.Models;
using FastReport;
using FastReport.Table;
using FastReport.Utils;
using Mapster;
using MapsterMapper;
using System.Data;
using System.IO.Compression;
using FastReport.CedxPlugin;
using FastReport.Design;
using Microsoft.EntityFrameworkCore;
using solreVex.SystemData;

namespace solreVex.Services
{
    /// <summary>
    /// Layout Service class to handle operations with print layouts.
    /// </summary>
    public class LayoutService
    {
        private const string ZIP_ENTRY = "layout";
        private const string CACHE_DIR = "cache";

        private readonly SystemDbContext _context;
        private readonly Mapper _mapper;
        private readonly Serilog.ILogger _logger;

        /// <summary>
        /// Constructor of Layout Service, sets needed variables.
        /// </summary>
        /// <param name="context">dependency injected data base context</param>
        public LayoutService(SystemDbContext context)
        {
            _context = context;
            _mapper = new Mapper();
            _logger = Serilog.Log.ForContext<LayoutService>();
        }

        /// <summary>
        /// Checks if a specified layout exists.
        /// </summary>
        /// <param name="name">name of the layout</param>
        /// <returns></returns>
        private bool Exists(string name)
        {
            return _context.PrintLayouts.Any(p => p.Name == name);
        }

        /// <summary>
        /// Creates an empty report with a given dataSource.
        /// </summary>
        /// <param name="name">name of the report</param>
        /// <param name="dataSource">dataSource of the report</param>
        /// <returns>new report</returns>
        public static Report CreateReport(string name, DataSource dataSource)
        {
            Report report = new() { ReportInfo = { Name = name } };
            // Page of 86 x 54 mm with no margins, the ID card size; the single data band below is
            // 5.4 cm high so one record fills one card.
            ReportPage page1 = new() { Name = "Page1", Landscape = true, PaperWidth = 86, PaperHeight = 54, BottomMargin = 0, LeftMargin = 0, RightMargin = 0, TopMargin = 0 };
            // Removes any default bands so the page holds only the data band added below.
            page1.Bands.Clear();
            BandCollection bands = page1.Bands;

            DataBand data = new() { Name = "Data1", Height = (float)(Units.Centimeters * 5.4) };
            bands.Add(data);

            report.Pages.Add(page1);
            CreateDataConnection(report, dataSource, null);

            return report;
        }

        public static int CreateDataConnection(Report report, DataSource dataSource, PrimaryKey? primaryKey = null)
        {
            using MsSqlProdDbContext context = new(dataSource);

            // Fetches exactly one row; the report is bound to a single record of production data.
            TableAccessDefinition definition = new(dataSource, true)
            {
                Take = 1,
                Skip = 0
            };

            // Without a primary key the first row returned by the query is used.
            if (primaryKey is not null)
            {
                FilterCondition? filter = primaryKey.BuildFilterCondition(dataSource.Columns);
                // When the key column is not among the data source columns, no connection is
                // created and 0 is returned.
                if (filter is null)
                {
                    Serilog.Log.Error("Column {name} not found", primaryKey.Name);
                    return 0;
                }
                definition.FilterConditions.Add(filter);
            }

            DataTable dataTable = context.SelectQuery(definition);

            return CreateDataConnection(report, dataTable, dataSource.Name);
        }

        /// <summary>
        /// Registers a new data source/connection with the given data table as source.
        /// </summary>
        /// <param name="report">report to create datasource in</param>
        /// <param name="dataTable">source data table for report values</param>
        /// <param name="dataSourceName">name of the database table as source for the report</param>
        /// <returns>amount of newly created data connections</returns>
        public static int CreateDataConnection(Report report, DataTable dataTable, string dataSourceName)
        {
            DataSet set = new("Default DataSet");
            set.Tables.Add(dataTable);
            // Existing data sources are removed so the report is bound only to this table.
            report.Dictionary.DataSources.Clear();
            AddDataSource(report, dataSourceName, dataTable);

            return 1;
        }

        private static void AddDataSource(Report report, string name, DataTable table)
        {
            // Dots are stripped from the name, so a schema-qualified name such as "dbo.Cards" is
            // registered as "dboCards".
            string newName = name.Replace(".", "");
            report.RegisterData(table, newName);
            FastReport.Data.DataSourceBase dataSource = report.GetDataSource(newName);
            // Registered sources are enabled explicitly so their columns are available to report
            // objects.
            dataSource.Enabled = true;
            foreach (FastReport.Data.Column column in dataSource.Columns)
            {
                // Aliases are set to the raw column names so report expressions use the database
                // column names.
                column.Alias = column.Name;
            }
        }

        /// <summary>
        /// Converts a Stream into a byte array (for storing in the database)
        /// </summary>
        /// <param name="stream">Stream to be converted</param>
        /// <returns>byte array</returns>
        private static byte[] ToByteArray(Stream stream)
        {
            // Rewinds the input so the whole layout is stored even if the caller has already read
            // or written the stream.
            stream.Position = 0;
            using (MemoryStream ms = new())
            {
                // The archive must be disposed before ms.ToArray(), since the zip central
                // directory is only written on dispose; reading earlier gives an incomplete
                // archive.
                using (ZipArchive zip = new(ms, ZipArchiveMode.Create))
                {
                    using Stream stream2 = zip.CreateEntry(ZIP_ENTRY).Open();
                    stream.CopyTo(stream2);
                }

                return ms.ToArray();
            }
        }
        /// <summary>
        /// Converts a byte array into a MemoryStream (for loading from the database)
        /// </summary>
        /// <param name="data">byte array to be converted</param>
        /// <returns>MemoryStream</returns>
        private static MemoryStream FromByteArray(byte[] data)
        {
            using MemoryStream stream = new(data);
            using ZipArchive zip = new(stream, ZipArchiveMode.Read);
            using Stream stream2 = zip.GetEntry(ZIP_ENTRY).Open();
            MemoryStream ms = new();
            stream2.CopyTo(ms);
            // Rewinds so the caller reads the decompressed layout from the start.
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Gets a print layout from the database by a given name.
        /// </summary>
        /// <param name="name">name of the print layout</param>
        /// <returns>the print layout</returns>
        public PrintLayoutDto? GetLayout(string name)
        {
            PrintLayoutDto? layout = _context.PrintLayouts.Where(p => p.Name == name).Include(p => p.ExternalFunctions).ThenInclude(p => p.Variables).Select(p => new PrintLayoutDto()

            {
                Id = p.Id,
                Hidden = p.Hidden,
                Name = p.Name,
                Description = p.Description,
                ModifyDate = p.ModifyDate,
                CreateDate = p.CreateDate,
                DataSourceId = p.DataSourceId,
                ExternalFunctions = p.ExternalFunctions,
                FeedCardBeforePrint = p.FeedCardBeforePrint,
                Category = p.Category,
                PrintDelay = p.PrintDelay,
            }).FirstOrDefault();

            if (layout is null)
            {
                return null;
            }

            return LoadLayoutFile(layout);           
        }

        /// <summary>
        /// Gets a print layout from the database by a given id.
        /// </summary>
        /// <param name="layoutId">id of the print layout</param>
        /// <returns>the print layout</returns>
        public PrintLayoutDto? GetLayout(int layoutId)
        {
            PrintLayoutDto? layout = _context.PrintLayouts.Where(p => p.Id == layoutId).Include(p => p.ExternalFunctions).ThenInclude(p => p.Variables).Select(p => new PrintLayoutDto()

            {
                Id = p.Id,
                Hidden = p.Hidden,
                Name = p.Name,
                Description = p.Description,
                ModifyDate = p.ModifyDate,
                CreateDate = p.CreateDate,
                DataSourceId = p.DataSourceId,
                ExternalFunctions = p.ExternalFunctions,
                FeedCardBeforePrint = p.FeedCardBeforePrint,
                Category = p.Category,
                PrintDelay = p.PrintDelay
            }).FirstOrDefault();

            if (layout is null)
            {
                return null;
            }

            return LoadLayoutFile(layout);
        }

        private PrintLayoutDto? LoadLayoutFile(PrintLayoutDto layout)
        {
            if (layout.DataSourceId is not null)
            {
                layout.DataSource = _context.GetDataSource((int)layout.DataSourceId);
            }

            // Cache files are keyed by layout name only, so two layouts can never share a name
            // without overwriting each other's cache.
            string localPath = Path.Combine(CACHE_DIR, layout.Name + ".frx");
            if (Directory.Exists(CACHE_DIR) && File.Exists(localPath))
            {
                DateTime fileModDate = File.GetLastWriteTime(localPath);
                // The cached file is used only when no row with this name has a ModifyDate at or
                // after the file's write time; a layout changed in the database after the file was
                // written forces a reload and a rewrite of the cache.
                if (!_context.PrintLayouts.Any(p => p.Name == layout.Name && p.ModifyDate >= fileModDate))
                {
                    layout.Report = FastReport.Report.FromFile(localPath);
                    layout.Report.FileName = layout.Name + ".frx";
                    return layout;
                }
            }

            using MemoryStream file = FromByteArray(_context.PrintLayouts.Where(p => p.Name == layout.Name).Select(p => p.Data).First());
            layout.Report = FastReport.Report.FromStream(file);
            layout.Report.FileName = layout.Name + ".frx";
                
            // cache layout on disk
            if (!Directory.Exists(CACHE_DIR))
            {
                Directory.CreateDirectory(CACHE_DIR);
            }

            // FromStream has read the stream to its end, so it is rewound before the same bytes
            // are copied into the cache file.
            file.Position = 0;
            using FileStream fs = File.Open(localPath, FileMode.Create);
            file.CopyTo(fs);

            return layout;
        }

        /// <summary>
        /// Deletes a print layout by its name.
        /// </summary>
        /// <param name="name">name of the print layout</param>
        /// <returns>amount of deleted rows, 0 if layout not found</returns>
        public int DeleteLayout(string name)
        {
            // FirstOrDefault yields 0 when no layout has this name, which is treated as not found
            // below.
            int id = _context.PrintLayouts.Where(p => p.Name == name).Select(p => p.Id).FirstOrDefault();
            if (id == 0)
            {
                return 0;
            }

            // A layout still referenced by any print trigger is refused with an exception instead
            // of being deleted.
            if (_context.PrintTriggers.Any(p => p.PrintLayoutId == id))
            {
                _logger.Error("Das Drucklayout mit dem Namen '{name}' kann nicht gelöscht werden, da es noch in mindestens einem Trigger benutzt wird.", name);
                throw new InvalidOperationException("Das Drucklayout mit dem Namen '" + name + "' kann nicht gelöscht werden, da es noch in mindestens einem Trigger benutzt wird.");
            }

            // ExecuteDelete runs directly in the database without the change tracker, so no
            // SaveChanges call is needed and tracked entities are not updated.
            int rowsAffected = _context.PrintLayouts.Where(p => p.Id == id).ExecuteDelete();
            if (rowsAffected > 0)
            {
                _logger.Debug("Successfully deleted DataSource with name '{0}', {1} rows affected in Database.", name, rowsAffected);
            }
            else
            {
                _logger.Warning("No changes were made to the Database, while trying to delete DataSource with name '{0}'.", name);
            }

            return rowsAffected;
        }

        /// <summary>
        /// Loads a layout from a given file, located at: filename
        /// </summary>
        /// <param name="layout">print layout</param>
        /// <param name="fileName">full path to a .frx or .cedx file</param>
        /// <returns>if layout was loaded successfully</returns>
        public bool LoadLayoutFromFile(PrintLayoutDto layout, string fileName)
        {
            Report report = new();
            // Only .cedx and .frx are accepted; the extension check is case-sensitive, so ".FRX"
            // is rejected.
            if (!fileName.EndsWith(".cedx") && !fileName.EndsWith(".frx"))
            {
                _logger.Error("Unsupported file format '{f}' for loading a layout.", Path.GetExtension(fileName));
                return false;
            }

            try
            {
                if (fileName.EndsWith(".cedx"))
                {
                    // .cedx files are converted through the import plugin into the FastReport
                    // model.
                    new CedxImportPlugin().LoadReport(report, fileName);
                }
                else if (fileName.EndsWith(".frx"))
                {
                    report.Load(fileName);
                }

                // The layout's report is replaced only after a successful load; on failure it
                // keeps its previous value.
                layout.Report = report;
                return true;
            }
            catch (Exception e)
            {
                // Exceptions are logged and reported as false instead of being passed to the
                // caller.
                _logger.Error("Error while importing layout: '{msg}'", e.Message);
                if (e.InnerException is not null)
                {
                    _logger.Error("Error while importing layout (inner Exception): '{msg}'", e.InnerException.Message);
                }
            }

            return false;
        }
    }
}
