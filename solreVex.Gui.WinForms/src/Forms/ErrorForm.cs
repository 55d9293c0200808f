/*
 * Shows an exception's type name and formatted details in a modal dialog, and can log the
 * exception as fatal first. The constructor is private, so callers go through the static Show or
 * ShowAsync methods. Each builds the form, shows it modally with an optional owner, and disposes
 * it when it closes. The copy button puts the detail text on the clipboard.
 */
using System.ComponentModel;
using solreVex.Services;
using Serilog;

namespace solreVex.Gui.WinForms.Forms;

/// <summary>
/// Form showing an unhandled exception with its details
/// </summary>
internal class ErrorForm : Form
{
    private IContainer components = null;
    private readonly ILogger _logger = Log.ForContext<ErrorForm>();
    private Panel panelHeader;
    private Panel headerDivider;
    private PictureBox picIcon;
    private Label lbHeaderTitle;
    private Label lbException;
    private GroupBox gbError;
    private TextBox tbMessage;
    private Button btnCopy;
    private Button btnOk;

    private ErrorForm(Exception exception, bool logException)
    {
        InitializeComponent();
        picIcon.Image = SystemIcons.Error.ToBitmap();
        lbException.Text = exception.GetType().Name;
        tbMessage.Text = exception.FormatExceptionMessage();

        // Logging happens in the constructor, so the exception is recorded before the dialog is
        // displayed.
        if (logException)
            _logger.Fatal(exception, "Unhandled exception caught, Message: {msg}", exception.Message);
    }

    /// <summary>
    /// Shows error message form
    /// </summary>
    /// <param name="ex">Exception to show</param>
    /// <param name="owner">Owner</param>
    /// <param name="logException">Whether to log exception or not</param>
    /// <returns>Dialog result</returns>
    public static DialogResult Show(Exception ex, IWin32Window owner = null, bool logException = true)
    {
        using ErrorForm dialog = new(ex, logException);
        // Blocks until the dialog closes. The OK button is both AcceptButton and CancelButton, so
        // Enter and Escape close it too.
        return dialog.ShowDialog(owner);
    }

    public static async Task<DialogResult> ShowAsync(Exception ex, IWin32Window owner = null, bool logException = true)
    {
        ErrorForm dialog = new(ex, logException);

        try
        {
            // Uses the overload without an owner when none was given.
            return owner is not null
                ? await dialog.ShowDialogAsync(owner)
                : await dialog.ShowDialogAsync();
        }
        finally
        {
            // Disposes the form in a finally block, since there is no using here, whether the
            // await completes or throws.
            dialog?.Dispose();
        }
    }


    private void btnCopy_Click(object sender, EventArgs e)
    {
        // Clipboard.SetText rejects an empty string, so blank text is skipped.
        if (string.IsNullOrWhiteSpace(tbMessage.Text))
            return;

        try
        {
            // A clipboard failure is swallowed, so the copy action cannot raise a second exception
            // from the error dialog.
            Clipboard.SetText(tbMessage.Text);
        }
        catch
        {
            // ignored
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        panelHeader = new Panel();
        headerDivider = new Panel();
        lbException = new Label();
        lbHeaderTitle = new Label();
        picIcon = new PictureBox();
        gbError = new GroupBox();
        tbMessage = new TextBox();
        btnCopy = new Button();
        btnOk = new Button();
        panelHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picIcon).BeginInit();
        gbError.SuspendLayout();
        SuspendLayout();
        // 
        // panelHeader
        // 
        panelHeader.BackColor = Color.White;
        panelHeader.Controls.Add(headerDivider);
        panelHeader.Controls.Add(lbException);
        panelHeader.Controls.Add(lbHeaderTitle);
        panelHeader.Controls.Add(picIcon);
        panelHeader.Dock = DockStyle.Top;
        panelHeader.Location = new Point(0, 0);
        panelHeader.Name = "panelHeader";
        panelHeader.Size = new Size(544, 65);
        panelHeader.TabIndex = 0;
        // 
        // headerDivider
        // 
        headerDivider.BackColor = Color.FromArgb(220, 224, 230);
        headerDivider.Dock = DockStyle.Bottom;
        headerDivider.Location = new Point(0, 64);
        headerDivider.Name = "headerDivider";
        headerDivider.Size = new Size(544, 1);
        headerDivider.TabIndex = 3;
        // 
        // lbException
        // 
        lbException.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbException.Font = new Font("Segoe UI", 9F);
        lbException.ForeColor = Color.FromArgb(70, 70, 70);
        lbException.Location = new Point(58, 33);
        lbException.Name = "lbException";
        lbException.Size = new Size(474, 26);
        lbException.TabIndex = 2;
        lbException.Text = "Unbehandelter Fehler";
        // 
        // lbHeaderTitle
        // 
        lbHeaderTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderTitle.Font = new Font("Segoe UI", 10.5F, FontStyle.Bold);
        lbHeaderTitle.ForeColor = Color.Firebrick;
        lbHeaderTitle.Location = new Point(58, 11);
        lbHeaderTitle.Name = "lbHeaderTitle";
        lbHeaderTitle.Size = new Size(474, 20);
        lbHeaderTitle.TabIndex = 1;
        lbHeaderTitle.Text = "Unbehandelter Fehler";
        // 
        // picIcon
        // 
        picIcon.Location = new Point(16, 16);
        picIcon.Name = "picIcon";
        picIcon.Size = new Size(32, 32);
        picIcon.SizeMode = PictureBoxSizeMode.Zoom;
        picIcon.TabIndex = 0;
        picIcon.TabStop = false;
        // 
        // gbError
        // 
        gbError.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        gbError.Controls.Add(tbMessage);
        gbError.Location = new Point(14, 75);
        gbError.Name = "gbError";
        gbError.Size = new Size(516, 215);
        gbError.TabIndex = 1;
        gbError.TabStop = false;
        gbError.Text = "Fehlerdetails";
        // 
        // tbMessage
        // 
        tbMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tbMessage.BackColor = SystemColors.Window;
        tbMessage.Font = new Font("Segoe UI", 9F);
        tbMessage.Location = new Point(12, 22);
        tbMessage.Multiline = true;
        tbMessage.Name = "tbMessage";
        tbMessage.ReadOnly = true;
        tbMessage.ScrollBars = ScrollBars.Vertical;
        tbMessage.Size = new Size(491, 181);
        tbMessage.TabIndex = 0;
        // 
        // btnCopy
        // 
        btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCopy.Location = new Point(282, 302);
        btnCopy.Name = "btnCopy";
        btnCopy.Size = new Size(134, 28);
        btnCopy.TabIndex = 2;
        btnCopy.Text = "Details kopieren";
        btnCopy.UseVisualStyleBackColor = true;
        btnCopy.Click += btnCopy_Click;
        // 
        // btnOk
        // 
        btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnOk.DialogResult = DialogResult.OK;
        btnOk.Location = new Point(422, 302);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(108, 28);
        btnOk.TabIndex = 3;
        btnOk.Text = "OK";
        btnOk.UseVisualStyleBackColor = true;
        // 
        // ErrorForm
        // 
        AcceptButton = btnOk;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnOk;
        ClientSize = new Size(544, 342);
        Controls.Add(btnCopy);
        Controls.Add(btnOk);
        Controls.Add(gbError);
        Controls.Add(panelHeader);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ErrorForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Fehler";
        TopMost = true;
        panelHeader.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)picIcon).EndInit();
        gbError.ResumeLayout(false);
        gbError.PerformLayout();
        ResumeLayout(false);
    }
}
