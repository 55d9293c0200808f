/*
 * Registers this machine as a service worker, then every ten seconds matches a set of
 * TriggerWorker instances to the active, enabled print triggers assigned to its host name. Startup
 * first checks the database version and the license and ends the process if either fails; the
 * worker row is then created or reactivated. Each pass stops workers whose trigger vanished, whose
 * run finished or whose ModifyDate changed, then starts one worker for each trigger that lacks
 * one. On stop, the row is marked inactive before the base class cancels the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using solreVex.Services.License;
using solreVex.Services.PrintTrigger;
using solreVex.Services.Settings;
using solreVex.Shared.Models;
using solreVex.SystemData;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace solreVex.WorkerService;

public sealed class WindowsBackgroundService : BackgroundService
{
  private readonly Serilog.ILogger _logger;
  /// <summary>
  /// Keyed by worker; the value is the task returned by StartAsync, not the worker's long-running
  /// ExecuteTask, which is read from the key.
  /// </summary>
  private readonly Dictionary<TriggerWorker, Task> _triggerWorkers = new();
  /// <summary>
  /// The machine name is the key matched against ServiceWorker.HostName both when publishing and
  /// when selecting triggers.
  /// </summary>
  private readonly string _serviceWorkerName = Environment.MachineName;

  public WindowsBackgroundService()
  {
    _logger = Log.ForContext<WindowsBackgroundService>();
  }

  protected override async Task ExecuteAsync(CancellationToken winSvcStoppingToken)
  {
    winSvcStoppingToken.Register(() => {
      _logger.Information("Worker service '{0}' stop requested.", _serviceWorkerName);
    });
      
    _logger.Information("Worker service '{0}' started.", _serviceWorkerName);

    CheckLicense();

    await PublishServiceWorkerAsync(winSvcStoppingToken);
    if (winSvcStoppingToken.IsCancellationRequested) return;

    while (!winSvcStoppingToken.IsCancellationRequested)
    {
      // Cancellation exceptions from the queries or stops are swallowed so the while condition
      // ends the loop; any other exception is logged and rethrown, faulting ExecuteAsync.
      try
      {
        await ScheduleWorkerTasks(winSvcStoppingToken);
        if (winSvcStoppingToken.IsCancellationRequested) break;
        // 10 * 1000 ms gives a ten-second pause between passes.
        Thread.Sleep(10 * 1000);
      }
      catch (OperationCanceledException)
      {
        // Swallow cancel signals
      }
      catch (Exception e)
      {
        _logger.Error(e, "Unhandled exception in worker service '{0}'.", _serviceWorkerName);
        _logger.Error(e.Message);
        throw;
      }
    }

    await Task.WhenAll(_triggerWorkers.Values);
  }

  private async Task ScheduleWorkerTasks(CancellationToken winSvcStoppingToken)
  {
    await using var ctx = SystemDbContextFactory.Build();

    var triggerList = await ctx.PrintTriggers
      .Where(s => s.ServiceWorker.HostName == _serviceWorkerName)
      .Where(s => s.IsActive)
      .Where(s => s.IsEnabled)
      .AsNoTracking()
      .ToListAsync(winSvcStoppingToken);

    // Remove disabled TriggerWorker
    foreach (var triggerWorker in _triggerWorkers
               .Where(p => triggerList.All(a => a.Id != p.Key.TriggerId)).ToList())
    {
      // The ToList snapshot lets entries be removed from the dictionary inside the loop without
      // breaking the enumeration.
      await triggerWorker.Key.StopAsync(winSvcStoppingToken);
      _triggerWorkers.Remove(triggerWorker.Key);
    }

    // Remove stopped TriggerWorker
    foreach (var triggerWorker in _triggerWorkers
               .Where(p => p.Key.ExecuteTask is { IsCompleted: true }).ToList())
    {
      // A completed ExecuteTask means the trigger service's run ended or faulted; removing the
      // worker lets the loop below start a fresh one if the trigger is still listed.
      await triggerWorker.Key.StopAsync(winSvcStoppingToken);
      _triggerWorkers.Remove(triggerWorker.Key);
    }

    foreach (var trigger in triggerList)
    {
      // Stop changed TriggerWorker
      foreach (var worker in _triggerWorkers.Where(p => p.Key.TriggerId == trigger.Id).ToList())
      {
        // Example: a worker started with ModifyDate T1, while the trigger now has T2, is stopped
        // and removed here, so the check below finds none and starts a replacement carrying T2.
        if(worker.Key.ModifyDate == trigger.ModifyDate) continue;
        await worker.Key.StopAsync(winSvcStoppingToken);
        _triggerWorkers.Remove(worker.Key);
      }

      // Now start new or updated Trigger worker
      if (_triggerWorkers.Any(p => p.Key.TriggerId == trigger.Id)) continue;
      var newWorker = new TriggerWorker(trigger.Id) { ModifyDate = trigger.ModifyDate };
      _triggerWorkers.Add(newWorker, newWorker.StartAsync(winSvcStoppingToken));
    }
  }

  private void CheckLicense()
  {
    var settingsSvc = new SettingsService();
    if (!settingsSvc.CheckDbVersion())
    {
      _logger.Error("Database version is invalid. Aborting!");
      _logger.Error("Software version is '{version}'.", Assembly.GetEntryAssembly()?.GetName().Version);
      Environment.Exit(1);
    }
    
    var valid = LicenseService.CheckLicense();
    if (!valid)
    {
      _logger.Error("Invalid or none license.");
      Environment.Exit(1);
    }
  }
  
  public override async Task StopAsync(CancellationToken cancellationToken)
  {
    _logger.Information("Stopping worker service '{0}'...", _serviceWorkerName);

    await using var ctx = SystemDbContextFactory.Build();
    
    var serviceWorker = await ctx.ServiceWorkers
      .FirstOrDefaultAsync(p => p.HostName == _serviceWorkerName, cancellationToken);
    if (serviceWorker != null)
    {
      serviceWorker.LastSeen = DateTime.UtcNow;
      serviceWorker.IsActive = false;
      await ctx.SaveChangesAsync(cancellationToken);
    }
    
    await base.StopAsync(cancellationToken);
  }
  
  private async Task PublishServiceWorkerAsync(CancellationToken winSvcStoppingToken)
  {
    await using var ctx = SystemDbContextFactory.Build();

    var serviceWorker = await ctx.ServiceWorkers
        .FirstOrDefaultAsync(p => p.HostName == _serviceWorkerName, winSvcStoppingToken);
    if (serviceWorker == null)
    {
      serviceWorker = new ServiceWorker
      {
        HostName = _serviceWorkerName,
        CreateDate = DateTime.UtcNow,
        LastSeen = DateTime.UtcNow,
        IsActive = true
      };
      ctx.Add(serviceWorker);
    }
    else
    {
      serviceWorker.LastSeen = DateTime.UtcNow;
      serviceWorker.IsActive = true;
    }
    ctx.SaveChanges();
  }
}
