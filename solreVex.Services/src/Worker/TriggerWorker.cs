using Microsoft.EntityFrameworkCore;
using solreVex.Data.Extern;
using solreVex.Data.System;
using solreVex.Services.Print;
using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using Serilog;
using System.Linq.Expressions;

namespace solreVex.Services.Worker;

/// <summary>
/// Provides services to execute <see cref="PrintTrigger"/> definitions in
/// an isolated background worker task.
/// Workers may be executed in parallel, and the trigger definition is automatically
/// re-loaded prior to every execution cycle.
/// </summary>
public sealed class TriggerWorker : IDisposable
{
    private CancellationTokenSource? _cts;
    private Task? _queueTask;
    private DataSource? _dataSource;
    private PrintTrigger? _triggerModel;
    private TableAccessDefinition? _access;

    private HashSet<int> _keyCache = [];
    private string _layoutName = "";
    private string _dataSourceName = "";

    private readonly ILogger _logger;
    private readonly int _pollDelay;

    /// <summary>
    /// The print queue is one for all trigger workers: it is started by the first and aborted by
    /// the last one that stops.
    /// </summary>
    private static readonly object QueueLock = new();
    private static int _queueUsers;

    /// <summary>
    /// Indicates whether this instance of <see cref="TriggerWorker"/> is currently running a task.
    /// </summary>
    public bool IsRunning => _queueTask is not null && !_queueTask.IsCompleted;

    /// <summary>
    /// The unique Id of the associated trigger database record.
    /// </summary>
    public int TriggerId { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TriggerWorker"/> class.
    /// </summary>
    /// <param name="triggerId">The unique Id of the associated trigger database record.</param>
    /// <param name="pollDelay">The delay timer val in milliseconds.</param>
    public TriggerWorker(int triggerId, int pollDelay)
    {
        if (pollDelay < 1)
            throw new ArgumentOutOfRangeException(nameof(pollDelay), pollDelay,
                "The trigger poll delay value must be greater than 0.");

        this.TriggerId = triggerId;
        this._pollDelay = pollDelay;
        this._logger = Log.ForContext<TriggerWorker>();
    }

    /// <summary>
    /// Starts queue processing which runs in an isolated Task.
    /// </summary>
    /// <param name="stoppingToken">Cancellation token to request abort on the worker's loop from outside.</param>
    public void StartWorker(CancellationToken stoppingToken)
    {
        if (this.IsRunning)
            return;

        this._cts = new CancellationTokenSource();
        var linked = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken, this._cts.Token);

        this._queueTask = Task.Run(() => RunWorkerInBackground(linked.Token), linked.Token);
        this._queueTask.ContinueWith(HandleWorkerTaskFinished, linked.Token);
    }

    /// <summary>
    /// Starts queue processing which runs in an isolated Task and waits for it.
    /// </summary>
    /// <param name="stoppingToken">Cancellation token to request abort on the worker's loop from outside.</param>
    public void StartWorkerAndBlock(CancellationToken stoppingToken)
    {
        this.StartWorker(stoppingToken);
        Task.WaitAll(this._queueTask!);
    }
    
    /// <summary>
    /// Starts queue processing which runs in an isolated Task.
    /// </summary>
    /// <param name="stoppingToken">Cancellation token to request abort on the worker's loop from outside.</param>
    /// <returns>The worker task.</returns>
    public Task StartWorkerAsync(CancellationToken stoppingToken)
    {
        this.StartWorker(stoppingToken);
        return this._queueTask!;
    }

    /// <summary>
    /// Sends a cancellation signal to the queue worker.
    /// Use <see cref="IsRunning"/> to check the current state,
    /// or <see cref="StartWorkerAsync"/> to be notified when the queue is terminated.
    /// </summary>
    public void AbortWorker()
    {
        if (!this.IsRunning || this._cts == null)
            return;

        this._cts.Cancel();
    }

    private void HandleWorkerTaskFinished(Task task)
    {
        if (task.Exception?.InnerException != null)
            this._logger.Error("Unhandled exception in PrintTriggerWorker: {msg}", task.Exception.InnerException.Message);

        this._logger.Information("PrintQueueWorker: Stopped.");
    }

    /// <summary>
    /// Blocks the calling thread until the worker task is finished.
    /// Only useful when used in combination with <see cref="AbortWorker"/>,
    /// because the printer queue will process until it runs out.
    /// </summary>
    public void Wait()
    {
        if (!this.IsRunning)
            return;

        try
        {
            this._queueTask!.Wait();
        }
        catch { } //Ignore exception in the task whenever another thread calls .Wait
    }

    private async Task RunWorkerInBackground(CancellationToken stoppingToken)
    {
        if (this._triggerModel == null)
            if (!await this.LoadTriggerModelAsync(stoppingToken))
                return;

        var res = await this.LoadMetadataAsync(this._triggerModel, stoppingToken);
        if (!res.IsSuccess)
        {
            this._logger.Error("Could not load metadata for Trigger '{name}': {msg}", this._triggerModel.Name, res.Message);
            return;
        }

        //Register & start worker
        lock (QueueLock)
        {
            PrintQueueWorker.JobFailed += this.HandleFailedJob;
            _queueUsers++;
            PrintQueueWorker.StartQueue(CancellationToken.None, false);
        }

        while (true)
        {
            if (stoppingToken.IsCancellationRequested)
            {
                this._logger.Warning("Cancellation requested for trigger with id '{0}'.", this.TriggerId);
                break;
            }

            if (!this._triggerModel.Active)
            {
                // A stop during the delay ends the loop below, which unregisters (and aborts the queue if last).
                // The delay's end is awaited on the thread pool, never on the queue thread whose failure
                // handler may have stopped this worker and which the end of the loop waits for.
                if (!stoppingToken.IsCancellationRequested)
                {
                    await Task.Delay(this._pollDelay, stoppingToken).ContinueWith(_ => { });
                }
            }
            else
            {
                try
                {
                    await this.UpdateExecutionTime(DateTime.Now, stoppingToken);
                    await this.FetchAndEnqueueNewJobs(stoppingToken);
                }
                catch (Exception ex)
                {
                    this._logger.Error(ex, "Error while running trigger.");
                    this._logger.Error(ex.Message);
                    break;
                }

                if (!stoppingToken.IsCancellationRequested)
                {
                    await Task.Delay(Math.Max(this._triggerModel.PollingIntervall, 1) * 1000, stoppingToken).ContinueWith(_ => { });
                }
            }

            if (!stoppingToken.IsCancellationRequested && !await this.LoadTriggerModelAsync(stoppingToken))
                break;
            // The filter, layout and data source are read again with the trigger, so edits apply from the next cycle.
            if (!stoppingToken.IsCancellationRequested && !(await this.LoadMetadataAsync(this._triggerModel, stoppingToken)).IsSuccess)
                break;
        }

        //Cancellation requested, an error or the trigger is gone
        try
        {
            lock (QueueLock)
            {
                PrintQueueWorker.JobFailed -= this.HandleFailedJob;
                if (--_queueUsers == 0)
                {
                    PrintQueueWorker.AbortQueue();
                    PrintQueueWorker.Wait();
                }
            }
        }
        catch (Exception ex)
        {
            this._logger.Error(ex, "Error while closing print-queue.");
            this._logger.Error(ex.Message);
            return;
        }
    }
        
    private void HandleFailedJob(object sender, PrintJobEventArgs e)
    {
        if(this._triggerModel?.ContinueOnError ?? true)
            return;

        // Other workers' jobs stay queued: only a worker printing alone aborts the queue.
        if (_queueUsers == 1)
            PrintQueueWorker.AbortQueue();
        this.AbortWorker();
    }

    private async Task UpdateExecutionTime(DateTime executionTime, CancellationToken ct)
    {
        await using var ctx = SystemDbContextFactory.Build();

        await ctx.SetEntityValueAsync<PrintTrigger, DateTime>(this.TriggerId,
            p => p.LastExecution,
            executionTime, ct);
    }

    private async Task<bool> LoadTriggerModelAsync(CancellationToken ct)
    {
        await using var ctx = SystemDbContextFactory.Build();

        var res = await ctx.GetPrintTriggerAsync(this.TriggerId, ct);
        if(res.Level == Shared.ResultLevel.Error || !res.HasValue)
            return false;

        this._triggerModel = res.Value!;
        return true;
    }

    private async Task<Result> LoadMetadataAsync(Shared.Entities.PrintTrigger trigger, CancellationToken ct)
    {
        await using var ctx = SystemDbContextFactory.Build();

        //Layout name
        if(trigger.PrintLayoutId is int layoutId && layoutId > 0)
        {
            var lNameRes = await ctx.GetEntityValueAsync<PrintLayout, string>(layoutId, e => e.Name, ct);
            if(lNameRes.Level == Shared.ResultLevel.Error || !lNameRes.HasValue)
                return lNameRes;

            this._layoutName = lNameRes.Value!;
        }

        //DataSource & AccessDefinition
        var dsRes = await ctx.GetDataSourceAsync(trigger.DataSourceId, ct);

        if(dsRes.Level == Shared.ResultLevel.Error || !dsRes.HasValue)
            return dsRes;

        this._dataSource = dsRes.Value!;
        this._dataSourceName = this._dataSource.Name;
        this._access = new(this._dataSource, true)
        {
            Take = 1,
            Skip = 0
        };
        this._access.AddFilterCondition(trigger.FilterCondition);

        return Result.Ok("");
    }

    private async ValueTask<bool> FetchAndEnqueueNewJobs(CancellationToken token)
    {
        this._logger.Debug("Looking for new print jobs on data source '{0}' ...", this._dataSourceName);

        if (this._dataSource == null)
            this._logger.Fatal("DataSource not populated in TriggerWorker {name}. Aborting.", this._triggerModel!.Name);
        if (this._access == null)
            this._logger.Fatal("AccessDefinition not populated in TriggerWorker {name}. Aborting.", this._triggerModel!.Name);

        if (this._triggerModel!.ResetTrigger)
        {
            this._logger.Information("Trigger reset requested for '{name}'.", this._triggerModel.Name);

            this._keyCache.Clear();
            await using var ctx = SystemDbContextFactory.Build();
            await ctx.SetEntityValueAsync<PrintTrigger, bool>(this.TriggerId, trigger => trigger.ResetTrigger, false, token);
        }

        var fetchResult = await this.FetchNewKeyValues(token);

        if (fetchResult.NewKeyCount > 0)
            this._logger.Information("Found {0} new jobs on data source '{1}'.", fetchResult.NewKeyCount, this._dataSourceName);

        foreach (var primaryKey in fetchResult.FoundKeys)
        {
            if (token.IsCancellationRequested)
                break;
            
            var key = primaryKey.Value.GetHashCode();
            if (this._keyCache.Contains(key))
                continue;

            PrintQueueWorker.Enqueue(new PrintJob(primaryKey, JobIssuer.Trigger)
            {
                LayoutName = this._layoutName,
                DataSourceName = this._dataSourceName,
                PrinterName = this._triggerModel?.PrinterName ?? ""
            });
        }

        //Update keycache
        this._keyCache = fetchResult.FoundKeysCache;

        return true;
    }

    /// <summary>
    /// Loads the key values of all matching rows and counts those not yet in the key cache.
    /// </summary>
    private async Task<FetchResult> FetchNewKeyValues(CancellationToken ct)
    {
        var fetchResult = new FetchResult();
        if (this._dataSource == null || this._access == null)
            return fetchResult;

        DataProviderBase dataProvider = ProductionDataUtils.BuildDataProvider(this._dataSource);

        fetchResult.FoundKeys = await dataProvider.GetKeyValuesAsync(this._access, ct);
        fetchResult.FoundKeysCache = fetchResult.FoundKeys.Select(k => k.Value.GetHashCode()).ToHashSet();
        fetchResult.NewKeyCount = fetchResult.FoundKeysCache.Except(this._keyCache).Count();
        return fetchResult;
    }

    /// <summary>
    /// Releases all internal resources of this TriggerWorker instance.
    /// </summary>
    public void Dispose()
    {
        this._cts?.Dispose();
        // A task can be disposed only once it has completed.
        if (this._queueTask?.IsCompleted == true)
            this._queueTask.Dispose();
    }

    private sealed class FetchResult
    {
        public int NewKeyCount { get; set; } = 0;

        public IReadOnlyList<PrimaryKey> FoundKeys { get; set; } = [];

        public HashSet<int> FoundKeysCache { get; set; } = [];
    }
}
