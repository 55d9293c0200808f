using Serilog;
using System.Windows.Input;

namespace solreVex.Gui.WinForms.Utils.Commands;

internal sealed class RelayCommand : ICommand
{
    private readonly Action<object?> _execute;
    private readonly Func<object?, bool>? _canExecute;
    /// <summary>
    /// True while _execute runs, so CanExecute returns false and a nested Execute returns early.
    /// </summary>
    private bool _isRunning;

    public event EventHandler? CanExecuteChanged;

    public RelayCommand(
        Action<object?> execute,
        Func<object?, bool>? canExecute = null)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    public void Bind(Button button)
    {
        button.BindCommand(this);
    }

    public void Bind(ToolStripItem item)
    {
        item.BindCommand(this);
    }

    /// <summary>
    /// checks if current CommandEnabled state is true or false and if not running
    /// </summary>
    /// <param name="parameter"></param>
    /// <returns></returns>
    public bool CanExecute(object? parameter)
    {
        return !_isRunning && (_canExecute?.Invoke(parameter) ?? true);
    }

    /// <summary>
    /// if CanExecute is true and not _isRunning it starts the Execution of this RelayCommand
    /// </summary>
    /// <param name="parameter"></param>
    public void Execute(object? parameter)
    {
        if (!CanExecute(parameter))
            return;
        try
        {
            _isRunning = true;
            // Raising here disables bound buttons and menu items for the duration of the run.
            NotifyCanExecuteChanged();

            _execute(parameter);
        }
        catch(Exception ex)
        {
            // The exception is logged by message only and not rethrown, so callers never see it.
            Log.Error("Exception in RelayCommand: {msg}", ex.Message);
        }
        finally
        {
            // Runs even after an exception, so bound controls are always enabled again.
            _isRunning = false;
            NotifyCanExecuteChanged();
        }
    }

    public void NotifyCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
