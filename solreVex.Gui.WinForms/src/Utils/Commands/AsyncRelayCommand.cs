/*
 * Wraps an asynchronous delegate as an ICommand that refuses to start again while a run is in
 * progress. It raises CanExecuteChanged when a run begins and ends, so bound controls can disable
 * and re-enable, and it logs failures instead of propagating them.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Forms;

using Serilog;

namespace solreVex.Gui.WinForms.Utils.Commands;
internal sealed class AsyncRelayCommand : ICommand
{
    private readonly Func<object?, Task> _execute;
    private readonly Func<object?, bool>? _canExecute;
    /// <summary>
    /// Set for the duration of one Execute call; CanExecute reports false while it is true.
    /// </summary>
    private bool _isRunning;

    public AsyncRelayCommand(Func<object?, Task> execute, Func<object?, bool>? canExecute = null)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    public void Bind(Button button)
        => button.BindCommand(this);

    public void Bind(ToolStripItem item)
        => item.BindCommand(this);

    public bool CanExecute(object? parameter)
        => !_isRunning && (_canExecute?.Invoke(parameter) ?? true);

    /// <summary>
    /// async void because ICommand.Execute returns void, so any exception is caught here and logged
    /// with its message only.
    /// </summary>
    public async void Execute(object? parameter)
    {
        if (!CanExecute(parameter)) // to prevent multiple simultaneous executions
            return;

        try
        {
            _isRunning = true; // prevent UI from triggering multiple times
            NotifyCanExecuteChanged();

            await _execute(parameter);
        }
        catch (Exception ex)
        {
            Log.Error("Exception in AsyncRelayCommand: {msg}", ex.Message);
        }
        finally
        {
            _isRunning = false;
            NotifyCanExecuteChanged();
        }
    }

    public void NotifyCanExecuteChanged()
        => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

    public event EventHandler? CanExecuteChanged;
}
