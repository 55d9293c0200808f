using System.Collections.Concurrent;
using solreVex.Services.Print;
using solreVex.Services.Worker;
using solreVex.Shared.Entities;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Services;

[Collection(WorkingDirectoryCollection.Name)]
public class TriggerTests : ServicesTestBase
{
    private async Task<PrintTrigger> SaveTriggerAsync(string hardware, bool continueOnError)
    {
        var (source, layoutId) = await SetUpPrintingAsync();
        var trigger = new PrintTrigger
        {
            Name = "IT staff", Active = true, DataSourceId = source.Id, PrintLayoutId = layoutId, PrinterName = hardware,
            ServiceWorker = "host-1", TriggerCondition = "[dept] = 'IT'", PollingIntervall = 1, ContinueOnError = continueOnError,
        };
        using var db = Db();
        db.Add(trigger);
        Assert.True((await db.SaveEntityAsync(trigger, Ct)).IsSuccess);
        return trigger;
    }

    private static async Task WaitForAsync(Func<bool> condition)
    {
        // Polls up to 300 times at 100 ms, about 30 seconds, then returns without failing; the
        // caller's assertions catch a timeout.
        for (var i = 0; i < 300 && !condition(); i++)
            await Task.Delay(100);
    }

    [Fact]
    public async Task WorkerManagerPrintsTheMatchingRowsOnceAndRecordsTheRun()
    {
        var trigger = await SaveTriggerAsync("Export", true);
        // One second back, so LastExecution still compares later despite clock granularity.
        var start = DateTime.Now.AddSeconds(-1);
        var printed = new ConcurrentQueue<object>();
        EventHandler<PrintJobEventArgs> finished = (_, e) => printed.Enqueue(e.Job.PrimaryKey.Value!);
        PrintQueueWorker.JobFinished += finished;
        using var cts = new CancellationTokenSource();
        try
        {
            var run = new WorkerManager("host-1").StartManager(cts.Token);
            await WaitForAsync(() => printed.Count == 2);
            // The extra wait spans further polling rounds, so a row printed twice would show up as
            // a third event.
            await Task.Delay(2500);
            cts.Cancel();
            // Cancelling ends the manager with an OperationCanceledException, not with normal
            // completion.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => run);
        }
        finally
        {
            PrintQueueWorker.JobFinished -= finished;
            // Wait lets queued jobs finish before the assertions read the rows.
            PrintQueueWorker.Wait();
        }

        Assert.Equal([1L, 3L], printed.Cast<long>().OrderBy(k => k));
        Assert.Equal(DBNull.Value, Row(2)["printed"]);
        using var db = Db();
        Assert.True((await db.GetPrintTriggerAsync(trigger.Id, Ct)).Value!.LastExecution > start);
        Assert.True((await db.GetServiceWorkerAsync("host-1", Ct)).Value!.IsActive);
    }

    [Fact]
    public async Task FailingJobStopsTriggerWithoutContinueOnError()
    {
        // Nowhere matches no hardware, so the first job fails, and without ContinueOnError the
        // worker stops.
        var trigger = await SaveTriggerAsync("Nowhere", false);
        var failed = 0;
        EventHandler<PrintJobEventArgs> onFailed = (_, _) => Interlocked.Increment(ref failed);
        PrintQueueWorker.JobFailed += onFailed;
        using var worker = new TriggerWorker(trigger.Id, 100);
        try
        {
            var run = worker.StartWorkerAsync(Ct);
            // The thirty-second cap ends the test even if the worker keeps running; IsRunning then
            // tells.
            await Task.WhenAny(run, Task.Delay(30000));
            Assert.False(worker.IsRunning);
            PrintQueueWorker.Wait();
        }
        finally
        {
            PrintQueueWorker.JobFailed -= onFailed;
        }

        // Exactly one failure: the worker stops after the first failed job instead of going on to
        // row 3.
        Assert.Equal(1, failed);
        Assert.False(PrintQueueWorker.IsRunning);
    }
}
