/*
 * Exercises trigger-driven printing: a saved PrintTrigger is polled by a TriggerWorker, run either
 * directly or through WorkerManager, and matching rows become jobs in the static, process-wide
 * PrintQueueWorker. The tests observe the results only through that queue's JobFinished and
 * JobFailed events. Because the queue and its events are shared, each test subscribes before
 * starting workers, unsubscribes in finally, and waits for the queue. That keeps a later test from
 * seeing leftover jobs or handlers.
 */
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
    /// <summary>
    /// Saves an active trigger for worker "host-1" with one-second polling; the tests pass "Export"
    /// as hardware when printing should succeed and "Nowhere" when jobs should fail.
    /// </summary>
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
        // 300 tries of 100 ms give about 30 seconds; on timeout it returns quietly, so the
        // assertions after it report the failure.
        for (var i = 0; i < 300 && !condition(); i++)
            await Task.Delay(100);
    }

    [Fact]
    public async Task WorkerManagerPrintsTheMatchingRowsOnceAndRecordsTheRun()
    {
        var trigger = await SaveTriggerAsync("Export", true);
        var start = DateTime.Now.AddSeconds(-1);
        var printed = new ConcurrentQueue<object>();
        EventHandler<PrintJobEventArgs> finished = (_, e) => printed.Enqueue(e.Job.PrimaryKey.Value!);
        PrintQueueWorker.JobFinished += finished;
        using var cts = new CancellationTokenSource();
        try
        {
            var run = new WorkerManager("host-1").StartManager(cts.Token);
            await WaitForAsync(() => printed.Count == 2);
            // With a one-second polling interval, this pause lets at least two more cycles run, so
            // the later assertion that keys 1 and 3 appear once each shows printed rows are not
            // picked up again.
            await Task.Delay(2500);
            cts.Cancel();
            // the manager ends once its workers have
            await run;
        }
        finally
        {
            PrintQueueWorker.JobFinished -= finished;
            PrintQueueWorker.Wait();
        }

        Assert.Equal([1L, 3L], printed.Cast<long>().OrderBy(k => k));
        // Row 2 does not match the condition, so its printed column must stay NULL.
        Assert.Equal(DBNull.Value, Row(2)["printed"]);
        using var db = Db();
        Assert.True((await db.GetPrintTriggerAsync(trigger.Id, Ct)).Value!.LastExecution > start);
        Assert.True((await db.GetServiceWorkerAsync("host-1", Ct)).Value!.IsActive);
    }

    [Fact]
    public async Task FailingJobStopsTriggerWithoutContinueOnError()
    {
        // With ContinueOnError false, the first failed job is expected to end the worker and stop
        // the shared queue, as the final assertions check.
        var trigger = await SaveTriggerAsync("Nowhere", false);
        var failed = 0;
        EventHandler<PrintJobEventArgs> onFailed = (_, _) => Interlocked.Increment(ref failed);
        PrintQueueWorker.JobFailed += onFailed;
        using var worker = new TriggerWorker(trigger.Id, 100);
        try
        {
            var run = worker.StartWorkerAsync(Ct);
            // Bounding the wait at 30 seconds turns a worker that never ends into a failed
            // assertion instead of a hung test.
            await Task.WhenAny(run, Task.Delay(30000));
            Assert.False(worker.IsRunning);
            PrintQueueWorker.Wait();
        }
        finally
        {
            PrintQueueWorker.JobFailed -= onFailed;
        }

        Assert.Equal(1, failed);
        Assert.False(PrintQueueWorker.IsRunning);
    }

    /// <summary>
    /// Two workers print through the one queue: an edited filter applies from the next cycle, one
    /// worker stopping leaves the other printing, and a running worker can be disposed.
    /// </summary>
    [Fact]
    public async Task TriggerWorkersShareTheQueueAndFollowEditedTriggers()
    {
        var it = await SaveTriggerAsync("Export", true);
        var other = new PrintTrigger
        {
            Name = "Other", Active = true, DataSourceId = it.DataSourceId, PrintLayoutId = it.PrintLayoutId, PrinterName = "Export",
            ServiceWorker = "host-1", TriggerCondition = "[dept] = 'Sales'", PollingIntervall = 1, ContinueOnError = true,
        };
        using (var db = Db())
        {
            db.Add(other);
            Assert.True((await db.SaveEntityAsync(other, Ct)).IsSuccess);
        }
        var printed = new ConcurrentQueue<object>();
        EventHandler<PrintJobEventArgs> finished = (_, e) => printed.Enqueue(e.Job.PrimaryKey.Value!);
        PrintQueueWorker.JobFinished += finished;
        using var cts = new CancellationTokenSource();
        var first = new TriggerWorker(it.Id, 100);
        var second = new TriggerWorker(other.Id, 100);
        try
        {
            var stopped = first.StartWorkerAsync(cts.Token);
            // This worker is started without a returned task; the finally block waits for it
            // through second.Wait.
            second.StartWorker(cts.Token);
            await WaitForAsync(() => printed.Count == 2);

            using (var db = Db())
                await db.SetEntityValueAsync<PrintTrigger, string?>(other.Id, t => t.TriggerCondition, "[dept] = 'HR'", Ct);
            await WaitForAsync(() => printed.Count == 3);

            first.AbortWorker();
            await stopped;
            // Row 4 matches only the second trigger, so its print proves the second worker keeps
            // going after the first was aborted.
            Sql("INSERT INTO cardholder (id, name, dept) VALUES (4, 'Dan', 'HR')");
            await WaitForAsync(() => printed.Count == 4);
            second.Dispose();
        }
        finally
        {
            // Cancelling before the waits lets both workers end even when an assertion in the try
            // block threw.
            cts.Cancel();
            PrintQueueWorker.JobFinished -= finished;
            second.Wait();
            PrintQueueWorker.Wait();
        }

        Assert.Equal([1L, 2L, 3L, 4L], printed.Cast<long>().OrderBy(k => k));
    }

    /// <summary>A worker whose trigger is deleted ends, stops the queue and lets go of its failure handler.</summary>
    [Fact]
    public async Task DeletedTriggerEndsItsWorkerAndReleasesTheQueue()
    {
        var trigger = await SaveTriggerAsync("Export", false);
        var printed = 0;
        EventHandler<PrintJobEventArgs> finished = (_, _) => Interlocked.Increment(ref printed);
        PrintQueueWorker.JobFinished += finished;
        using var worker = new TriggerWorker(trigger.Id, 100);
        try
        {
            var run = worker.StartWorkerAsync(Ct);
            await WaitForAsync(() => printed == 2);
            using (var db = Db())
            {
                // A stub holding only the key is enough for the context to delete the row without
                // loading it first.
                db.Remove(new PrintTrigger { Id = trigger.Id });
                await db.SaveChangesAsync(Ct);
            }
            await Task.WhenAny(run, Task.Delay(30000));
            Assert.False(worker.IsRunning);
            Assert.False(PrintQueueWorker.IsRunning);

            // a failing job no longer reaches the ended worker, which would abort the queue
            PrintQueueWorker.StartQueue(Ct);
            PrintQueueWorker.Enqueue(Job(1, hardware: "Nowhere"));
            var next = PrintQueueWorker.Enqueue(Job(3)).Task;
            // Job 3 finishing within 30 seconds shows the queue outlived job 1's failure.
            Assert.Same(next, await Task.WhenAny(next, Task.Delay(30000)));
        }
        finally
        {
            PrintQueueWorker.JobFinished -= finished;
            // The queue restarted for the check above is stopped here so it does not carry over
            // into other tests.
            PrintQueueWorker.AbortQueue();
            PrintQueueWorker.Wait();
        }
    }
}
