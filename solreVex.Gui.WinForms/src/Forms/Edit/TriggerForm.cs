/*
 * Edits one PrintTrigger in place. The constructor binds the name, last execution, active flag and
 * polling interval straight to the model. The load handler then fills the data source, layout,
 * printer and worker lists from a database context and selects the entries that match the model.
 * Selection handlers copy the chosen ids or names back into the model, and choosing a data source
 * rebuilds the condition editor in panel1. Save checks the data source, writes the condition and
 * closes with OK, while refresh and reset read or write the stored trigger directly through their
 * own contexts.
 */
using solreVex.Data.System;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Utils;
using solreVex.Services;
using solreVex.Shared;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System.ComponentModel;
using System.Linq.Expressions;

namespace solreVex.Gui.WinForms.Forms.Edit;

internal class TriggerForm : Form
{
    /// <summary>
    /// The same instance the caller passed in; bindings and selection handlers write into it
    /// immediately, so edits are already on it when the form closes, whichever button closed it.
    /// </summary>
    private readonly PrintTrigger _model;
    /// <summary>
    /// Stays null while no data source is selected; btSave_Click treats null like an empty
    /// condition.
    /// </summary>
    private CompositeConditionControl? _compositeConditionControl;
    /// <summary>
    /// Its token is handed to each handler started through SafeInvokeAsync.
    /// </summary>
    private readonly CancellationTokenSource _cts = new();

    private IContainer? components;
    private Panel panelHeader;
    private Panel headerDivider;
    private PictureBox picHeader;
    private Label lbHeaderTitle;
    private Label lbHeaderSubtitle;
    private Button btAbort;
    private Button btSave;
    private CheckBox cbContinueOnError;
    private Label label1;
    private ComboBox cbDataSource;
    private ComboBox cbLayout;
    private ComboBox cbPrinter;
    private TextBox tbName;
    private TextBox tbLastExecution;
    private Label label2;
    private Label label3;
    private Label label4;
    private Label label6;
    private Button btRefreshExecTime;
    private ComboBox cbWorker;
    private Label label7;
    private CheckBox cbActive;
    private NumericUpDown numInterval;
    private Label label8;
    private Label label9;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    private Button btn_Reset;
    private ToolTip toolTip1;
    private Panel panel1;

    public TriggerForm(PrintTrigger model)
    {
        InitializeComponent();

        _model = model;
        // Refresh and reset act on the stored record, so they stay disabled until the trigger has
        // an Id.
        btRefreshExecTime.Enabled = model.Id > 0;

        // At this point cbDataSource has no items yet, so this clears panel1 and leaves the editor
        // null; the real editor appears once FormLoadAsync selects the stored data source.
        BuildConditionControl();

        // The lists hold the entity objects themselves, and these members only choose the shown
        // text; the handlers read SelectedItem, not SelectedValue.
        cbDataSource.ValueMember = nameof(DataSource.Id);
        cbDataSource.DisplayMember = nameof(DataSource.Name);
        cbLayout.ValueMember = nameof(PrintLayout.Id);
        cbLayout.DisplayMember = nameof(PrintLayout.Name);
        cbPrinter.ValueMember = nameof(SelectModel.Value);
        cbPrinter.DisplayMember = nameof(SelectModel.DisplayName);
        cbWorker.ValueMember = nameof(ServiceWorker.Id);
        cbWorker.DisplayMember = nameof(ServiceWorker.Name);

        // Simple bindings keyed by property name; the read-only tbLastExecution only displays,
        // while the other three write user edits back into _model.
        tbName.DataBindings.Add("Text", _model, nameof(_model.Name));
        tbLastExecution.DataBindings.Add("Text", _model, nameof(_model.LastExecution));
        cbActive.DataBindings.Add("Checked", _model, nameof(_model.Active));
        numInterval.DataBindings.Add("Value", _model, nameof(_model.PollingIntervall));

        // The checkbox is labelled as stop-on-error, so it shows the inverse of ContinueOnError;
        // btSave_Click inverts it back on save.
        cbContinueOnError.Checked = !_model.ContinueOnError;

        btn_Reset.Enabled = _model.Id > 0;
    }

    private void btnReset_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(UpdateResetTrigger, _cts.Token);
    }

    private void btRefreshExecTime_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(UpdateLastExecution, _cts.Token);
    }

    private void TriggerForm_Load(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(FormLoadAsync, _cts.Token);
    }

    private async ValueTask FormLoadAsync(CancellationToken ct)
    {
        // One context serves all lookups and is disposed in finally, even after an error or
        // cancellation.
        var ctx = SystemDbContextFactory.Build();

        try
        {
            cbDataSource.Items.Clear();
            var datasources = await ctx.ListDataSourcesAsync(ct);

            foreach (var ds in datasources)
                cbDataSource.Items.Add(ds);

            // First throws if the stored data source id is not in the list; the catch below only
            // logs it, and the remaining combo boxes stay unfilled.
            if (_model.DataSourceId > 0)
                cbDataSource.SelectedItem = datasources.First(p => p.Id == _model.DataSourceId);

            // Setting SelectedItem above fires cbDataSource_SelectedIndexChanged, which sets
            // DataSourceId and builds the condition editor; for a new trigger with DataSourceId 0
            // nothing is selected and the editor stays empty.
            cbLayout.Items.Clear();
            var layouts = await ctx.GetEntityModelListAsync<PrintLayout>(ct);

            // Placeholder with Id 0 lets the user clear the layout; selecting it writes
            // PrintLayoutId = 0 through cbLayout_SelectedIndexChanged.
            cbLayout.Items.Add(new PrintLayout { Id = 0, Name = " - Keins - " });
            foreach (var ly in layouts)
                cbLayout.Items.Add(ly);


            // As with the data source, First throws when the stored layout id is missing, so the
            // printer and worker lists are then left unfilled.
            if (_model.PrintLayoutId > 0)
                cbLayout.SelectedItem = layouts.First(p => p.Id == _model.PrintLayoutId);
            else
                cbLayout.SelectedIndex = 0;

            cbPrinter.Items.Clear();
            // An empty printer name stands for automatic selection and is the fallback when the
            // stored name is not among the listed printers.
            cbPrinter.Items.Add(new SelectModel("", "- Automatisch -"));

            var printers = await ctx.GetHardwareListForHostAsync("*", ct);
            // A null printer list yields an empty sequence, leaving only the automatic entry.
            foreach (var prn in printers.Value ?? [])
                cbPrinter.Items.Add(new SelectModel(prn, prn));

            // Example: a stored name "P1" that is not listed falls back to the empty automatic
            // entry, and cbPrinter_SelectedIndexChanged then writes "" into PrinterName.
            cbPrinter.SelectedItem = cbPrinter.Items.Cast<SelectModel>()
                .FirstOrDefault(p => p.Value == _model.PrinterName) ?? cbPrinter.Items[0];

            cbWorker.Items.Clear();
            var workers = await ctx.GetEntityModelListAsync<ServiceWorker>(ct);
            foreach (var wrk in workers)
                cbWorker.Items.Add(wrk);

            // When no worker has the stored name, FirstOrDefault gives null, nothing is selected,
            // and ServiceWorker keeps its stored name because the handler writes only for a real
            // ServiceWorker item.
            if (!String.IsNullOrEmpty(_model.ServiceWorker))
                cbWorker.SelectedItem = workers.FirstOrDefault(p => p.Name == _model.ServiceWorker);

        }
        catch (Exception ex)
        {
            // Errors are only logged; the form stays open with whatever lists were filled so far.
            Log.Error(ex.FormatExceptionMessage());
        }
        finally
        {
            if (ctx is not null)
                await ctx.DisposeAsync();
        }
    }

    private void btSave_Click(object sender, EventArgs e)
    {
        // Inverse of the constructor mapping: checked means stop on error, so ContinueOnError is
        // stored as its negation.
        _model.ContinueOnError = !cbContinueOnError.Checked;

        // DataSourceId is set only by choosing a data source, so a new trigger cannot be saved
        // without one.
        if (_model.DataSourceId == 0)
        {
            MessageBox.Show("Datenquelle darf nicht leer sein.");
            return;
        }

        // Only a non-empty condition is stored; an empty or missing condition clears both the
        // object and its string form so they stay in step.
        if (_compositeConditionControl?.Condition.IsEmpty() is false)
        {
            // TriggerCondition is the text form of the same condition, produced by ToString from
            // the object just stored.
            _model.FilterCondition = (Condition?)_compositeConditionControl?.Condition;
            _model.TriggerCondition = _model.FilterCondition.ToString();
        }
        else
        {
            _model.FilterCondition = null;
            _model.TriggerCondition = null;
        }

        // The model is already fully updated when the caller receives OK.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void cbLayout_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The placeholder with Id 0 also passes this check, which is how the layout gets cleared.
        if (cbLayout.SelectedItem is PrintLayout layout)
            _model.PrintLayoutId = layout.Id;
    }

    private void cbDataSource_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cbDataSource.SelectedItem is DataSource ds)
        {
            _model.DataSourceId = ds.Id;
            // The condition editor depends on the chosen data source, so it is rebuilt on every
            // change, starting from the model's current filter.
            BuildConditionControl();
        }
    }

    private void cbWorker_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cbWorker.SelectedItem is ServiceWorker wrk)
            _model.ServiceWorker = wrk.Name;
    }

    private void cbPrinter_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cbPrinter.SelectedItem is SelectModel sm)
            _model.PrinterName = sm.Value;
    }

    private void btAbort_Click(object sender, EventArgs e)
    {
        // Values already written through bindings and handlers remain on _model; only
        // ContinueOnError and the condition are left as they were.
        DialogResult = DialogResult.Abort;
        Close();
    }

    private async ValueTask UpdateLastExecution(CancellationToken ct)
    {
        // A trigger without an Id has no row to read, so the textbox is left unchanged.
        if (_model.Id == 0)
            return;

        await using var ctx = SystemDbContextFactory.Build();

        // Reads only LastExecution from the database; the binding on tbLastExecution then shows
        // the fresh value (read again: the trigger raises no change events).
        var result = await ctx.GetEntityValueAsync<PrintTrigger, DateTime>(_model.Id, p => p.LastExecution, CancellationToken.None);
        if (result.HasValue)
            _model.LastExecution = result.Value;
        // Index 0 is the Text binding added in the constructor, the only binding on this textbox;
        // it is reread even when no value came back.
        tbLastExecution.DataBindings[0].ReadValue();
    }

    private async ValueTask UpdateResetTrigger(CancellationToken ct)
    {
        // Only reachable for a stored trigger, since btn_Reset is enabled only when Id is above
        // zero.
        await using var ctx = SystemDbContextFactory.Build();
        // Sets only the ResetTrigger flag in the database, independent of Save, so the worker
        // prints all matching records again.
        await ctx.SetEntityValueAsync<PrintTrigger, Boolean>(_model.Id, p => p.ResetTrigger, true, ct);
    }

    private void BuildConditionControl()
    {
        // Without a selected data source the condition panel is emptied and btSave_Click clears
        // the filter.
        if (cbDataSource.SelectedItem is DataSource dataSource is false)
        {
            panel1.Controls.Clear();
            _compositeConditionControl = null;
            return;
        }

        // The old editor is removed before the new one is added, so panel1 always holds at most
        // one condition editor.
        _compositeConditionControl = ConditionUtils.BuildControl(_model.FilterCondition, dataSource);
        panel1.Controls.Clear();
        panel1.Controls.Add(_compositeConditionControl);
    }

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // components holds toolTip1, so disposing it releases the tooltip.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and wires every event handler, including Load, which starts FormLoadAsync.
    /// numInterval allows 1 to 86400 seconds; its default of 10 is overwritten by the binding to
    /// PollingIntervall. Enter triggers btSave and Escape triggers btAbort.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        panelHeader = new Panel();
        headerDivider = new Panel();
        lbHeaderSubtitle = new Label();
        lbHeaderTitle = new Label();
        picHeader = new PictureBox();
        btAbort = new Button();
        btSave = new Button();
        cbContinueOnError = new CheckBox();
        label1 = new Label();
        cbDataSource = new ComboBox();
        cbLayout = new ComboBox();
        cbPrinter = new ComboBox();
        tbName = new TextBox();
        tbLastExecution = new TextBox();
        label2 = new Label();
        label3 = new Label();
        label4 = new Label();
        label6 = new Label();
        btRefreshExecTime = new Button();
        cbWorker = new ComboBox();
        label7 = new Label();
        cbActive = new CheckBox();
        numInterval = new NumericUpDown();
        label8 = new Label();
        label9 = new Label();
        groupBox1 = new GroupBox();
        panel1 = new Panel();
        groupBox2 = new GroupBox();
        btn_Reset = new Button();
        toolTip1 = new ToolTip(components);
        panelHeader.SuspendLayout();
        ((ISupportInitialize)picHeader).BeginInit();
        ((ISupportInitialize)numInterval).BeginInit();
        groupBox1.SuspendLayout();
        groupBox2.SuspendLayout();
        SuspendLayout();
        // 
        // panelHeader
        // 
        panelHeader.BackColor = Color.White;
        panelHeader.Controls.Add(headerDivider);
        panelHeader.Controls.Add(lbHeaderSubtitle);
        panelHeader.Controls.Add(lbHeaderTitle);
        panelHeader.Controls.Add(picHeader);
        panelHeader.Dock = DockStyle.Top;
        panelHeader.Location = new Point(0, 0);
        panelHeader.Name = "panelHeader";
        panelHeader.Size = new Size(579, 68);
        panelHeader.TabIndex = 28;
        // 
        // headerDivider
        // 
        headerDivider.BackColor = Color.FromArgb(220, 224, 230);
        headerDivider.Dock = DockStyle.Bottom;
        headerDivider.Location = new Point(0, 67);
        headerDivider.Name = "headerDivider";
        headerDivider.Size = new Size(579, 1);
        headerDivider.TabIndex = 3;
        // 
        // lbHeaderSubtitle
        // 
        lbHeaderSubtitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderSubtitle.Font = new Font("Segoe UI", 9F);
        lbHeaderSubtitle.ForeColor = Color.FromArgb(100, 100, 100);
        lbHeaderSubtitle.Location = new Point(68, 36);
        lbHeaderSubtitle.Name = "lbHeaderSubtitle";
        lbHeaderSubtitle.Size = new Size(499, 20);
        lbHeaderSubtitle.TabIndex = 2;
        lbHeaderSubtitle.Text = "Auslöser, Datenquelle, Layout, Drucker und Worker-Einstellungen festlegen";
        // 
        // lbHeaderTitle
        // 
        lbHeaderTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderTitle.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold);
        lbHeaderTitle.ForeColor = Color.FromArgb(0, 102, 204);
        lbHeaderTitle.Location = new Point(68, 14);
        lbHeaderTitle.Name = "lbHeaderTitle";
        lbHeaderTitle.Size = new Size(499, 22);
        lbHeaderTitle.TabIndex = 1;
        lbHeaderTitle.Text = "Drucktrigger bearbeiten";
        // 
        // picHeader
        // 
        picHeader.Image = Properties.Resources.Trigger;
        picHeader.Location = new Point(14, 12);
        picHeader.Name = "picHeader";
        picHeader.Size = new Size(44, 44);
        picHeader.SizeMode = PictureBoxSizeMode.CenterImage;
        picHeader.TabIndex = 0;
        picHeader.TabStop = false;
        // 
        // btAbort
        // 
        btAbort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btAbort.Location = new Point(492, 574);
        btAbort.Name = "btAbort";
        btAbort.Size = new Size(75, 23);
        btAbort.TabIndex = 0;
        btAbort.Text = "Abbrechen";
        btAbort.Click += btAbort_Click;
        // 
        // btSave
        // 
        btSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btSave.Location = new Point(411, 574);
        btSave.Name = "btSave";
        btSave.Size = new Size(75, 23);
        btSave.TabIndex = 1;
        btSave.Text = "Speichern";
        btSave.UseVisualStyleBackColor = true;
        btSave.Click += btSave_Click;
        // 
        // cbContinueOnError
        // 
        cbContinueOnError.AutoSize = true;
        cbContinueOnError.Location = new Point(6, 56);
        cbContinueOnError.Name = "cbContinueOnError";
        cbContinueOnError.Size = new Size(126, 19);
        cbContinueOnError.TabIndex = 2;
        cbContinueOnError.Text = "Abbruch bei Fehler";
        cbContinueOnError.UseVisualStyleBackColor = true;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(12, 83);
        label1.Name = "label1";
        label1.Size = new Size(39, 15);
        label1.TabIndex = 3;
        label1.Text = "Name";
        // 
        // cbDataSource
        // 
        cbDataSource.DropDownStyle = ComboBoxStyle.DropDownList;
        cbDataSource.FormattingEnabled = true;
        cbDataSource.Location = new Point(15, 37);
        cbDataSource.Name = "cbDataSource";
        cbDataSource.Size = new Size(253, 23);
        cbDataSource.TabIndex = 4;
        cbDataSource.SelectedIndexChanged += cbDataSource_SelectedIndexChanged;
        // 
        // cbLayout
        // 
        cbLayout.DropDownStyle = ComboBoxStyle.DropDownList;
        cbLayout.FormattingEnabled = true;
        cbLayout.Location = new Point(286, 151);
        cbLayout.Name = "cbLayout";
        cbLayout.Size = new Size(259, 23);
        cbLayout.TabIndex = 5;
        cbLayout.SelectedIndexChanged += cbLayout_SelectedIndexChanged;
        // 
        // cbPrinter
        // 
        cbPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
        cbPrinter.FormattingEnabled = true;
        cbPrinter.Location = new Point(12, 151);
        cbPrinter.Name = "cbPrinter";
        cbPrinter.Size = new Size(261, 23);
        cbPrinter.TabIndex = 6;
        cbPrinter.SelectedIndexChanged += cbPrinter_SelectedIndexChanged;
        // 
        // tbName
        // 
        tbName.Location = new Point(12, 101);
        tbName.MaxLength = 128;
        tbName.Name = "tbName";
        tbName.Size = new Size(261, 23);
        tbName.TabIndex = 7;
        // 
        // tbLastExecution
        // 
        tbLastExecution.Location = new Point(285, 101);
        tbLastExecution.Name = "tbLastExecution";
        tbLastExecution.ReadOnly = true;
        tbLastExecution.Size = new Size(226, 23);
        tbLastExecution.TabIndex = 9;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(286, 83);
        label2.Name = "label2";
        label2.Size = new Size(104, 15);
        label2.TabIndex = 10;
        label2.Text = "Letzte Ausführung";
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new Point(14, 19);
        label3.Name = "label3";
        label3.Size = new Size(70, 15);
        label3.TabIndex = 11;
        label3.Text = "Datenquelle";
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Location = new Point(286, 133);
        label4.Name = "label4";
        label4.Size = new Size(43, 15);
        label4.TabIndex = 12;
        label4.Text = "Layout";
        // 
        // label6
        // 
        label6.AutoSize = true;
        label6.Location = new Point(12, 133);
        label6.Name = "label6";
        label6.Size = new Size(48, 15);
        label6.TabIndex = 14;
        label6.Text = "Drucker";
        // 
        // btRefreshExecTime
        // 
        btRefreshExecTime.Enabled = false;
        btRefreshExecTime.Image = Properties.Resources.Refresh;
        btRefreshExecTime.Location = new Point(516, 101);
        btRefreshExecTime.Name = "btRefreshExecTime";
        btRefreshExecTime.Size = new Size(29, 23);
        btRefreshExecTime.TabIndex = 16;
        btRefreshExecTime.UseVisualStyleBackColor = true;
        btRefreshExecTime.Click += btRefreshExecTime_Click;
        // 
        // cbWorker
        // 
        cbWorker.DropDownStyle = ComboBoxStyle.DropDownList;
        cbWorker.FormattingEnabled = true;
        cbWorker.Location = new Point(274, 37);
        cbWorker.Name = "cbWorker";
        cbWorker.Size = new Size(253, 23);
        cbWorker.TabIndex = 17;
        cbWorker.SelectedIndexChanged += cbWorker_SelectedIndexChanged;
        // 
        // label7
        // 
        label7.AutoSize = true;
        label7.Location = new Point(272, 19);
        label7.Name = "label7";
        label7.Size = new Size(45, 15);
        label7.TabIndex = 18;
        label7.Text = "Worker";
        // 
        // cbActive
        // 
        cbActive.AutoSize = true;
        cbActive.Location = new Point(6, 31);
        cbActive.Name = "cbActive";
        cbActive.Size = new Size(91, 19);
        cbActive.TabIndex = 19;
        cbActive.Text = "Trigger aktiv";
        cbActive.UseVisualStyleBackColor = true;
        // 
        // numInterval
        // 
        numInterval.Location = new Point(280, 37);
        numInterval.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
        numInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        numInterval.Name = "numInterval";
        numInterval.Size = new Size(137, 23);
        numInterval.TabIndex = 21;
        numInterval.Value = new decimal(new int[] { 10, 0, 0, 0 });
        // 
        // label8
        // 
        label8.AutoSize = true;
        label8.Location = new Point(280, 19);
        label8.Name = "label8";
        label8.Size = new Size(94, 15);
        label8.TabIndex = 22;
        label8.Text = "Abfrage Intervall";
        // 
        // label9
        // 
        label9.AutoSize = true;
        label9.Location = new Point(423, 40);
        label9.Name = "label9";
        label9.Size = new Size(59, 15);
        label9.TabIndex = 23;
        label9.Text = "Sekunden";
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(panel1);
        groupBox1.Controls.Add(label9);
        groupBox1.Controls.Add(cbDataSource);
        groupBox1.Controls.Add(label8);
        groupBox1.Controls.Add(numInterval);
        groupBox1.Controls.Add(label3);
        groupBox1.Location = new Point(12, 180);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new Size(552, 279);
        groupBox1.TabIndex = 24;
        groupBox1.TabStop = false;
        groupBox1.Text = "Auslöser";
        // 
        // panel1
        // 
        panel1.Location = new Point(15, 66);
        panel1.Name = "panel1";
        panel1.Size = new Size(520, 207);
        panel1.TabIndex = 24;
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(btn_Reset);
        groupBox2.Controls.Add(label7);
        groupBox2.Controls.Add(cbWorker);
        groupBox2.Controls.Add(cbActive);
        groupBox2.Controls.Add(cbContinueOnError);
        groupBox2.Location = new Point(12, 465);
        groupBox2.Name = "groupBox2";
        groupBox2.Size = new Size(552, 96);
        groupBox2.TabIndex = 27;
        groupBox2.TabStop = false;
        groupBox2.Text = "Worker";
        // 
        // btn_Reset
        // 
        btn_Reset.Location = new Point(390, 66);
        btn_Reset.Name = "btn_Reset";
        btn_Reset.Size = new Size(137, 23);
        btn_Reset.TabIndex = 20;
        btn_Reset.Text = "Zurücksetzen";
        toolTip1.SetToolTip(btn_Reset, "Der Trigger vergisst die gedruckten Datensätze und druckt alle Datensätze erneut, die dem Auslöser entsprechen.");
        btn_Reset.UseVisualStyleBackColor = true;
        btn_Reset.Click += btnReset_Click;
        // 
        // TriggerForm
        // 
        AcceptButton = btSave;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btAbort;
        ClientSize = new Size(579, 609);
        Controls.Add(groupBox2);
        Controls.Add(groupBox1);
        Controls.Add(btRefreshExecTime);
        Controls.Add(label6);
        Controls.Add(label4);
        Controls.Add(label2);
        Controls.Add(tbLastExecution);
        Controls.Add(tbName);
        Controls.Add(cbPrinter);
        Controls.Add(cbLayout);
        Controls.Add(label1);
        Controls.Add(btSave);
        Controls.Add(btAbort);
        Controls.Add(panelHeader);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(595, 648);
        Name = "TriggerForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Drucktrigger bearbeiten";
        Load += TriggerForm_Load;
        panelHeader.ResumeLayout(false);
        ((ISupportInitialize)picHeader).EndInit();
        ((ISupportInitialize)numInterval).EndInit();
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Value is the printer name written to PrinterName, with an empty string for automatic
    /// selection; DisplayName is the text shown in the list.
    /// </summary>
    private record SelectModel(string Value, string DisplayName);
}
