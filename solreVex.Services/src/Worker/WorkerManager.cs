using solreVex.Data.System;
using solreVex.Services.Settings;
using solreVex.Shared.Entities;
using Serilog;
using Serilog.Context;

namespace solreVex.Services.Worker;

public sealed class WorkerManager
{
	private readonly string _hostName;
	private readonly int _pollDelay;

	private readonly ILogger _logger;

	// Map workers to their tasks from Task.Run
	private readonly Dictionary<TriggerWorker, Task> _triggerWorkers;

	private CancellationTokenSource? _cts;

	public WorkerManager (string hostName)
	{
		_logger = Log.ForContext<WorkerManager>();
		_hostName = hostName;
		_triggerWorkers = new Dictionary<TriggerWorker, Task>();
		_pollDelay = 10000;
	}


	/// <summary>
	///   Starts the worker manager
	/// </summary>
	/// <param name="ct">The <see cref="CancellationToken" /> of the worker service</param>
	public async Task StartManager (CancellationToken ct)
	{
		_logger.Information("Worker manager for host '{0}' started.", _hostName);
		_cts = CancellationTokenSource.CreateLinkedTokenSource(ct);

		await PublishServiceWorkerAsync(_cts.Token);

		if(_cts.IsCancellationRequested)
			return;

		// The linked source also ends the loop when StopManager cancels it.
		while(!_cts.IsCancellationRequested) {
			try {
				await ScheduleWorkerTasks(_cts.Token);
				if(_cts.IsCancellationRequested)
					break;
				await Task.Delay(_pollDelay, _cts.Token);
			} catch(OperationCanceledException) {
				//Task has been unexpectedly canceled
			} catch(Exception e) {
				_logger.Error(e, "Unhandled exception in worker manager for host '{0}'.", _hostName);
				_logger.Error(e.Message);
				throw;
			}
		}

		await Task.WhenAll(_triggerWorkers.Values);
	}


	/// <summary>
	///   Halt the worker manager and cancel all child workers
	/// </summary>
	/// <param name="ct">A cancellation token that kills the task</param>
	public async Task StopManager (CancellationToken ct)
	{
		_logger.Information("Stopping worker manager for host '{0}' ...", _hostName);

		if(_cts is not null)
			await _cts.CancelAsync();

		var ctx = SystemDbContextFactory.Build();
		try {
			await ctx.SetEntityValueAsync(_hostName, (ServiceWorker w) => w.IsActive, false, ct);
		} finally {
			await ctx.DisposeAsync();
		}
	}


	private async Task ScheduleWorkerTasks (CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();

		List<PrintTrigger> triggerList;
		try {
			await ctx.SetEntityValueAsync(_hostName, (ServiceWorker w) => w.LastSeen, DateTime.UtcNow, ct);
			triggerList = await ctx.ListPrintTriggersAsync(_hostName, ct);

			if(ct.IsCancellationRequested)
				return;
		} finally {
			await ctx.DisposeAsync();
		}

		// create trigger workers if it is missing in the dictionary
		foreach(var trigger in triggerList) {
			var mapContains = _triggerWorkers.Any(p => p.Key.TriggerId == trigger.Id);

			if(mapContains && trigger.Active)
				continue;

			if(mapContains) {
				// trigger is inactive, kill worker if a worker is running
				var (trigWorker, _) = _triggerWorkers.First(p => p.Key.TriggerId == trigger.Id);
				_logger.Information("Trigger '{name}' is inactive, stopping worker.", trigger.Name);

				trigWorker.AbortWorker();
				_triggerWorkers.Remove(trigWorker);
				continue;
			}

			if(!trigger.Active)
				continue;

			// Spawn new worker
			TriggerWorker worker = new(trigger.Id, _pollDelay);
			_logger.Information("Spawning new worker for trigger '{name}'.", trigger.Name);
			// Not cancelled with the manager: the exit is logged and StartManager waits for it.
			var task = worker.StartWorkerAsync(ct).ContinueWith(task => HandleWorkerExit(task, trigger));

			_triggerWorkers.Add(worker, task);
		}

		// kill all workers that are orphans
		//Consisting of: Deleted trigger or print queue

		foreach(var (trigWorker, _) in _triggerWorkers.Where(p => triggerList.All(a => a.Id != p.Key.TriggerId)).ToList()) {
			_logger.Warning("Orphaned worker for trigger (No.: {0}) found. Killing worker.", trigWorker.TriggerId);
			trigWorker.AbortWorker();
			_triggerWorkers.Remove(trigWorker);
		}
	}


	/// <summary>
	///   Call back for the trigger worker task
	/// </summary>
	/// <param name="task">The finished worker task</param>
	/// <param name="trigger">The trigger the worker was running for</param>
	private void HandleWorkerExit (Task task, PrintTrigger trigger)
	{
		if(task.IsCanceled)
			_logger.Warning("Worker for trigger '{name}' was cancelled.", trigger.Name);
		else if(task.IsFaulted)
			_logger.Error("Worker for trigger '{name}' was faulted.", trigger.Name);
		else
			_logger.Information("Worker for trigger '{name}' stopped.", trigger.Name);
	}


	/// <summary>
	///   Adds or update the service worker in the SQL database from the '<see cref="_hostName" />'
	///   property.
	/// </summary>
	/// <param name="ct">The <see cref="CancellationToken" /> for the task</param>
	private async Task PublishServiceWorkerAsync (CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			var worker = (await ctx.GetServiceWorkerAsync(_hostName, ct)).Value;

			if(worker is null) {
				worker = new ServiceWorker {
					Name = _hostName,
					CreateDate = DateTime.UtcNow,
					LastSeen = DateTime.UtcNow,
					IsActive = true
				};
				_logger.Information("Register new service worker '{name}'.", _hostName);
				ctx.Add(worker);
			} else {
				worker.LastSeen = DateTime.UtcNow;
				worker.IsActive = true;
			}
			await ctx.SaveChangesAsync(ct);
		} finally {
			await ctx.DisposeAsync();
		}
	}
}
