/*
 * Polls a data source for primary keys that match a trigger's filter and hands each key not seen
 * in the previous poll to the print queue as a print job. StartWorker runs a background loop that
 * loads the trigger record, turns its layout and data source into a table access definition, and
 * starts the queue. Each round it then stamps the last execution time, fetches keys, waits for the
 * polling interval and reloads the trigger. After each poll the key cache is replaced by hashes of
 * the keys just found, so a key is enqueued again only after it drops out of a result and comes
 * back, or after a reset clears the cache. The host token or AbortWorker cancels the loop, and a
 * failed job stops both the queue and the worker unless the trigger continues on errors.
 */
using solreVex.Data.Extern;
using solreVex.Data.System;
using solreVex.Services.Print;
using solreVex.Shared;
using solreVex.Shared.Models;
using Serilog;

namespace solreVex.Services.PrintTrigger
{
    /// <summary>
    /// Runs one background task per trigger id and drives the print queue through static
    /// PrintQueueWorker members and its JobFailed event.
    /// </summary>
    public sealed class PrintTriggerWorker : IDisposable
    {
        /// <summary>
        /// Null until LoadMetadataAsync succeeds inside the background task.
        /// </summary>
        private DataSource? _dataSource;
        private TableAccessDefinition? _access;
        /// <summary>
        /// Replaced on every successful reload, so later reads see the trigger's current database
        /// values.
        /// </summary>
        private Shared.Models.PrintTrigger? _triggerModel;

        private readonly Serilog.ILogger _logger;
        /// <summary>
        /// Milliseconds to wait between checks while the trigger is inactive; the constructor keeps
        /// it at 1 or more.
        /// </summary>
        private readonly int _pollDelay;
        /// <summary>
        /// A new source is made on each start and linked to the host token, so either one can
        /// cancel the loop.
        /// </summary>
        private CancellationTokenSource? _cts;
        private Task? _queueTask;



        /// <summary>
        /// False before the first start and once the task has finished, whether it completed,
        /// faulted or was cancelled.
        /// </summary>
        public bool IsRunning => _queueTask != null && !_queueTask.IsCompleted;
        public int TriggerId { get; }

        // key values and queue-status
        // within the cache = already printed or enqueued
        // outside the cache = not yet printed nor enqueued
        private HashSet<int> _keyCache = [];

        // print settings
        private string _layoutName = "";
        private string _dataSourceName = "";


        public PrintTriggerWorker(int triggerId, int pollDelay)
        {
            // A delay of 0 would make an inactive trigger reload its record in a tight loop, so 0
            // and negatives are rejected here.
            if (pollDelay < 1)
                throw new ArgumentOutOfRangeException(nameof(pollDelay),
                    pollDelay, "The trigger poll delay value must be greater than 0.");

            TriggerId = triggerId;
            _pollDelay = pollDelay;
            _logger = Log.ForContext<PrintTriggerWorker>();
        }



        /// <summary>
        /// Does nothing while a task is still running, so the loop and its queue subscription exist
        /// at most once per instance.
        /// </summary>
        public void StartWorker(CancellationToken stoppingToken)
        {
            if (IsRunning)
                return;

            _cts = new();
            var linked = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken, _cts.Token);
            // If the linked token is already cancelled, Task.Run returns a cancelled task without
            // running the loop.
            _queueTask = Task.Run(() => RunWorkerInBackground(linked.Token), linked.Token);

            _queueTask.ContinueWith(HandleWorkerTaskFinished, linked.Token);
        }

        /// <summary>
        /// Returns the current task, which is the existing one when a worker is already running.
        /// </summary>
        public Task StartWorkerAsync(CancellationToken stoppingToken)
        {
            StartWorker(stoppingToken);

            return _queueTask!;
        }

        /// <summary>
        /// Cancels only this worker's own source; the host token is left as it is.
        /// </summary>
        public void AbortWorker()
        {
            if (!IsRunning || _cts == null)
                return;

            _cts.Cancel();
        }

        private void HandleWorkerTaskFinished(Task task)
        {
            // Logs only the first inner exception's message, not its stack trace.
            if (task.Exception?.InnerException != null)
            {
                _logger.Error("Unhandled exception in PrintTriggerWorker: {msg}",
                    task.Exception.InnerException.Message);
            }

            _logger.Information("PrintQueueWorker: Stopped.");
        }

        /// <summary>
        /// Blocks the caller until the loop ends; exceptions, including the cancellation, are
        /// swallowed.
        /// </summary>
        public void Wait()
        {
            if (!IsRunning)
                return;

            try
            { _queueTask!.Wait(); }
            catch (Exception) { }
        }

        private async Task RunWorkerInBackground(CancellationToken stoppingToken)
        {
            // ensure that the trigger model is populated
            if (_triggerModel == null)
            {
                // A missing trigger or a load error ends the task before the print queue has been
                // started or subscribed.
                if (!await LoadTriggerModelAsync(stoppingToken))
                    return;
            }

            // Load metadata needed to access the database
            // ----------
            Result metadataLoadResult = await LoadMetadataAsync(_triggerModel, stoppingToken);
            if (!metadataLoadResult.IsSuccess)
            {
                _logger.Error("Could not load metadata for Trigger '{name}': {msg}",
                    _triggerModel.Name, metadataLoadResult.Message);
                return;
            }

            // subscribe to job failures
            PrintQueueWorker.JobFailed += HandleFailedJob;

            // Start the print queue
            // ----------
            PrintQueueWorker.StartQueue(stoppingToken);


            // Fetch and enqueue new jobs while loop
            // ----------
            do
            {
                if (stoppingToken.IsCancellationRequested)
                {
                    _logger.Warning("Cancellation requested for trigger with id '{0}'.", TriggerId);
                    break;
                }

                // While inactive, no keys are fetched and LastExecution is not updated. The record
                // is still reloaded each cycle, so setting Active in the database resumes work.
                // PollingIntervall is in seconds with a floor of 1, so 0 waits 1000 ms and 30
                // waits 30000 ms.
                if (_triggerModel.Active)
                {
                    // Any exception from the timestamp update or the fetch ends the background
                    // task.
                    try
                    {
                        // Update the LastExecution value
                        await UpdateExecutionTime(DateTime.Now, stoppingToken);

                        // new keys are enqueued if they were not inside the cache before
                        _ = await FetchAndEnqueueNewJobs(stoppingToken);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, "Error while running trigger.");
                        _logger.Error(ex.Message);
                        return;
                    }

                    // continue work after waiting for another polling tick; a stop during the delay
                    // ends the loop, whose end is awaited on the thread pool, never on the queue
                    // thread whose failure handler may have stopped this worker
                    if (!stoppingToken.IsCancellationRequested)
                        await Task.Delay(Math.Max(_triggerModel.PollingIntervall, 1) * 1000, stoppingToken).ContinueWith(_ => { });
                }
                else
                {
                    // just wait for next activation cycle
                    if (!stoppingToken.IsCancellationRequested)
                        await Task.Delay(_pollDelay, stoppingToken).ContinueWith(_ => { });
                }

                // reload trigger-model after poling
                if (!stoppingToken.IsCancellationRequested)
                {
                    // The reload picks up changes to Active, the interval, ContinueOnError and the
                    // reset flag. Layout, data source and filter were read once before the loop
                    // and stay as loaded.
                    if (!await LoadTriggerModelAsync(stoppingToken))
                        return;
                }
            } while (true);

            // try to at least stop the queue, if the token says, cancel was requested
            try
            {
                // Unsubscribing first keeps HandleFailedJob from firing while the queue shuts
                // down.
                PrintQueueWorker.JobFailed -= HandleFailedJob;
                PrintQueueWorker.AbortQueue();
                PrintQueueWorker.Wait();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error while closing print-queue.");
                _logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// A missing trigger model counts as continue-on-error.
        /// </summary>
        private void HandleFailedJob(object? sender, PrintJobEventArgs e)
        {
            // if the job should just continue, no action needed
            if (_triggerModel?.ContinueOnError ?? true)
                return;

            // Stops the queue, then cancels this worker's token; the loop leaves at its next
            // cancellation check or during its delay.
            PrintQueueWorker.AbortQueue();
            AbortWorker();
        }

        private async Task UpdateExecutionTime(DateTime executionTime, CancellationToken ct)
        {
            // Each call opens and disposes its own context, so no context lives across polls.
            await using SystemDbContext ctx = SystemDbContextFactory.Build();

            await ctx.SetEntityValueAsync<Shared.Models.PrintTrigger, DateTime>(
                TriggerId, p => p.LastExecution!, executionTime, ct);
        }

        private async Task<bool> LoadTriggerModelAsync(CancellationToken ct)
        {
            await using SystemDbContext ctx = SystemDbContextFactory.Build();

            Result<Shared.Models.PrintTrigger> triggerLoadResult =
                await ctx.GetPrintTriggerAsync(TriggerId, ct);

            // An error result or an empty value leaves the previous model in place and returns
            // false.
            if (triggerLoadResult.Level == ResultLevel.Error || !triggerLoadResult.HasValue)
                return false;

            _triggerModel = triggerLoadResult.Value;
            return true;
        }

        private async Task<Result> LoadMetadataAsync(Shared.Models.PrintTrigger trigger, CancellationToken ct)
        {
            await using SystemDbContext ctx = SystemDbContextFactory.Build();

            // With no layout id, or an id of 0 or less, _layoutName keeps its previous value,
            // which is empty at first.
            if (trigger.PrintLayoutId.GetValueOrDefault() > 0)
            {
                Result<string?> pnLoadResult = await ctx.GetEntityValueAsync<PrintLayout, string>(
                    trigger.PrintLayoutId ?? 0, p => p.Name, ct);

                // Returns the failing lookup result, so the caller can log its message.
                if (pnLoadResult.Level == ResultLevel.Error || !pnLoadResult.HasValue)
                    return pnLoadResult;

                _layoutName = pnLoadResult.Value;
            }

            Result<DataSource?> dsLoadResult =
                await ctx.GetDataSourceAsync(trigger.DataSourceId, ct);

            if (dsLoadResult.Level == ResultLevel.Error || !dsLoadResult.HasValue)
                return dsLoadResult;

            _dataSource = dsLoadResult.Value;
            _dataSourceName = _dataSource.Name;

            // bypassUserFilter lets every row the trigger filter matches be found, independent of
            // any user.
            _access = new TableAccessDefinition(_dataSource, bypassUserFilter: true)
            {
                Take = 1, // only one at a time for printing
                Skip = 0
            };
            _access.AddFilterCondition(trigger.FilterCondition);

            return Result.Ok();
        }


        // return: new jobs enqueued
        private async ValueTask<bool> FetchAndEnqueueNewJobs(CancellationToken token)
        {
            _logger.Debug("Looking for new print jobs on data source '{0}' ...", _dataSourceName);

            // These checks only log; the fetch below returns an empty result when either value is
            // null.
            if (_dataSource == null)
                _logger.Fatal("DataSource not populated in TriggerWorker {name}. Aborting.",
                    _triggerModel!.Name);

            if (_access == null)
                _logger.Fatal("AccessDefinition not populated in TriggerWorker {name}. Aborting.",
                    _triggerModel!.Name);


            // check for a reset request, remove filter flag if needed
            if (_triggerModel!.ResetTrigger)
            {
                // Clearing the cache makes every key found in this poll count as new and be
                // enqueued again.
                _logger.Information("Trigger reset requested for '{name}'.",
                    _triggerModel.Name);

                // remove cache
                _keyCache.Clear();

                // remove DB-flag
                await using SystemDbContext ctx = SystemDbContextFactory.Build();
                // The flag is cleared in the database so the next reload does not repeat the
                // reset.
                await ctx.SetEntityValueAsync<Shared.Models.PrintTrigger, bool>(
                    TriggerId, p => p.ResetTrigger, false, token);
            }


            // Fetch primary key values from DB
            FetchResult fetchResult = await FetchNewKeyValues(token);

            // Counts found hashes missing from the old cache: old {1,2} and found {2,3,4} gives 2.
            if (fetchResult.NewKeyCount > 0)
                _logger.Information("Found {0} new jobs on data source '{1}'.",
                    fetchResult.NewKeyCount, _dataSourceName);

            // enqueue new jobs
            foreach (PrimaryKey key in fetchResult.FoundKeys)
            {
                if (token.IsCancellationRequested)
                    break;

                // Uses the same hash as FetchNewKeyValues, so membership tests match the cache
                // built there.
                int keyHash = key.Value.GetHashCode();
                if (!_keyCache.Contains(keyHash))
                {
                    PrintQueueWorker.Enqueue(
                        new PrintJob(key, JobIssuer.Trigger)
                        {
                            LayoutName = _layoutName,
                            DataSourceName = _dataSourceName,
                            PrinterName = _triggerModel?.PrinterName ?? "",
                        });
                }
            }

            // cache new key list
            _keyCache = fetchResult.FoundKeysCache;
            // Returns true whether or not anything was enqueued.
            return true;
        }

        private async Task<FetchResult> FetchNewKeyValues(CancellationToken ct)
        {
            FetchResult fetchResult = new();

            // With nothing loaded, an empty result leaves the cache empty after the caller
            // replaces it.
            if (_dataSource == null || _access == null)
                return fetchResult;

            DataProviderBase provider = ProductionDataUtils.BuildDataProvider(_dataSource);
            fetchResult.FoundKeys = await provider.GetKeyValuesAsync(_access, ct);
            fetchResult.FoundKeysCache = fetchResult.FoundKeys
                .Select(k => k.Value.GetHashCode()).ToHashSet();

            // Compared against the cache from before this poll; the caller replaces that cache
            // only afterwards.
            fetchResult.NewKeyCount = fetchResult.FoundKeysCache.Except(_keyCache).Count();

            return fetchResult;
        }

        /// <summary>
        /// Carries one poll's keys, their hash set and the count of hashes new against the previous
        /// cache.
        /// </summary>
        private sealed class FetchResult
        {
            public int NewKeyCount { get; set; }
            public IReadOnlyList<PrimaryKey> FoundKeys { get; set; } = [];
            public HashSet<int> FoundKeysCache { get; set; } = [];
        }

        /// <summary>
        /// Does not cancel the loop; Task.Dispose throws for a task that has not completed, so
        /// AbortWorker and Wait come first.
        /// </summary>
        public void Dispose()
        {
            _cts?.Dispose();
            _queueTask?.Dispose();
        }
    }
}
