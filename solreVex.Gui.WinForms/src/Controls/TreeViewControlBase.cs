/*
 * Base for tree view controls: derived classes override ReloadDataAsync, which runs on load and on
 * request, and can lay one info label over a parent control. Disposing the control cancels
 * ControlCancellationSource, so reloads given its token get a cancelled token.
 */
using solreVex.Gui.WinForms.Utils;

namespace solreVex.Gui.WinForms.Controls;

/// <summary>
/// Basic tree view control.
/// </summary>
internal class TreeViewControlBase
    : UserControl
{
    protected readonly CancellationTokenSource ControlCancellationSource = new();
    
    protected TreeViewControlBase()
    {
        if (DesignMode)
        {
            return;
        }
        Disposed += (_, _) => ControlCancellationSource.Cancel();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        this.SafeInvokeAsync(ReloadDataAsync, ControlCancellationSource.Token);
    }

    /// <summary>
    /// Starts the reload without waiting and uses the control's own token; ReloadTreeViewDataAsync
    /// awaits it and uses the caller's token instead.
    /// </summary>
    public void ReloadTreeViewData()
    {
        this.SafeInvokeAsync(ReloadDataAsync, ControlCancellationSource.Token);
    }

    public async ValueTask ReloadTreeViewDataAsync(CancellationToken ct)
    {
        await this.InvokeAsync(ReloadDataAsync, ct);
    }

    protected virtual ValueTask ReloadDataAsync(CancellationToken arg)
    {
        return ValueTask.CompletedTask;
    }

    private Label? _infoTextLabel;
    /// <summary>
    /// Only one label exists at a time; once it is shown, later calls change its text and ignore
    /// the parent argument.
    /// </summary>
    protected void AddInfoText(string text, Control parent)
    {
        if (_infoTextLabel is not null)
        {
            _infoTextLabel.Text = text;
            return;
        }

        _infoTextLabel = new Label
        {
            Text = text,
            TextAlign = ContentAlignment.MiddleCenter,
            AutoSize = false,
            BackColor = SystemColors.ControlLightLight,
            BorderStyle = BorderStyle.FixedSingle,
            Dock = DockStyle.Fill
        };
        
        parent.Controls.Add(_infoTextLabel);
        // Puts the fill-docked label in front of the parent's other controls so it covers them.
        _infoTextLabel.BringToFront();
    }
    
    protected void RemoveInfoText()
    {
        if (_infoTextLabel is null)
        {
            return;
        }
        _infoTextLabel.Parent?.Controls.Remove(_infoTextLabel);
        _infoTextLabel = null;
    }
}
