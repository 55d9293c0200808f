/*
 * Returns one page of print-log entries for a single local calendar day, newest first and
 * optionally limited to one level, together with the total number of matching entries so callers
 * can page.
 */
using solreVex.Shared.Models;
using solreVex.SystemData;

namespace solreVex.Services;

using Microsoft.EntityFrameworkCore;

public class PrintLogService
{
    public static (List<PrintLogEntry>, int) GetPrintLogs(
        DateTime date,
        int page = 1,
        int pageSize = 10,
        string logLevel = ""
    )
    {
        using var context = SystemDbContextFactory.Build();
        context.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
        var logs = context.PrintProtocol.AsQueryable();

        if (!string.IsNullOrEmpty(logLevel))
            logs = logs.Where(p => p.Level == logLevel);

        var maxDate = date.Date
            .AddDays(1)
            .AddSeconds(-1)
            .ToUniversalTime();
        var minDate = date.Date
            .ToUniversalTime();

        logs = logs.Where(p => p.TimeStamp <= maxDate && p.TimeStamp >= minDate);

        // Counted before Skip and Take are applied, so this is the total across all pages, not the
        // size of the returned page.
        var count = logs.Count();

        // Page numbers start at 1: page 3 with a page size of 10 skips 20 entries.
        var index = (page - 1) * pageSize;

        logs = logs
            .OrderByDescending(p => p.TimeStamp)
            .Skip(index)
            .Take(pageSize);


        return (logs.ToList(), count);
    }
}
