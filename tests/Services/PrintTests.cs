/*
 * Runs print jobs through PrintService and PrintQueueWorker against the fixture's "Badge" layout
 * and card-holder rows. Each job loads the layout, reads the row by key, renders and exports or
 * prints it, writes timestamp, printer and error back to the row, and logs each step under the job
 * number. The tests read the output file, the row and the log afterwards. A sample plug-in shows
 * how an external function maps row values in and back out before printing.
 */
using FastReport;
using solreVex.ExternalFunctions;
using solreVex.Services.Print;
using solreVex.Shared.Entities;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Services;

[Collection(WorkingDirectoryCollection.Name)]
public class PrintTests : ServicesTestBase
{
    [Theory]
    [InlineData("Export", "export/Badge-1.pdf")]
    [InlineData("Printer", "print/Card Printer 1.pdf")]
    public async Task PrintJobRendersTheRowAndWritesBack(string hardware, string file)
    {
        await SetUpPrintingAsync();
        // Printer hardware writes its output as a file under this folder, named after the printer.
        // The variable is cleared right after the run so later tests do not print here.
        Environment.SetEnvironmentVariable(Report.PrintFolderVariable, Path.Combine(Dir, "print"));
        // Pre-filling printer with 'desk' makes the write-back visible: afterwards the column is
        // empty and error holds "Success".
        Sql("UPDATE cardholder SET printer = 'desk' WHERE id = 1");
        var job = Job(1, hardware: hardware);

        var result = await PrintService.RunAsync(job, Ct);
        Environment.SetEnvironmentVariable(Report.PrintFolderVariable, null);

        Assert.True(result.IsSuccess, result.Message);
        // PDF content streams keep text in parenthesised literals. Row 1 renders "[PrintData.name]
        // [PrintData.dept]" as Alice IT, which appears in the file as (Alice IT).
        Assert.Contains("(Alice IT)", File.ReadAllText(Path.Combine(Dir, file)));
        var row = Row(1);
        Assert.True(DateTime.Now - DateTime.Parse((string)row["printed"]) < TimeSpan.FromMinutes(1));
        Assert.Equal(("", "Success"), (row["printer"], row["error"]));
        // Only the printed row is stamped; row 2 keeps a null timestamp.
        Assert.Equal(DBNull.Value, Row(2)["printed"]);
        Assert.Contains("Print job successfully finished.", await JobLogAsync(job));
        using var db = Db();
        Assert.All(await db.GetJobLogsAsync(job.JobNo, Ct), e => Assert.Equal(hardware, e.PrinterName));
    }

    [Theory]
    [InlineData("Export", "Nope", 1, "", false, "The print layout with the name 'Nope' could not be loaded.")]
    [InlineData("Export", "", 99, "Staff", false, "No data rows in PrintJob data!")]
    [InlineData("Nowhere", "Badge", 1, "", false, "No hardware configuration found for Host")]
    [InlineData("Bitmap", "Badge", 1, "", true, "The export type 'bmp' is not supported.")]
    public async Task FailingStepsAreLoggedAndNothingIsExported(string hardware, string layout, long key, string source, bool success, string logged)
    {
        await SetUpPrintingAsync();
        var job = Job(key, layout, hardware, source);

        var result = await PrintService.RunAsync(job, Ct);

        Assert.Equal(success, result.IsSuccess);
        Assert.Contains(logged, await JobLogAsync(job));
        // The search covers every folder under Dir, so no failing case may leave a Badge-* file
        // anywhere.
        Assert.Empty(Directory.GetFiles(Dir, "Badge-*", SearchOption.AllDirectories));
    }

    [Fact]
    public async Task ExternalFunctionMapsRowValuesInAndOutBeforePrint()
    {
        var (_, layoutId) = await SetUpPrintingAsync();
        using (var db = Db())
        {
            // The function runs before print with "text" bound to the row's name. Its output,
            // keyed "{name}", is written both into the rendered data and back into the database
            // row.
            db.Add(new ExternalFunction
            {
                Name = "Upper", Target = Target.BeforePrint, PrintLayoutId = layoutId, Assembly = typeof(UpperCaseFunction).Assembly.Location,
                Variables = [new() { Name = "text", Type = MappingType.InputData, Value = "{PrintData.name}" }],
            });
            await db.SaveChangesAsync(Ct);
        }

        var job = Job(3);
        var result = await PrintService.RunAsync(job, Ct);

        Assert.True(result.IsSuccess, result.Message + await JobLogAsync(job));
        // Row 3 is Carol in IT, and after the upper-casing the PDF and the row both show CAROL.
        Assert.Contains("(CAROL IT)", File.ReadAllText(Path.Combine(Dir, "export/Badge-3.pdf")));
        Assert.Equal("CAROL", Row(3)["name"]);
    }

    [Fact]
    public async Task QueueRunsJobsAndRaisesFinishedAndFailed()
    {
        await SetUpPrintingAsync();
        var events = new List<string>();
        EventHandler<PrintJobEventArgs> finished = (_, e) => events.Add("finished " + e.Job.LayoutName);
        EventHandler<PrintJobEventArgs> failed = (_, e) => events.Add("failed " + e.Job.LayoutName);
        // The events are static, so the handlers are removed in the finally block; otherwise they
        // would keep firing in later tests.
        PrintQueueWorker.JobFinished += finished;
        PrintQueueWorker.JobFailed += failed;
        try
        {
            PrintQueueWorker.StartQueue(Ct);
            var good = PrintQueueWorker.Enqueue(Job(1));
            var bad = PrintQueueWorker.Enqueue(Job(2, "Nope"));
            // Enqueue hands back an object whose Task completes with the job's success: true for
            // Badge, false for the unknown layout.
            Assert.True(await good.Task);
            Assert.False(await bad.Task);
            PrintQueueWorker.StopQueue();
            PrintQueueWorker.Wait();
        }
        finally
        {
            PrintQueueWorker.JobFinished -= finished;
            PrintQueueWorker.JobFailed -= failed;
        }

        // The order of events matches the order of enqueueing. The queue reports not running once
        // StopQueue and Wait have returned.
        Assert.Equal(["finished Badge", "failed Nope"], events);
        Assert.False(PrintQueueWorker.IsRunning);
    }
}

/// <summary>A plug-in as the print pipeline loads it: upper-cases its "text" input into the row's name column.</summary>
public class UpperCaseFunction : IExternalFunction
{
    public IDictionary<string, object> InputVariables { get; set; } = new Dictionary<string, object>();

    public ExternalResult Result { get; private set; }

    /// <summary>
    /// Reads "text" as a string, so a missing key or a non-string value makes Exec throw. The
    /// result always reports code 0 and Success.
    /// </summary>
    public void Exec() =>
        Result = new ExternalResult(0, "ok", Status.Success, new Dictionary<string, object> { ["{name}"] = ((string)InputVariables["text"]).ToUpperInvariant() });
}
