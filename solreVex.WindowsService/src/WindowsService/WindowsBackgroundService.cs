/*
 * Wraps a WorkerManager named after the machine, so the service host's start and stop calls reach
 * it.
 */
using solreVex.Services.Worker;
using Serilog;

namespace solreVex.WindowsService;

internal sealed class WindowsBackgroundService : BackgroundService
{
    private readonly WorkerManager _workerManager;

    public WindowsBackgroundService()
    {
        _workerManager = new WorkerManager(Environment.MachineName);
    }

    protected override async Task ExecuteAsync(CancellationToken winSvcStoppingToken)
    {
        // The host's stopping token lets the manager see when the service is shutting down.
        await _workerManager.StartManager(winSvcStoppingToken);
    }

    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        await _workerManager.StopManager(cancellationToken);
    }
}
