using System.Collections.Concurrent;
using solreVex.Shared;

// ReSharper disable RedundantEqualityContract

namespace solreVex.Services.Print;

// ReSharper disable once HollowTypeName
/// <summary>
/// Handles the <see cref="PrintService"/> print queue.
/// </summary>
public static class PrintQueueWorker
{
    /// <summary>
    /// Pairs a job with the completion a caller can await; every dequeued job resolves it exactly
    /// once on each handler path.
    /// </summary>
    private sealed record JobWrapper(PrintJob Job, TaskCompletionSource<bool> Completion);

    private static readonly Serilog.ILogger Logger = Serilog.Log.ForContext(typeof(PrintQueueWorker));

    /// <summary>
    /// Settings are static and set by StartQueue. Changing them while the queue runs is not
    /// guarded.
    /// </summary>
    private static int _maxRetryCount = 3;
    private static bool _retryEnabled;
    private static bool _abortOnFailure;

    private static BlockingCollection<JobWrapper> _jobQueue = new();

    private static CancellationTokenSource? _cts;
    private static Task? _queueTask;

    /// <summary>
    /// The current queue runs as a <see cref="Task"/> in the <see cref="ThreadPool"/>.
    /// This property is true, if this task is not completed.
    /// </summary>
    public static bool IsRunning => _queueTask is { IsCompleted: false };

    /// <summary>
    /// This event is invoked when a print job was added to the queue or
    /// restarted after an error.
    /// </summary>
    public static event EventHandler<PrintJobEventArgs>? JobQueued;

    /// <summary>
    /// This event is invoked when a print job failed.
    /// </summary>
    public static event EventHandler<PrintJobEventArgs>? JobFailed;

    public static event EventHandler<PrintJobEventArgs>? JobFinished;

    /// <summary>
    /// Adds a print job to the end of the queue and returns a TaskCompletionSource that resolves when the print job has finished.
    /// Use this if you want to wait for the print job to finish. Useful for unit tests.
    /// </summary>
    /// <param name="job">Print job.</param>
    /// <returns>TaskCompletionSource</returns>
    public static TaskCompletionSource<bool> Enqueue(PrintJob job)
    {
        job.Message = "";
        job.ExecutionStep = "Not Started";
        // Every enqueue, including automatic requeues, counts as an attempt. A first run therefore
        // has RetryCount 0, which is why PrepareAsync logs a retry only above 0.
        job.RetryCount++;

        // Awaiting callers continue on the thread pool, never on (and blocking) the queue's thread.
        var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        var wrapper = new JobWrapper(job, completion);
        _jobQueue.Add(wrapper);

        JobQueued?.Invoke(null, new PrintJobEventArgs(job));
        return completion;
    }

    public static void StartQueue(CancellationToken stoppingToken, bool abortOnFailedJob = false,
        bool requeueFailedJobs = false, int maxRetryCount = 3)
    {
        if (IsRunning)
            return; // Already running, ignore

        // These settings could also be read from application settings.
        _maxRetryCount = maxRetryCount;
        _retryEnabled = requeueFailedJobs;
        _abortOnFailure = abortOnFailedJob;

        // A BlockingCollection cannot reopen after CompleteAdding. A stopped or aborted queue gets
        // a fresh collection, and jobs still in the old one are dropped.
        if (_jobQueue.IsAddingCompleted)
        {
            _jobQueue.Dispose();
            _jobQueue = [];
        }

        // stoppingToken gets cancelled when the application stops (via the system signal)
        // abortQueue will cancel the queue without waiting for the print jobs to finish
        _cts = new CancellationTokenSource();
        // Either the host stopping or AbortQueue cancels the loop.
        var cts = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken, _cts.Token);
        _queueTask = Task.Run(() => RunQueueInBackground(cts.Token), cts.Token);

        // Uses the linked token, so the continuation is itself cancelled on abort and the
        // "Stopped" log and exception log are skipped in that case.
        _queueTask.ContinueWith(HandleQueueTaskFinished, cts.Token);
    }

    private static void HandleQueueTaskFinished(Task task)
    {
        if (task.Exception?.InnerException != null)
        {
            Logger.Error("Unhandled exception in PrintQueueWorker: {msg}", task.Exception.InnerException.Message);
        }

        Logger.Information("PrintQueueWorker: Stopped.");
    }

    /// <summary>
    /// Signals to the queue that all jobs are finished and blocks the current thread until all print jobs have finished.
    /// No new print jobs can be queued afterwards.
    /// </summary>
    public static void StopQueue()
    {
        // Only closes the queue: the loop drains the remaining jobs and then ends. It does not
        // block; use Wait for that.
        if (!IsRunning || _cts == null) return;
        _jobQueue.CompleteAdding();
    }

    /// <summary>
    /// Aborts the execution of print jobs as soon as possible.
    /// </summary>
    public static void AbortQueue()
    {
        if (!IsRunning || _cts == null) return;

        _jobQueue.CompleteAdding();
        // Cancels both the pending take and the running job through the token passed to
        // PrintService.
        _cts.Cancel();
    }

    public static void Wait()
    {
        if (!IsRunning) return;
        try
        {
            // Exceptions, including cancellation, are swallowed here. Callers learn about job
            // outcomes from the completions and events.
            _queueTask.Wait();
        }
        catch
        {
            // Ignore (exception should be handled correctly by continue task in this class)
        }
    }

    private static async Task RunQueueInBackground(CancellationToken stoppingToken)
    {
        Logger.Information("PrintQueueWorker: Started.");
        
        // This will block without a timeout until an item comes into the queue or the queue was closed for adding.
        foreach (var wrapper in _jobQueue.GetConsumingEnumerable(stoppingToken))
        {
            var abort = false;
            var job = wrapper.Job;

            try
            {
                // PrintService catches its own cancellation and returns an error, so a cancelled
                // job normally arrives as a failed result, not an exception.
                Result jobResult = await PrintService.RunAsync(job, stoppingToken);
                if (!jobResult.IsSuccess)
                {
                    HandleJobFailure(wrapper, jobResult);
                    abort = true;
                }
                else
                {
                    HandleJobSuccess(wrapper, jobResult);
                }
            }
            catch (Exception ex)
            {
                HandleJobException(wrapper, ex);
                abort = true;
            }

            // Abort loop if a job got cancelled or job was aborted.
            if (_abortOnFailure && abort)
            {
                AbortQueue();
            }
        }
    }

    private static void HandleJobSuccess(JobWrapper wrapper, Result jobResult)
    {
        wrapper.Completion.SetResult(jobResult.IsSuccess);
        JobFinished?.Invoke(wrapper.Job, new PrintJobEventArgs(wrapper.Job));
    }

    private static void HandleJobFailure(JobWrapper wrapper, Result jobResult)
    {
        var job = wrapper.Job;
        // The requeue goes through Enqueue, which increments RetryCount. Each retry therefore
        // advances the count by one.
        if (_retryEnabled && job.RetryCount < _maxRetryCount)
        {
            Enqueue(job);
        }

        // The caller's completion resolves to false even when a retry was queued. The retry gets a
        // new completion that the caller never sees.
        wrapper.Completion.SetResult(jobResult.IsSuccess);
        JobFailed?.Invoke(null, new PrintJobEventArgs(job));
    }

    private static void HandleJobException(JobWrapper wrapper, Exception ex)
    {
        if (ex is OperationCanceledException)
        {
            wrapper.Completion.SetCanceled();
        }
        else
        {
            Logger.Error("Unhandled Exception in print queue. Aborting current job.");
            Logger.Error(ex.Message);
            wrapper.Completion.SetException(ex);
        }

        JobFailed?.Invoke(null, new PrintJobEventArgs(wrapper.Job));
    }

    /// <summary>
    /// Quickly empty the whole print queue
    /// </summary>
    public static void DiscardAllJobs()
    {
        // Removes pending jobs and cancels their completions, so anyone awaiting them is released.
        while (_jobQueue.TryTake(out var wrapper))
        {
            wrapper.Completion.TrySetCanceled();
        }
    }
}
