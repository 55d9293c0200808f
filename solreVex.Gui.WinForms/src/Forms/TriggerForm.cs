/*
 * Edits one PrintTrigger in a modal dialog. The constructor binds the simple fields directly to
 * the model. The Load handler asynchronously fills the data source, layout, printer and worker
 * lists from one database context, and the selection handlers write the chosen Id or name straight
 * into the model. Saving checks the data source, copies the condition editor's result into
 * FilterCondition and its string form into TriggerCondition, and returns OK. The refresh and reset
 * buttons each open their own context, and all async work runs through FormUtils.SafeInvokeAsync
 * with the form's token.
 */
using System.Drawing.Printing;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Models;
using System.Diagnostics.CodeAnalysis;
using solreVex.Data.System;
using System.Data.Common;
using System.Drawing.Printing;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Conditions;
using solreVex.Shared.Extensions;
using solreVex.Shared.Models;
using Microsoft.EntityFrameworkCore;


namespace solreVex.Gui.WinForms.Forms
{
    internal partial class TriggerForm : Form
    {
        /// <summary>
        /// The caller's object, edited in place: bindings and selection handlers change it while
        /// the dialog is open, so an aborted dialog can still leave earlier selections in it.
        /// </summary>
        private readonly PrintTrigger _model;

        /// <summary>
        /// Null while no data source is selected; it is replaced whenever the data source selection
        /// changes.
        /// </summary>
        CompositeConditionControl? _compositeConditionControl;

        /// <summary>
        /// Passed to every async call of this form.
        /// </summary>
        private readonly CancellationTokenSource _cts = new ();

        private async ValueTask FormLoadAsync(CancellationToken ct)
        {
            // Declared outside the try so the finally can dispose it even when a query fails or is
            // cancelled.
            SystemDbContext? ctx = null;
            try
            {
                ctx = SystemDbContextFactory.Build();

                // Each list is cleared before it is filled, so a repeated load shows no duplicate
                // entries.
                cbDataSource.Items.Clear();

                var datasources = await ctx.ListDataSourcesAsync(ct);
                foreach (var ds in datasources)
                    cbDataSource.Items.Add(ds);

                // A stored DataSourceId that no longer exists in the list leaves the selection empty. Setting
                // SelectedItem raises SelectedIndexChanged, which rebuilds the condition control
                // for this data source.
                if (_model.DataSourceId > 0)
                    cbDataSource.SelectedItem = datasources.FirstOrDefault(p => p.Id == _model.DataSourceId);

                cbLayout.Items.Clear();
                var layout = await ctx.GetEntityModelListAsync<PrintLayout>(ct);

                // The placeholder with Id 0 sits at index 0, so selecting it sets PrintLayoutId to
                // 0 through cbLayout_SelectedIndexChanged.
                cbLayout.Items.Add(new PrintLayout() { Id = 0, Name = " - Keins - " });
                foreach (var lay in layout)
                    cbLayout.Items.Add(lay);

                // An Id of 0 or less falls back to the "no layout" entry; a positive Id that is
                // missing from the list leaves the selection empty.
                if (_model.PrintLayoutId > 0)
                    cbLayout.SelectedItem = layout.FirstOrDefault(p => p.Id == _model.PrintLayoutId);
                else
                    cbLayout.SelectedIndex = 0;
                

                // This combo is editable and bound by Text, so a stored printer name that is not
                // installed here still shows.
                cbPrinter.Items.Clear();
                foreach (var printer in PrinterSettings.InstalledPrinters)
                    cbPrinter.Items.Add(printer);

                cbWorker.Items.Clear();
                var workers = await ctx.GetEntityModelListAsync<ServiceWorker>(ct);
                foreach (var printer in workers)
                    cbWorker.Items.Add(printer);

                // Workers are matched by Name because the model stores the worker's name; an empty
                // name leaves no selection.
                if (!string.IsNullOrEmpty(_model.ServiceWorker))
                    cbWorker.SelectedItem = workers.FirstOrDefault(p => p.Name == _model.ServiceWorker);
            }
            finally { if (ctx != null) await ctx.DisposeAsync(); }
        }


        private void btnReset_Click(object sender, EventArgs e)
        {
            FormUtils.SafeInvokeAsync(this, UpdateResetTrigger, _cts.Token);
        }

        private void btRefreshExecTime_Click(object sender, EventArgs e)
        {
            FormUtils.SafeInvokeAsync(this, UpdateLastExecution, _cts.Token);
        }

        private void TriggerForm_Load(object sender, EventArgs e)
        {
            FormUtils.SafeInvokeAsync(this, FormLoadAsync, _cts.Token);
        }

        public TriggerForm(PrintTrigger model)
        {
            // When BuildConditionControl runs here, no data source is selected yet, so it only
            // clears the panel; the editor appears once FormLoadAsync selects the stored data
            // source.
            InitializeComponent();

            // Speichere das Model und hole die Daten aus der Datenbank
            this._model = model;
            this.btRefreshExecTime.Enabled = model.Id > 0;
            
            BuildConditionControl();

            // Binde das Model and die Controls
            cbDataSource.ValueMember = nameof(DataSource.Id);
            cbDataSource.DisplayMember = nameof(DataSource.Name);

            cbLayout.ValueMember = nameof(PrintLayout.Id);
            cbLayout.DisplayMember = nameof(PrintLayout.Name);

            cbWorker.ValueMember = nameof(ServiceWorker.Id);
            cbWorker.DisplayMember = nameof(ServiceWorker.Name);


            tbName.DataBindings.Add(new Binding("Text", _model, nameof(PrintTrigger.Name)));
            tbLastExecution.DataBindings.Add(new Binding("Text", _model, nameof(PrintTrigger.LastExecution)));
            cbPrinter.DataBindings.Add(new Binding("Text", _model, nameof(PrintTrigger.PrinterName)));
            cbActive.DataBindings.Add(new Binding("Checked", _model, nameof(PrintTrigger.Active)));
            numInterval.DataBindings.Add(new Binding("Value", _model, nameof(PrintTrigger.PollingIntervall)));
            // The checkbox means "abort on error", so it shows the inverse: ContinueOnError true
            // leaves it unchecked, and btSave_Click inverts it back.
            cbContinueOnError.Checked = !_model.ContinueOnError;

            this.btn_Reset.Enabled = _model.Id > 0;
        }

        /// <summary>
        /// Event-Handler zum Schließen des Dialogs mit dem Rückgabswert OK
        /// und zum Übernehmen der Werte in das Model
        /// </summary>
        private void btSave_Click(object sender, EventArgs e)
        {
            _model.ContinueOnError = !cbContinueOnError.Checked;

            // Only a stored Id or the data source handler sets this; 0 means none was chosen, and
            // the dialog stays open.
            if (_model.DataSourceId == 0)
            {
                MessageBox.Show($"Datenquelle darf nicht leer sein.");
                return;
            }

            // With no editor the test is true and both fields keep their values; with an editor
            // holding an empty condition both are cleared; otherwise the editor's condition and
            // its ToString() are stored.
            if (!(_compositeConditionControl?.Condition.IsEmpty() ?? false))
            {
                _model.FilterCondition = (Condition?)_compositeConditionControl?.Condition ?? _model.FilterCondition;
                _model.TriggerCondition = _model.FilterCondition?.ToString() ?? _model.TriggerCondition;
            }
            else
            {
                _model.FilterCondition = null;
                _model.TriggerCondition = null;
            }
                
            // Close the form and return an OK result
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cbLayout_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The placeholder item also passes this check and writes Id 0.
            if (cbLayout.SelectedItem is PrintLayout model)
                _model.PrintLayoutId = model.Id;
        }

        private void cbDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDataSource.SelectedItem is DataSource ds)
            {
                _model.DataSourceId = ds.Id;
                BuildConditionControl();
            }
        }

        private void cbWorker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbWorker.SelectedItem is ServiceWorker worker)
                _model.ServiceWorker = worker.Name;

        }

        private void btAbort_Click(object sender, EventArgs e)
        {
            // Close the form and return an Abort result
            DialogResult = DialogResult.Abort;
            Close();
        }


        private async ValueTask UpdateLastExecution(CancellationToken ct)
        {
            // An Id of 0 is an unsaved trigger with no database row to read.
            if (_model.Id == 0) return;

            await using SystemDbContext ctx = SystemDbContextFactory.Build();

            var res = await ctx.GetEntityValueAsync<PrintTrigger, DateTime>(_model.Id, p => p.LastExecution, CancellationToken.None);
            // A missing value leaves the shown time unchanged.
            if (res.HasValue)
                _model.LastExecution = res.Value;

        }

        private async ValueTask UpdateResetTrigger(CancellationToken ct)
        {
            await using SystemDbContext ctx = SystemDbContextFactory.Build();
             // Only sets the trigger's ResetTrigger flag in the database; the button is enabled
             // only for saved triggers.
             await ctx.SetEntityValueAsync<PrintTrigger, bool>(_model.Id, p => p.ResetTrigger, true, ct);
        }


        private void BuildConditionControl()
        {
            var ds = this.cbDataSource.SelectedItem as DataSource;
            if (ds is null) 
            { 
                this.panel1.Controls.Clear();
                _compositeConditionControl = null;
                return;
            }

            // The editor is built from the model's saved FilterCondition, so edits made in the
            // previous editor are dropped when the data source changes.
            _compositeConditionControl = ConditionUtils.BuildControl(_model.FilterCondition, ds);
            this.panel1.Controls.Clear();
            this.panel1.Controls.Add(_compositeConditionControl);
        }
    }
}
