/*
 * Turns parsed print options into one print job and runs it synchronously, blocking until the
 * print service finishes and returning its result. The primary key option must have the form
 * "name=value".
 */
using solreVex.Services.Print;
using solreVex.Shared;
using solreVex.Shared.Models;
using solreVex.Shared.Options;
using System;
using System.Threading;

namespace solreVex.CLI.Runner {
    internal sealed class PrintRunner {
        private readonly PrintOptions _options;
        public PrintRunner(PrintOptions options) {
            _options = options;
        }

        public Result Run() {
            var printerName = _options.PrinterName;
            var layoutName = _options.LayoutName;
            var primaryKeyParts = _options.PrimaryKey.Split('=');

            // Splitting on '=' turns "Id=42" into two parts. Input with no '=' or with extra '='
            // signs, such as "Id=a=b", fails here before any job is built.
            if (primaryKeyParts.Length != 2) {
                throw new InvalidOperationException("Malformed primary key argument.");
            }

            var job = new PrintJob(new PrimaryKey(primaryKeyParts[0], primaryKeyParts[1])) {
                LayoutName = layoutName,
                PrinterName = printerName,
            };

            // Blocks the caller without cancellation, and GetResult rethrows any failure
            // unwrapped.
            return PrintService.ExecPrintJobAsync(job, CancellationToken.None)
                .GetAwaiter()
                .GetResult();
        }
    }
}
