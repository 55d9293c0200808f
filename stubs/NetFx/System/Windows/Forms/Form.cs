// Stand-in: Form.ShowDialogAsync() / ShowDialogAsync(IWin32Window) (WinForms 9) for net48.
using System.Threading.Tasks;

namespace System.Windows.Forms;

public static class FormExtensions
{
    extension(Form form)
    {
        /// <summary>Shows the form modally; the task completes with its result once it is closed.</summary>
        public Task<DialogResult> ShowDialogAsync() => form.ShowDialogAsync(null);

        public Task<DialogResult> ShowDialogAsync(IWin32Window? owner)
        {
            try
            {
                return Task.FromResult(owner == null ? form.ShowDialog() : form.ShowDialog(owner));
            }
            catch (Exception ex)
            {
                return Task.FromException<DialogResult>(ex);
            }
        }
    }
}
