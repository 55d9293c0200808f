/*
 * Shows one print log entry in read-only fields and, once the form loads, fills a grid with all
 * entries that share its job number, read from the system database. Callers use the static
 * ShowDialog, which builds the form, sets the window title and shows it modally. DisplayEntry
 * fills the fields and records the shown entry in _currentEntry; it runs from the constructor and
 * again whenever the grid's current row changes, so the copy button serialises whichever entry is
 * on screen. The database load runs asynchronously under a token that is cancelled when the form
 * is disposed.
 */
using System.Text.Json;

using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Gui.WinForms.Forms
{
    /// <summary>
    /// Represents a dialog for displaying the details of a single log entry as well as all for the related print job.
    /// </summary>
    internal partial class LogMessageDetails : Form
    {
        /// <summary>
        /// Indented output keeps the copied text readable when pasted.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new()
                                                                    {
                                                                        WriteIndented = true
                                                                    };

        /// <summary>
        /// The entry the dialog was opened for; it decides which job's logs are loaded and which
        /// grid row gets selected.
        /// </summary>
        private readonly PrintLogEntry _initialLogEntry;
        /// <summary>
        /// Entry currently shown in the fields and copied by the copy button; replaced on each grid
        /// selection change.
        /// </summary>
        private          PrintLogEntry _currentEntry;

        /// <summary>
        /// Cancelled once the form is disposed, so a query still running after the dialog closes is
        /// abandoned.
        /// </summary>
        private readonly CancellationTokenSource _cts = new();

        /// <summary>
        /// Initializes the dialog for the given log entry.
        /// </summary>
        /// <param name="logEntry">The log entry to display.</param>
        private LogMessageDetails(PrintLogEntry logEntry)
        {
            _initialLogEntry = logEntry;
            _currentEntry    = logEntry;

            // Must run before DisplayEntry, which writes to the controls created here.
            InitializeComponent();
            DataGridViewUtils.ApplyStyle(dataGrid_JobLogs);
            DisplayEntry(logEntry);

            if (!DesignMode)
            {
                Disposed += (_, _) => _cts.Cancel();
            }
        }

        /// <summary>
        /// Displays the log entry details dialog.
        /// </summary>
        /// <param name="logEntry">The log entry to display.</param>
        /// <returns><see cref="DialogResult.OK"/></returns>
        public static DialogResult ShowDialog(PrintLogEntry logEntry)
        {
            using var dialog = new LogMessageDetails(logEntry);
            // Job number 255 gives "#000000ff", since x8 pads to eight lowercase hex digits;
            // without a job number the timestamp in general format is used instead.
            dialog.Text = logEntry.JobNo > 0
                              ? $"favor.ID - Log-Details (Auftrag #{logEntry.JobNo:x8})"
                              : $"favor.ID - Log-Details ({logEntry.TimeStamp:G})";

            // The using disposes the form after the modal loop ends, and disposal cancels _cts.
            return dialog.ShowDialog();
        }

        private void LogMessageDetails_Load(object? sender, EventArgs e)
        {
            // Passes the form's token so the load can be cancelled on dispose.
            this.SafeInvokeAsync(LoadJobLogsAsync, _cts.Token);
        }

        private async ValueTask LoadJobLogsAsync(CancellationToken ct)
        {
            // Only a positive job number is looked up; zero or negative falls through to the
            // single-row view below.
            if (_initialLogEntry.JobNo > 0)
            {
                var ctx = solreVex.Data.System.SystemDbContextFactory.Build();
                try
                {
                    List<PrintLogEntry> jobLogs = await ctx.GetJobLogsAsync(_initialLogEntry.JobNo, ct);
                    // An empty result also falls through to the fallback, so the grid always shows
                    // at least the opening entry.
                    if (jobLogs.Count > 0)
                    {
                        dataGrid_JobLogs.SuspendLayout();
                        dataGrid_JobLogs.DataSource = jobLogs;
                        dataGrid_JobLogs.ResumeLayout();

                        // Job 255 with 3 entries gives a title ending in "#000000ff (3)".
                        gbJobLogs.Text = $"Alle Protokolleinträge zu Auftrag #{_initialLogEntry.JobNo:x8} ({jobLogs.Count})";
                        // Binding the list can make another row current, and SelectionChanged then
                        // displays that entry; making the opening entry's row current brings the
                        // fields back to it. If no row matches by Id, the fields keep whatever
                        // binding displayed.
                        for (var i = 0; i < dataGrid_JobLogs.Rows.Count; i++)
                        {
                            if (dataGrid_JobLogs.Rows[i].DataBoundItem is PrintLogEntry rowEntry &&
                                rowEntry.Id == _initialLogEntry.Id)
                            {
                                dataGrid_JobLogs.ClearSelection();
                                dataGrid_JobLogs.Rows[i].Selected = true;
                                dataGrid_JobLogs.CurrentCell      = dataGrid_JobLogs.Rows[i].Cells[0];
                                break;
                            }
                        }

                        // Skips the fallback; the finally block still disposes the context.
                        return;
                    }
                }
                finally
                {
                    if (ctx != null)
                    {
                        await ctx.DisposeAsync();
                    }
                }
            }

            // Fallback view holding just the opening entry.
            dataGrid_JobLogs.SuspendLayout();
            dataGrid_JobLogs.DataSource = new List<PrintLogEntry> { _initialLogEntry };
            dataGrid_JobLogs.ResumeLayout();

            gbJobLogs.Text = _initialLogEntry.JobNo > 0
                                 ? $"Alle Protokolleinträge zu Auftrag #{_initialLogEntry.JobNo:x8} (1)"
                                 : "Protokolleintrag (Keine Auftragsnummer)";
        }

        private void DisplayEntry(PrintLogEntry logEntry)
        {
            _currentEntry = logEntry;

            // With an exception present, it follows the message after a blank line and a
            // separator; a null message then leaves the text starting with the blank lines.
            tb_Message.Text = string.IsNullOrWhiteSpace(logEntry.Exception)
                                  ? logEntry.Message ?? string.Empty
                                  : $"{logEntry.Message}{Environment.NewLine}{Environment.NewLine}--- Exception ---{Environment.NewLine}{logEntry.Exception}";
            tb_Level.Text     = logEntry.Level ?? string.Empty;
            tb_Timestamp.Text = logEntry.TimeStamp.ToString("G");
            // "-" marks a missing job number, covering zero and negative values.
            tb_JobNo.Text     = logEntry.JobNo > 0 ? $"{logEntry.JobNo:x8}" : "-";

            tb_Username.Text   = logEntry.UserName ?? string.Empty;
            tb_Hostname.Text   = logEntry.HostName ?? string.Empty;
            tb_Layout.Text     = logEntry.PrintLayout ?? string.Empty;
            tb_Printer.Text    = logEntry.PrinterName ?? string.Empty;
            tb_Datasource.Text = logEntry.DataSource ?? string.Empty;
            tb_Key.Text        = logEntry.PrimaryKeys ?? string.Empty;

            // Color based on log level
            if (logEntry.Level == "Error")
            {
                tb_Level.BackColor = ColorUtils.ErrorBackgroundColor;
                tb_Level.ForeColor = Color.Firebrick;
            }
            else if (logEntry.Level == "Warning")
            {
                tb_Level.BackColor = ColorUtils.WarningBackgroundColor;
                tb_Level.ForeColor = Color.DarkGoldenrod;
            }
            else
            {
                // Any other level, including null or differently cased text such as "error",
                // resets the colours; needed because the same textbox is reused for every selected
                // row.
                tb_Level.BackColor = SystemColors.Window;
                tb_Level.ForeColor = SystemColors.WindowText;
            }

            // Update header
            lbHeaderTitle.Text = logEntry.JobNo > 0
                                     ? $"Protokolleintrag Details - Auftrag #{logEntry.JobNo:x8}"
                                     : "Protokolleintrag Details";

            // Missing level or host is shown as "-".
            lbHeaderSubtitle.Text = $"Zeitpunkt: {logEntry.TimeStamp:G} | Level: {logEntry.Level ?? "-"} | Host: {logEntry.HostName ?? "-"}";
        }

        private void dataGrid_JobLogs_SelectionChanged(object sender, EventArgs e)
        {
            // CurrentRow can be null, for example while the grid is empty; the fields then keep
            // the last shown entry.
            if (dataGrid_JobLogs.CurrentRow?.DataBoundItem is not PrintLogEntry selectedEntry)
            {
                return;
            }


            DisplayEntry(selectedEntry);
        }

        private void dataGrid_JobLogs_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells arrive with index -1 and are skipped here.
            if (e.RowIndex < 0 || e.RowIndex >= dataGrid_JobLogs.Rows.Count)
            {
                return;
            }

            if (dataGrid_JobLogs.Rows[e.RowIndex].DataBoundItem is not PrintLogEntry rowEntry)
            {
                return;
            }

            // Only the level column is coloured; nameof yields "colJobLevel", which matches the
            // Name the designer assigns.
            if (dataGrid_JobLogs.Columns[e.ColumnIndex].Name != nameof(colJobLevel))
            {
                return;
            }

            // Selection colours are set too, so a coloured cell stays marked while its row is
            // selected; other levels keep the default style.
            if (rowEntry.Level == "Error")
            {
                e.CellStyle.BackColor          = ColorUtils.ErrorBackgroundColor;
                e.CellStyle.ForeColor          = Color.Firebrick;
                e.CellStyle.SelectionBackColor = ColorUtils.ErrorBackgroundColor2;
                e.CellStyle.SelectionForeColor = Color.Firebrick;
            }
            else if (rowEntry.Level == "Warning")
            {
                e.CellStyle.BackColor          = ColorUtils.WarningBackgroundColor;
                e.CellStyle.ForeColor          = Color.DarkGoldenrod;
                e.CellStyle.SelectionBackColor = ColorUtils.WarningBackgroundColor2;
                e.CellStyle.SelectionForeColor = Color.DarkGoldenrod;
            }
        }

        private void btn_Copy_Click(object sender, EventArgs e)
        {
            try
            {
                // Serialises the entry on screen, which may differ from the one the dialog opened
                // with; any exception from serialising or the clipboard is swallowed with no
                // message.
                Clipboard.SetText(JsonSerializer.Serialize(_currentEntry, JsonOptions));
            }
            catch
            {
            }
        }
    }
}
