/*
 * Runs a polling loop for one print trigger id. It loads the trigger row and, once, its layout
 * name and data source, then starts the print queue on a background task. While the trigger is
 * active, each pass records the execution time, calls CheckForJobs and sleeps for the polling
 * interval; while it is inactive, each pass waits 10 seconds. The trigger row is reloaded at the
 * end of every pass, so changes to Active and to the interval take effect. Cancellation ends the
 * loop and waits for the queue, while any failure returns at once.
 */
using System.Data;
using solreVex.ExternalFunctions;
using solreVex.ProductionData;
using solreVex.Services.Models;
using solreVex.Shared.Models;
using solreVex.SystemData;
using Serilog;

namespace solreVex.Services;

public partial class TriggerService
{
    private HashSet<int> _keyCache = new();
    private string _layoutName = "";
    private string _dataSourceName = "";

    private DataSource? _dataSource;
    /// <summary>
    /// Limited to one row, with Take 1 and Skip 0.
    /// </summary>
    private TableAccessDefinition? _access;
    private PrintTrigger? _triggerModel;
    private readonly int _triggerId;
    private readonly ILogger _logger;
    private Task _printJobQueueTask;

    public TriggerService(int triggerId)
    {
        _triggerId = triggerId;
        _logger = Log.ForContext<TriggerService>();
    }

    public void Run(CancellationToken token)
    {
        // The model is loaded here only on the first Run. Later reloads happen at the end of each
        // pass.
        if (_triggerModel is null)
        {
            if (!LoadTriggerModel())
            {
                return;
            }
        }

        // Metadata is loaded once per Run, so later changes to the trigger's layout or data source
        // are not picked up inside the loop.
        if (!LoadMetadata(_triggerModel))
        {
            return;
        }
        
        // The queue starts only after the model and metadata have loaded, and it receives the same
        // token.
        _printJobQueueTask = Task.Run(() => PrintQueue.RunQueue(token), token);
        
        while (true)
        {
            if (token.IsCancellationRequested)
            {
                Log.Warning("Cancellation requested for trigger with id '{0}'.", _triggerId);
                break;
            }

            if (_triggerModel.Active)
            {
                // execute
                try
                {
                    UpdateExecutionTime(DateTime.Now);

                    // A false result ends Run without waiting for the queue task.
                    if (!CheckForJobs(token))
                    {
                        return;
                    }
                }
                catch (SqlParseException sEx)
                {
                    _logger.Error(sEx, "Error while parsing SQL query in trigger.");
                    return;
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Error while running trigger.");
                    _logger.Error(ex.Message);
                    return;
                }
     
                if (!token.IsCancellationRequested)
                {
                    // The sleep is at least one second: an interval of 0 gives 1000 ms and an
                    // interval of 5 gives 5000 ms.
                    Thread.Sleep(Math.Max(_triggerModel.PollingIntervall, 1) * 1000);
                }
            }
            else if (!token.IsCancellationRequested)
            {
                if (!_triggerModel.Active)
                {
                    Thread.Sleep(10000);
                }
            }
            
            // Reloading picks up changes to Active and the interval. A deleted trigger row ends
            // Run.
            if (!LoadTriggerModel())
            {
                return;
            }
        }

        // the loop ended because of token cancellation: wait for the print queue to finish

        try
        {
            if (_printJobQueueTask is not null && !_printJobQueueTask.IsCompleted)
            {
                // Errors while waiting for the queue are logged and end Run.
                _printJobQueueTask.Wait(token);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Error while closing print-queue.");
            _logger.Error(ex.Message);
            return;
        }
    }
    
    private bool LoadTriggerModel()
    {
        using var context = SystemDbContextFactory.Build();
        _triggerModel = context.PrintTriggers.FirstOrDefault(p => p.Id == _triggerId);
        if (_triggerModel is null)
        {
            Log.Error("No Trigger with the id {0} found.", _triggerId);
            return false;
        }

        return true;
    }

    private bool LoadMetadata(PrintTrigger trigger)
    {
        using var context = SystemDbContextFactory.Build();
        // A missing layout yields an empty name instead of a failure.
        _layoutName = context.PrintLayouts.Where(p => p.Id == trigger.PrintLayoutId).Select(p => p.Name)
            .FirstOrDefault() ?? "";

        var dataSource = context.GetDataSource(trigger.DataSourceId);
        if (dataSource is null)
        {
            Log.Error("No DataSource with the id {0} found.", trigger.DataSourceId);
            return false;
        }

        _dataSource = dataSource;
        _dataSourceName = dataSource.Name;
        _access = new TableAccessDefinition(dataSource, true)
        {
            Take = 1,
            Skip = 0
        };

        return true;
    }

    private bool ExecPrintJob(PrimaryKey key)
    {
        // Each job takes the metadata loaded at start and the printer name of the most recently
        // reloaded trigger.
        var job = new PrintJob(key)
        {
            LayoutName = _layoutName,
            DataSourceName = _dataSourceName,
            PrinterName = _triggerModel?.PrinterName ?? ""
        };

        try
        {
            // Blocks until the queue has handled the job. The result comes from job.Success, and
            // an exception counts as failure.
            PrintQueue.EnqueueAndBlock(job);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error while printing card in trigger loop.");
            return false;
        }

        return job.Success;
    }
}
