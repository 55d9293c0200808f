/*
 * Runs print jobs one at a time through a single consumer loop. Enqueue pairs each job with an
 * unstarted task and adds it to a blocking collection. RunQueue takes jobs, prints them, then
 * starts the paired task, which ends the caller's wait. Only one RunQueue may run at a time, and
 * when it stops, the tasks of jobs still queued are started.
 */
using solreVex.Shared.Models;
using solreVex.Shared.Models.External;
using Serilog;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Diagnostics;

namespace solreVex.Services.Print;

public static class PrintQueue
{
    #region Private Members

    private static readonly ILogger Logger = Log.ForContext(typeof(PrintQueue));

    /// <summary>
    /// RunQueue replaces this collection when an earlier run completed adding, because a completed
    /// collection rejects further Add calls.
    /// </summary>
    private static BlockingCollection<JobWrapper> _jobQueue = [];

    #endregion Private Members

    #region Public Properties

    public static bool IsRunning { get; private set; } = false;

    #endregion Public Properties

    #region Public Methods

    public static void EnqueueAndBlock(PrintJob job)
    {
        // Returns once the consumer has started and finished the job's task. Print errors do not
        // surface here because RunQueue catches them.
        Enqueue(job).GetAwaiter().GetResult();
    }

    public static Task Enqueue(PrintJob job)
    {
        // The task is created but not started, and only UnblockJob starts it, so the returned task
        // stays pending until the job is handled.
        var task = new Task(() =>
        {
            Logger.Debug("Print Job finished! ({key})", job.PrimaryKey);
        });
        var wrapper = new JobWrapper(job, task);

        _jobQueue.Add(wrapper);

        return task;
    }

    public static void RunQueue(CancellationToken stoppingToken)
    {
        if (_jobQueue.IsAddingCompleted)
        {
            _jobQueue.Dispose();
            _jobQueue = [];
        }

        if (IsRunning)
        {
            throw new InvalidOperationException("PrintQueue is already running.");
        } else
        {
            IsRunning = true;
        }

        JobWrapper? wrapper = null;

        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                wrapper = _jobQueue.Take(stoppingToken);

                Logger.Debug("PrintQueue: Found print-job for layout: '{job}'.", wrapper.Job.LayoutName);

                PrintService.PrintLayout(wrapper.Job);
            }
            catch (OperationCanceledException)
            {
                //ignore
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in print queue.");
                Logger.Error(ex.Message);
            }
            finally
            {
                // wrapper keeps its last value across iterations, so after a cancelled Take this
                // call sees a job that was already handled.
                UnblockJob(wrapper);
            }
        }

        // Jobs still queued after this point are not printed; their tasks are started so callers do not stay blocked.
        _jobQueue.CompleteAdding();

        while (_jobQueue.TryTake(out var pending))
        {
            UnblockJob(pending);
        }

        Logger.Debug("PrintQueue: Stopped.");

        IsRunning = false;
    }

    private static void UnblockJob(JobWrapper? wrapper)
    {
        if (wrapper?.Task is null)
        {
            return;
        }

        // Start throws on a task that has already started, so checking for Created makes repeated
        // calls for the same job harmless.
        if (wrapper.Task.Status == TaskStatus.Created)
        {
            wrapper.Task.Start();
        }
    }
    
    #endregion Public Methods

    #region Private Classes
    
    private record JobWrapper(
        PrintJob Job,
        Task Task
    );

    #endregion Private Classes
}
