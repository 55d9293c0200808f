using solreVex.Gui.WinForms.Utils;

namespace solreVex.Gui.WinForms.Forms;

internal static class FormExtensions
{
    /// <summary>
    /// Set double buffer TRUE for Control.
    /// </summary>
    /// <param name="control">Control</param>
    /// <param name="doubleBuffered">Set true or false</param>
    public static void SetDoubleBuffer(this Control control, bool doubleBuffered)
    {
        // DoubleBuffered is protected on Control, so it can only be set from outside through
        // non-public reflection.
        typeof(Control).InvokeMember("DoubleBuffered",
            System.Reflection.BindingFlags.SetProperty | 
            System.Reflection.BindingFlags.Instance | 
            System.Reflection.BindingFlags.NonPublic,
            null,
            control, 
            [doubleBuffered]);
    }

    /// <summary>
    /// Set the property value via reflection.
    /// </summary>
    /// <param name="control">Raise control</param>
    /// <param name="propName">Property name</param>
    /// <param name="value">The value to set</param>
    public static void SetPropValue(this Control control, string propName, object value)
    {
        // Calls from a worker thread are marshalled to the UI thread and then rerun the same
        // method there, so the reflection below always runs on the owning thread.
        if (control.InvokeRequired)
        {
            control.Invoke(() => SetPropValue(control, propName, value));
            return;
        }

        // The lookup uses the runtime type and only public instance properties; a wrong name
        // throws instead of being ignored silently.
        var prop = control.GetType().GetProperty(propName);
        if (prop == null)
            throw new Exception("Property not found: " + propName);

        prop.SetValue(control, value, null);
    }

    /// <summary>
    /// Save form state
    /// </summary>
    /// <param name="form"></param>
    public static void SaveFormState(this Form form)
    {
        var state = new Models.FormState
        {
            Location = form.Location,
            Size = form.Size,
            WindowState = form.WindowState
        };
        // States are keyed by form name, so two forms with the same Name overwrite each other's
        // saved state.
        AppState.FormStates[form.Name] = state;
    }

    /// <summary>
    /// Restores forms state
    /// </summary>
    /// <param name="form"></param>
    public static void RestoreFormState(this Form form)
    {
        // A form that was never saved keeps its designer size and position.
        if (!AppState.FormStates.TryGetValue(form.Name, out var state))
            return;

        // Sicherstellen, dass die Fenstergröße nie kleiner ist als die MinimumSize
        var width = Math.Max(state.Size.Width, form.MinimumSize.Width);
        var height = Math.Max(state.Size.Height, form.MinimumSize.Height);

        // Fensterposition validieren: Nur sicherstellen, dass x und y nicht negativ sind
        var x = Math.Max(state.Location.X, 0);
        var y = Math.Max(state.Location.Y, 0);

        form.Size = new Size(width, height);
        form.Location = new Point(x, y);
        // The window state is applied last, so the size and location set above become the normal
        // bounds behind a maximized state.
        form.WindowState = state.WindowState;
    }
}
