// Stand-in: Control.InvokeAsync(Func<CancellationToken, ValueTask>, CancellationToken) (WinForms 9) for net48.
using System.Threading;
using System.Threading.Tasks;

namespace System.Windows.Forms;

public static class ControlExtensions
{
    extension(Control control)
    {
        /// <summary>
        /// Posts the callback to the control's UI thread and completes when the ValueTask it
        /// returns completes (canceled at once if the token is already canceled).
        /// </summary>
        public Task InvokeAsync(Func<CancellationToken, ValueTask> callback, CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (cancellationToken.IsCancellationRequested)
            {
                tcs.SetCanceled();
                return tcs.Task;
            }

            control.BeginInvoke(new Action(async () =>
            {
                try
                {
                    await callback(cancellationToken);
                    tcs.TrySetResult(true);
                }
                catch (OperationCanceledException)
                {
                    tcs.TrySetCanceled();
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            }));
            return tcs.Task;
        }
    }
}
