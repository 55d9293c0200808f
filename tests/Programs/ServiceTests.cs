using Microsoft.Extensions.Hosting;
using solreVex.Tests.Services;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Programs;

/// <summary>
/// The service's hosted worker (behind the licence check): it runs the worker manager for this host
/// until the host stops it.
/// </summary>
[Collection(WorkingDirectoryCollection.Name)]
public class ServiceTests : ServicesTestBase
{
    [Fact]
    public async Task HostedServiceRunsTheWorkerManagerUntilStopped()
    {
        var service = (BackgroundService)Activator.CreateInstance(
            Type.GetType("solreVex.WindowsService.WindowsBackgroundService, solreVex.WindowsService")!, nonPublic: true)!;

        await service.StartAsync(Ct);
        for (var i = 0; i < 100 && !IsActive(); i++)
            await Task.Delay(100);
        Assert.True(IsActive());

        await service.StopAsync(Ct);
        Assert.False(IsActive());
    }

    private static bool IsActive()
    {
        using var db = Db();
        return db.ServiceWorkers.Any(w => w.Name == Environment.MachineName && w.IsActive);
    }
}
