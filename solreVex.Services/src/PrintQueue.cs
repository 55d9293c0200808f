/*
 * Serialises print jobs through one static blocking queue. Callers enqueue a job and get back a
 * task that finishes after the job has been handled. A single RunQueue loop takes jobs one at a
 * time and prints them until its token is cancelled.
 */
using System.Collections.Concurrent;
using solreVex.Services.Models;
using Serilog;

namespace solreVex.Services;

public static class PrintQueue
{
    private static readonly ILogger Logger = Log.ForContext(typeof(PrintQueue));
    private static BlockingCollection<JobWrapper> _jobQueue = new();
    private static bool _isRunning;

    /// <summary>
    ///     True if the background queue is actively processing jobs.
    /// </summary>
    public static bool IsRunning => _isRunning;

    public static void EnqueueAndBlock(PrintJob job)
    {
        Enqueue(job).GetAwaiter().GetResult();
    }

    public static Task Enqueue(PrintJob job)
    {
        // The task is created unstarted and is started only by UnblockJob after the queue has
        // handled the job, so awaiting it waits for the print.
        var t = new Task(() => { Logger.Debug("Print Job finished! ({key})", job.PrimaryKey); });
        var w = new JobWrapper(job, t);

        _jobQueue.Add(w);

        return t;
    }

    public static void RunQueue(CancellationToken stoppingToken)
    {
        // A queue completed by an earlier RunQueue no longer accepts adds, so its remaining jobs
        // are copied into a fresh collection before the loop runs again.
        if (_jobQueue.IsAddingCompleted)
        {
            var previous = _jobQueue;
            _jobQueue = new BlockingCollection<JobWrapper>();
            foreach (var pending in previous)
                _jobQueue.Add(pending);
            previous.Dispose();
        }

        if (_isRunning)
            throw new InvalidOperationException("PrintQueue is already running.");

        _isRunning = true;

        JobWrapper? current = null;
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // Blocks until a job arrives; cancelling the token throws
                // OperationCanceledException, which is swallowed so the while condition can end
                // the loop.
                current = _jobQueue.Take(stoppingToken);
                Logger.Debug("PrintQueue: Found print-job for layout: '{job}'.", current.Job.LayoutName);
                current.Job.Success = PrintService.PrintLayout(current.Job);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Logger.Error("Exception in print queue.");
                Logger.Error(e.Message);
            }
            finally
            {
                // Printing exceptions are logged rather than rethrown, and the job's task is still
                // started so its waiter is released.
                UnblockJob(current);
            }
        }

        _jobQueue.CompleteAdding();

        Logger.Debug("PrintQueue: Stopped.");
        _isRunning = false;
    }

    private static void UnblockJob(JobWrapper? wrapper)
    {
        if (wrapper?.Task == null) return;
        if (wrapper.Task.Status != TaskStatus.RanToCompletion)
            wrapper.Task.Start();
    }

    private sealed record JobWrapper(
        PrintJob Job,
        Task Task
    );
}
