/*
 * Builds a modal dialog for one failed print job. The private constructor fills the job line and
 * the message box from the job, and Show wraps construction, ShowDialog and disposal into one
 * call. The result comes from the DialogResult values set on the three buttons. Enter picks Retry
 * and Escape picks Ignore.
 */
using System.ComponentModel;
using solreVex.Services.Print;

namespace solreVex.Gui.WinForms.Forms;

/// <summary>
/// Asks what to do with a failed print job: <see cref="DialogResult.Abort"/> discards all queued
/// jobs, <see cref="DialogResult.Retry"/> queues the job again, <see cref="DialogResult.Ignore"/>
/// drops only this job.
/// </summary>
internal class JobFailedDialog : Form
{
    private IContainer? components;
    private Panel panelHeader = null!;
    private Panel headerDivider = null!;
    private PictureBox picIcon = null!;
    private Label lbHeaderTitle = null!;
    private Label lbJob = null!;
    private GroupBox gbError = null!;
    private TextBox tbMessage = null!;
    private Button btnAbort = null!;
    private Button btnRetry = null!;
    private Button btnIgnore = null!;

    private JobFailedDialog(PrintJob job)
    {
        InitializeComponent();
        picIcon.Image = SystemIcons.Error.ToBitmap();
        // The job number is formatted as eight lowercase hex digits, matching the print log grid's
        // job column.
        lbJob.Text = $"Auftrag #{job.JobNo:x8} - Layout '{job.LayoutName}', Gerät '{job.PrinterName}', " +
                     $"{job.PrimaryKey.Name}: {job.PrimaryKey.Value}";
        // The failed execution step goes on the first line and the job's message below it.
        tbMessage.Text = $"Schritt: {job.ExecutionStep}{Environment.NewLine}{job.Message}";
    }

    /// <summary>
    /// Shows the dialog for a failed job.
    /// </summary>
    /// <returns>Abort, Retry or Ignore</returns>
    public static DialogResult Show(PrintJob job, IWin32Window owner)
    {
        using JobFailedDialog dialog = new(job);
        // A form shown with ShowDialog is not disposed when it closes, so the using statement
        // disposes it after the result is read.
        return dialog.ShowDialog(owner);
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
        lbJob = new Label();
        lbHeaderTitle = new Label();
        picIcon = new PictureBox();
        gbError = new GroupBox();
        tbMessage = new TextBox();
        btnAbort = new Button();
        btnRetry = new Button();
        btnIgnore = new Button();
        panelHeader.SuspendLayout();
        ((ISupportInitialize)picIcon).BeginInit();
        gbError.SuspendLayout();
        SuspendLayout();
        // 
        // panelHeader
        // 
        panelHeader.BackColor = Color.White;
        panelHeader.Controls.Add(headerDivider);
        panelHeader.Controls.Add(lbJob);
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
        // lbJob
        // 
        lbJob.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbJob.Font = new Font("Segoe UI", 9F);
        lbJob.ForeColor = Color.FromArgb(70, 70, 70);
        lbJob.Location = new Point(58, 33);
        lbJob.Name = "lbJob";
        lbJob.Size = new Size(474, 26);
        lbJob.TabIndex = 2;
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
        lbHeaderTitle.Text = "Druckauftrag fehlgeschlagen";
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
        gbError.Size = new Size(516, 135);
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
        tbMessage.Size = new Size(491, 101);
        tbMessage.TabIndex = 0;
        // 
        // btnAbort
        // 
        btnAbort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnAbort.DialogResult = DialogResult.Abort;
        btnAbort.Location = new Point(174, 222);
        btnAbort.Name = "btnAbort";
        btnAbort.Size = new Size(134, 28);
        btnAbort.TabIndex = 2;
        btnAbort.Text = "Alle abbrechen";
        btnAbort.UseVisualStyleBackColor = true;
        // 
        // btnRetry
        // 
        btnRetry.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnRetry.DialogResult = DialogResult.Retry;
        btnRetry.Location = new Point(314, 222);
        btnRetry.Name = "btnRetry";
        btnRetry.Size = new Size(102, 28);
        btnRetry.TabIndex = 3;
        btnRetry.Text = "Wiederholen";
        btnRetry.UseVisualStyleBackColor = true;
        // 
        // btnIgnore
        // 
        btnIgnore.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnIgnore.DialogResult = DialogResult.Ignore;
        btnIgnore.Location = new Point(422, 222);
        btnIgnore.Name = "btnIgnore";
        btnIgnore.Size = new Size(108, 28);
        btnIgnore.TabIndex = 4;
        btnIgnore.Text = "Überspringen";
        btnIgnore.UseVisualStyleBackColor = true;
        // 
        // JobFailedDialog
        // 
        AcceptButton = btnRetry;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnIgnore;
        ClientSize = new Size(544, 262);
        Controls.Add(btnAbort);
        Controls.Add(btnRetry);
        Controls.Add(btnIgnore);
        Controls.Add(gbError);
        Controls.Add(panelHeader);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "JobFailedDialog";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Druckfehler";
        TopMost = true;
        panelHeader.ResumeLayout(false);
        ((ISupportInitialize)picIcon).EndInit();
        gbError.ResumeLayout(false);
        gbError.PerformLayout();
        ResumeLayout(false);
    }
}
