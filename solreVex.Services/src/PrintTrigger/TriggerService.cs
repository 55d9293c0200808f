/*
 * Polls one data source for key values and prints a layout for each key whose hash was not seen in
 * the previous poll. Run loads the trigger and its metadata and starts the shared PrintQueue
 * consumer. It then repeats a cycle: record the execution time, fetch keys, hand each new key to
 * the queue and wait, sleep, and reload the trigger row. The set of key hashes from the last poll
 * is carried between cycles; CheckForJobs replaces it after each pass and clears it on a reset
 * request.
 */
using solreVex.Data;
using solreVex.Data.Shared;
using solreVex.Data.System;
using solreVex.Services.Print;
using solreVex.Shared.Models;
using solreVex.Shared.Models.External;
using solreVex.Shared.Models.External.TableAccess;
using Serilog;

namespace solreVex.Services.PrintTrigger;

public class TriggerService
{
    #region Private Fields
    
    private DataSource? _dataSource = null!;
    private TableAccessDefinition? _access = null!;
    private Shared.Models.PrintTrigger? _triggerModel = null!;
    /// <summary>
    /// Holds the hash codes of the key values returned by the last completed poll. A key whose hash
    /// is in this set is skipped.
    /// </summary>
    private HashSet<int> _keyCache = [];
    private string _layoutName = "";
    private string _dataSourceName = "";

    private readonly int _triggerId;
    private readonly ILogger _logger;

    /// <summary>
    /// The static PrintQueue consumer runs here with Run's token. If another consumer is already
    /// running, RunQueue throws inside this task and the queued jobs go to that consumer.
    /// </summary>
    private Task _printJobQueueTask = null!;

    #endregion Private Fields

    #region Constructor

    public TriggerService(int triggerId)
    {
        _triggerId = triggerId;
        _logger = Log.ForContext<TriggerService>();
    }

    #endregion Constructor

    #region Public Methods

    public void Run(CancellationToken token)
    {
        //initial setup
        if (_triggerModel is null)
        {
            var success = LoadTriggerModel();
            if (!success)
            {
                return;
            }
        }

        // Data source, layout name and filter are read once per Run. Only the trigger row is
        // reloaded inside the loop, so changes to these settings are not seen by a running loop.
        if (!LoadMetadata(_triggerModel!))
        {
            return;
        }

        //start job consumer
        _printJobQueueTask = Task.Run(() => PrintQueue.RunQueue(token), token);

        //main loop
        while(true)
        {
            if (token.IsCancellationRequested)
            {
                Log.Warning("Cancellation requested for trigger with id '{0}'.", _triggerId);
                break;
            }

            //lock out inactive triggers
            if (_triggerModel!.Active)
            {
                try
                {
                    UpdateExecutionTime(DateTime.Now);

                    // A false result means a print failed with ContinueOnError off, and Run then
                    // ends.
                    var success = CheckForJobs(token);

                    if (!success)
                    {
                        return;
                    }
                }
                catch (SqlParseException ex)
                {
                    _logger.Error(ex, "Error while parsing SQL query in trigger.");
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
                    // The interval is in seconds and is clamped to at least one: PollingIntervall
                    // 0 sleeps 1000 ms, and 5 sleeps 5000 ms.
                    Thread.Sleep(Math.Max(_triggerModel!.PollingIntervall, 1) * 1000);
                }
            }
            else
            {
                if (!token.IsCancellationRequested && !_triggerModel!.Active)
                {
                    //wait 10sec before re-checking if trigger was deactivated
                    Thread.Sleep(10000);
                }
            }

            // The row is reloaded every cycle so Active, ResetTrigger, ContinueOnError,
            // PrinterName and the interval follow the database. If the row is gone, Run ends.
            var res = LoadTriggerModel();
            if (!res)
            {
                return;
            }
        }

        //wait for Job-Task to finish
        try
        {
            if (_printJobQueueTask != null && !_printJobQueueTask.IsCompleted)
            {
                _printJobQueueTask.Wait(token);
            }
        }
        catch (Exception e)
        {
            _logger.Error(e, "Error while closing print-queue.");
            _logger.Error(e.Message);
        }
    }

    #endregion Public Methods

    #region Private Methods

    private void UpdateExecutionTime(DateTime executionTime)
    {
        using var dbContext = SystemDbContextFactory.Build();

        dbContext.UpdateTriggerExecutionTime(_triggerId, executionTime);
    }

    private bool LoadTriggerModel()
    {
        using var dbContext = SystemDbContextFactory.Build();

        _triggerModel = dbContext.GetPrintTrigger(_triggerId);

        if (_triggerModel is null)
        {
            Log.Error("No Trigger with the id {0} found.", _triggerId);
        }

        return _triggerModel is not null;
    }

    private bool LoadMetadata(Shared.Models.PrintTrigger trigger)
    {
        using var dbContext = SystemDbContextFactory.Build();

        _layoutName = dbContext.PrintLayouts
            .Where(p => p.Id == trigger.PrintLayoutId)
            .Select(p => p.Name)
            .FirstOrDefault()
            ?? "";

        //setup DataSource

        var dataSource = dbContext.GetDataSource(trigger.DataSourceId);

        if (dataSource is null)
        {
            Log.Error("No DataSource with the id {0} found.", trigger.DataSourceId);
            return false;
        }

        _dataSource = dataSource;
        _dataSourceName = dataSource.Name;

        _access = new(dataSource, true)
        {
            Take = 1,
            Skip = 0
        };

        _access.AddFilterCondition(trigger.FilterCondition);

        return true;
    }

    private bool CheckForJobs(CancellationToken token)
    {
        _logger.Debug("Looking for new print jobs on data source '{0}' ...", _dataSourceName);

        if (_triggerModel!.ResetTrigger)
        {
            _logger.Information("Trigger reset requested for '{name}'.", _triggerModel.Name);
            // Clearing the cache makes every key in this poll count as new, so all of them are
            // printed again.
            _keyCache.Clear();

            //update db reset flag
            using var dbContext = SystemDbContextFactory.Build();
            // Storing false makes the reset happen once. The in-memory model keeps the flag set
            // until the next LoadTriggerModel.
            _ = dbContext.UpdateTriggerResetFlag(_triggerId, false);
        }

        var newKeyCount = FetchNewKeyValues(out var keys, out var keyCache);

        if (newKeyCount > 0)
        {
            _logger.Information("Found {0} new jobs on data source '{1}'.", newKeyCount, _dataSourceName);
        }

        foreach (var key in keys)
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            var keyHash = key.Value.GetHashCode();

            if (_keyCache.Contains(keyHash))
            {
                continue;
            }

            var success = ExecPrintJob(key);
            // Returning here also skips the cache replacement below.
            if (!success && !_triggerModel.ContinueOnError)
            {
                return false;
            }
        }

        // The set is replaced rather than merged, so a key that drops out of the results and later
        // returns is printed again. For example, if the old set is {A,B} and the new keys are
        // {B,C}, then C is printed and {B,C} is stored; if A comes back later, it counts as new.
        _keyCache = keyCache;

        return true;
    }

    private int FetchNewKeyValues(out IReadOnlyList<PrimaryKey> keys, out HashSet<int> keyCache)
    {
        keys = [];
        keyCache = [];

        if (_dataSource == null || _access == null)
        {
            return 0;
        }

        var dataProvider = ProductionDataUtils.BuildDataProvider(_dataSource);

        keys = dataProvider.GetKeyValues(_access);

        keyCache = keys.Select(k => k.Value.GetHashCode()).ToHashSet();

        // Counts the hashes in this poll that are absent from the previous one; {A,B} against
        // {B,C} gives 1. The count is used only for logging.
        return keyCache.Except(_keyCache).Count();
    }

    private bool ExecPrintJob(PrimaryKey key)
    {
        var printJob = new PrintJob(key, JobIssuer.Trigger)
        {
            LayoutName = _layoutName,
            DataSourceName = _dataSourceName,
            PrinterName = _triggerModel?.PrinterName ?? ""
        };

        try
        {
            // Blocks the polling thread until the queue has handled the job, so keys print one
            // after another in fetch order. An exception, such as Add on a queue whose consumer
            // has stopped, yields false.
            PrintQueue.EnqueueAndBlock(printJob);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error while printing card in trigger loop.");
            return false;
        }

        // PrintQueue catches print exceptions, so the outcome is read from this job object after
        // the wait.
        return printJob.Success;
    }
    
    #endregion Private Methods
}
