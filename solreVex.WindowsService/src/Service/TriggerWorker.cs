using solreVex.Services.PrintTrigger;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace solreVex.Service;

/// <summary>
/// Hosts a single TriggerService for one trigger id. It is started and stopped by
/// WindowsBackgroundService rather than registered with the host.
/// </summary>
internal class TriggerWorker : BackgroundService
{
    private readonly ILogger _logger;
    private readonly TriggerService _triggerService;

    public TriggerWorker(int triggerId)
    {
        TriggerId = triggerId;
        
        _triggerService = new TriggerService(triggerId);
        _logger = Log.ForContext<TriggerWorker>();
    }

    public int TriggerId { get; }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        //subscribe stopping event
        stoppingToken.Register(() =>
        {
            // Logs only when the stop request arrives while the run is still in progress.
            if (ExecuteTask is { IsCompleted: false }) _logger.Information("Trigger ({0}) worker stop requested.", TriggerId);
        });

        //begin worker execution
        _logger.Information("Starting trigger ({0}) worker.", TriggerId);
        return SpawnTask(stoppingToken);
    }

    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        //worker stop fired
        if (ExecuteTask != null) _logger.Information("Stopping trigger ({0}) worker...", TriggerId);
        // The base implementation cancels the stopping token and waits for ExecuteTask or for
        // cancellationToken, whichever finishes first.
        await base.StopAsync(cancellationToken); //graceful shut down
    }

    private Task SpawnTask(CancellationToken stoppingToken)
    {
        // TriggerService.Run is synchronous, so it runs on the thread pool so that ExecuteAsync
        // returns without blocking StartAsync. The continuation does not take the stopping token,
        // so it runs and logs only once Run has returned.
        return Task.Run(() => { _triggerService.Run(stoppingToken); }, stoppingToken)
            .ContinueWith(_ => { _logger.Information("Trigger worker ({0}) stopped.", TriggerId); }, CancellationToken.None);
    }
}
