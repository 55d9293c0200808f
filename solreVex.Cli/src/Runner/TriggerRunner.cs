/*
 * Builds a print trigger worker once from the options' Id and a fixed 10000, and Run starts that
 * same worker with no cancellation token.
 */
using solreVex.Services.PrintTrigger;
using solreVex.Shared.Options;
using System.Threading;

namespace solreVex.CLI.Runner {
    internal sealed class TriggerRunner {
        private readonly PrintTriggerWorker _worker;

        public TriggerRunner(TriggerOptions options) {
            _worker = new PrintTriggerWorker(
                options.Id,
                10000);
        }

        public void Run() {
            _worker.StartWorker(CancellationToken.None);
        }
    }
}
