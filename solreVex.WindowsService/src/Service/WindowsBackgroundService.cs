/*
 * Runs as a Windows-only hosted service. On start it checks the database version and license,
 * exiting the process if either fails, and inserts or reactivates a ServiceWorker row keyed by the
 * machine name. It then loops every 10 s, updating the row's heartbeat, loading this host's print
 * triggers and starting or stopping one TriggerWorker per trigger so the running workers match the
 * active records. On stop it marks the row inactive, and when the loop ends it waits for the
 * remaining workers' tasks.
 */
using System.Runtime.Versioning;
using solreVex.Data.System;
using solreVex.Services.License;
using solreVex.Services.Settings;
using solreVex.Shared.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;
using Serilog;
using Task = System.Threading.Tasks.Task;

namespace solreVex.Service;

[SupportedOSPlatform("windows")]
public sealed class WindowsBackgroundService : BackgroundService
{
    private readonly ILogger _logger;
    /// <summary>
    /// Maps each running worker to its ExecuteTask. Entries are added and removed only in
    /// ScheduleWorkerTasks, and the tasks still here when the loop exits are awaited.
    /// </summary>
    private readonly Dictionary<TriggerWorker, Task> _triggerWorkers = new();
    /// <summary>
    /// The machine name is the key for this host's ServiceWorker row and for selecting the triggers
    /// it runs.
    /// </summary>
    private readonly string _serviceWorkerName = Environment.MachineName;

    public WindowsBackgroundService()
    {
        _logger = Log.ForContext<WindowsBackgroundService>();
    }

    protected override async Task ExecuteAsync(CancellationToken winSvcStoppingToken)
    {
        //subscribe service stopping event
        winSvcStoppingToken.Register(() => { _logger.Information("Worker service '{0}' stop requested.", _serviceWorkerName); });
        _logger.Information("Worker service '{0}' started.", _serviceWorkerName);
        
        //Read the VersionInfo and check there is a valid license for this version, fail if not valid
        CheckLicense();

        //signal that the service is running
        await PublishServiceWorkerAsync(winSvcStoppingToken);
        // A stop during registration returns before any worker is spawned, so there is nothing to
        // wait for.
        if (winSvcStoppingToken.IsCancellationRequested)
            return;

        //main loop
        while (!winSvcStoppingToken.IsCancellationRequested)
            try
            {
                await ScheduleWorkerTasks(winSvcStoppingToken);
                // The 10 s Thread.Sleep that follows blocks the thread and does not observe the
                // token, so a stop request can be noticed up to 10 s late.
                if (winSvcStoppingToken.IsCancellationRequested) break;

                //wait 10s to check for changes to triggers
                Thread.Sleep(10000);
            }
            catch (OperationCanceledException)
            {
                //graceful cancellation - no action
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unhandled exception in worker service '{0}'.", _serviceWorkerName);
                _logger.Error(e.Message);
                // A cancellation ends the loop through its condition. Any other error is logged
                // and rethrown, leaving ExecuteAsync faulted without waiting for the trigger
                // workers.
                throw;
            }

        //wait for all workers to stop
        await Task.WhenAll(_triggerWorkers.Values);
    }

    private async Task ScheduleWorkerTasks(CancellationToken winSvcStoppingToken)
    {
        List<PrintTrigger> triggerList;
        await using (var ctx = SystemDbContextFactory.Build())
        {
            await ctx.ServiceWorkers
                .Where(p => p.HostName == _serviceWorkerName)
                .ExecuteUpdateAsync(p => { p.SetProperty(a => a.LastSeen, DateTime.UtcNow); }, winSvcStoppingToken);    //update heartbeat
            triggerList = await ctx.GetPrintTriggersAsync(_serviceWorkerName, winSvcStoppingToken);   //get trigger records
        }

        if (winSvcStoppingToken.IsCancellationRequested)
            return;
        
        //handle inactive triggers
        foreach (var trigger in triggerList)
        {
            // Each trigger falls into one case. A trigger with a worker that is still active keeps
            // running, and one with a worker that is now inactive is stopped and removed. A
            // trigger without a worker that is active gets a new worker, and one without a worker
            // that is inactive is skipped at the check below.
            if (_triggerWorkers.Any(p => p.Key.TriggerId == trigger.Id) && trigger.Active)
                continue; //do nothing

            if (_triggerWorkers.Any(p => p.Key.TriggerId == trigger.Id) && !trigger.Active)
            {
                //trigger worker is active but no longer set to active - stop worker
                var (worker, _) = _triggerWorkers.First(p => p.Key.TriggerId == trigger.Id);
                _logger.Information("Trigger ({0}) is inactive, stopping worker.", worker.TriggerId);
                // The base stop cancels the worker's token and waits for its task, or until the
                // service token is cancelled.
                await worker.StopAsync(winSvcStoppingToken);
                _triggerWorkers.Remove(worker);

                continue; //next job
            }

            if (!trigger.Active) continue;

            //trigger worker is not active and enabled, spawn new worker
            var newWorker = new TriggerWorker(trigger.Id);
            _logger.Information("Spawning new worker for trigger ({0}).", trigger.Id);
            await newWorker.StartAsync(winSvcStoppingToken);
            // StartAsync of a BackgroundService sets ExecuteTask before returning, so the task
            // stored here is non-null.
            _triggerWorkers.Add(newWorker, newWorker.ExecuteTask!);
        }

        //handle triggers that have workers but are now deleted
        var workerList = _triggerWorkers.Where(p => triggerList.All(a => a.Id != p.Key.TriggerId)).ToList();
        foreach (var (worker, _) in workerList)
        {
            _logger.Information("Orphaned worker for trigger ({0}) found. Killing worker.", worker.TriggerId);
            await worker.StopAsync(winSvcStoppingToken);
            _triggerWorkers.Remove(worker);
        }
    }
    
    private void CheckLicense()
    {
        //check database version
        var versionInfo = SettingsService.CheckDbVersion();
        // A major version of 0 is taken as no usable database, and the process exits with code 1
        // without logging.
        if (versionInfo.DatabaseVersion.Major == 0)
        {
            //there is possibly no valid database access, abort startup!
            Environment.Exit(1);
        }

        if (versionInfo.VersionDifference() > 0)
        {
            //database version is understood, but unsupported version?
            _logger.Error("Database version is unsupported, Application: '{appVersion}', Database: '{dbVersion}'. Aborting!",
                versionInfo.ApplicationVersion, versionInfo.DatabaseVersion);
            
            Environment.Exit(1);
        }

        var licenseState = LicenseService.LicenseState;
        if (licenseState != LicenseState.Valid)
        {
            Log.Error("License is invalid (License state: '{licenseState}'). Aborting!", licenseState);
            Environment.Exit(1);
        }
    }

    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        _logger.Information("Stopping service worker '{0}' ...", _serviceWorkerName);
        
        // The row is marked inactive before the base stop cancels ExecuteAsync and waits for it.
        await using var ctx = SystemDbContextFactory.Build();   
        await ctx.ServiceWorkers
            .Where(p => p.HostName == _serviceWorkerName)
            .ExecuteUpdateAsync(p => { p.SetProperty(a => a.IsActive, false); }, cancellationToken);    
        
        await base.StopAsync(cancellationToken);
    }

    private async Task PublishServiceWorkerAsync(CancellationToken winSvcStoppingToken)
    {
        await using var ctx = SystemDbContextFactory.Build();
        var swDb = await ctx.ServiceWorkers.FirstOrDefaultAsync(p => p.HostName == _serviceWorkerName, winSvcStoppingToken);
        if (swDb == null)
        {
            var sw = new ServiceWorker { HostName = _serviceWorkerName, CreateDate = DateTime.UtcNow, LastSeen = DateTime.UtcNow, IsActive = true };
            ctx.Add(sw);
        }
        else
        {
            swDb.LastSeen = DateTime.UtcNow;
            swDb.IsActive = true;
        }

        // Saves either the new row or the updated LastSeen and IsActive of the existing one.
        ctx.SaveChanges();
    }
}
