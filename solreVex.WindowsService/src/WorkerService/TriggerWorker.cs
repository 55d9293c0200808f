/*
 * Background worker for a single print trigger. ExecuteAsync starts the trigger service's Run loop
 * on a thread-pool task tied to the stopping token. Stop requests and completion are logged with
 * the trigger id.
 */
using System.Threading;
using System.Threading.Tasks;
using solreVex.Services.PrintTrigger;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace solreVex.WorkerService;

internal class TriggerWorker : BackgroundService
{
  private readonly Serilog.ILogger _logger;
  private readonly TriggerService _triggerService;

  public int TriggerId { get; }

  /// <summary>
  /// The trigger's ModifyDate when the worker was started; a later one means the trigger changed.
  /// </summary>
  public DateTime ModifyDate { get; init; }

  public TriggerWorker(int triggerId)
  {
    TriggerId = triggerId;
    _triggerService = new TriggerService(triggerId);
    _logger = Log.ForContext<TriggerWorker>();
  }

  protected override Task ExecuteAsync(CancellationToken stoppingToken)
  {
    // If the token is already cancelled, Register runs this callback at once while ExecuteTask is
    // still unset, so nothing is logged.
    stoppingToken.Register(() =>
    {
      // Do not log StartAsync
      if (ExecuteTask is { IsCompleted: false })
      {
        _logger.Information("Trigger ({0}) worker stop requested.", TriggerId);
      }
    });
      
    _logger.Information("Starting trigger ({0}) worker.", TriggerId);

    return SpawnTask(stoppingToken);
  }

  public override async Task StopAsync(CancellationToken cancellationToken)
  {
    // Do not log StartAsync
    if (ExecuteTask != null)
    {
      _logger.Information("Stopping trigger ({0}) worker...", TriggerId);
    }
    await base.StopAsync(cancellationToken);
  }

  private Task SpawnTask(CancellationToken stoppingToken)
  {
    return Task.Run(() => _triggerService.Run(stoppingToken), stoppingToken)
      .ContinueWith(t =>
      {
        _logger.Information("Trigger worker ({0}) stopped.", TriggerId);
        if (t.IsFaulted)
        {
          // GetResult on a faulted task rethrows its original exception, so the continuation, and
          // with it the task handed back as ExecuteTask, faults with the trigger service's error
          // instead of completing.
          t.GetAwaiter().GetResult();
        }
      }, stoppingToken);
  }
}
