/*
 * Holds the state of one print job, identified by a random job number and its primary key, and
 * wraps a job in event arguments for notifications.
 */
using solreVex.Shared.Entities;
using solreVex.Shared.Models;

namespace solreVex.Services.Print;

public class PrintJob
{
    public int JobNo { get; }
    public PrimaryKey PrimaryKey { get; }
    public string ExecutionStep { get; internal set; } = "";
    public int RetryCount { get; set; } = -1;
    public bool SkipDelay { get; set; } = false;
    public bool Success { get; set; } = false;
    public string LayoutName { get; set; } = "";
    public string PrinterName { get; set; } = "";
    public string DataSourceName { get; set; } = "";
    public string Message { get; set; } = "";
    public JobIssuer Issuer { get; }

    public PrintJob(PrimaryKey key, JobIssuer issuer)
    {
        PrimaryKey = key;
        Issuer = issuer;
        // Random.Shared.Next gives a value from 0 up to Int32.MaxValue - 1.
        JobNo = Random.Shared.Next(Int32.MaxValue);
    }
}

public class PrintJobEventArgs : EventArgs
{
    public PrintJob Job { get; }

    public PrintJobEventArgs(PrintJob job)
    {
        Job = job;
    }
}
