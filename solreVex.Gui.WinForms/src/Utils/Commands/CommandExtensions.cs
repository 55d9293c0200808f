/*
 * Binds buttons and tool strip items to an ICommand: a click runs the command only if CanExecute
 * allows it, and Enabled follows each CanExecuteChanged.
 */
using System.Windows.Input;

namespace solreVex.Gui.WinForms.Utils.Commands;

internal static class CommandExtensions
{

    public static void BindCommand(this Button button, ICommand command)
    {
        button.Click += (_, _) =>
        {
            if (command.CanExecute(null))
                command.Execute(null);
        };

        EventHandler canExecuteChanged = (_, _) =>
        {
            button.Enabled = command.CanExecute(null);
        };

        command.CanExecuteChanged += canExecuteChanged;

        // Unsubscribes on dispose, so the command no longer holds or updates the disposed control.
        button.Disposed += (_, _) =>
        {
            command.CanExecuteChanged -= canExecuteChanged;
        };

        // Sets the first Enabled state at once, before the command raises any change.
        canExecuteChanged(null, EventArgs.Empty);
    }

    /// <summary>
    /// Works as the button version, but passes the given parameter to the command.
    /// </summary>
    public static void BindCommand(this ToolStripItem item, ICommand command, object? parameter = null)
    {
        item.Click += (_, _) =>
        {
            if (command.CanExecute(parameter))
                command.Execute(parameter);
        };

        EventHandler canExecuteChanged = (_, _) =>
        {
            item.Enabled = command.CanExecute(parameter);
        };

        command.CanExecuteChanged += canExecuteChanged;

        item.Disposed += (_, _) =>
        {
            command.CanExecuteChanged -= canExecuteChanged;
        };

        canExecuteChanged(null, EventArgs.Empty);
    }
}
