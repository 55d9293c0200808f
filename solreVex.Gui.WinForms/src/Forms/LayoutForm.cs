/*
 * Edits one print layout: it loads the layout through LayoutService by id (optionally as a copy),
 * binds the name, category and description boxes to it, and lets the user pick a data source, open
 * the report designer, import or export report files and attach encode definitions whose variables
 * fill the grid. Event handlers start async work through SafeInvokeAsync with one shared
 * cancellation token. The form, the layout service and the added or removed EncodeVariable
 * entities all share one SystemDbContext. Load order matters: categories, then encode definitions,
 * then the layout itself, after which the change handlers are attached. Saving happens on Save, or
 * when the user answers Yes to the prompt shown on closing.
 */
using System.ComponentModel;
using System.Drawing;
using solreVex.Data.Extern;
using solreVex.Gui.WinForms.Utils;
using solreVex.Services.Layouts;
using solreVex.Services.License;
using solreVex.Services.Rfid;
using solreVex.Shared;
using solreVex.Shared.Models;
using Quanedex.UniC10.Shared.DataStructures;
using FastReport;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms.Rfid;
using solreVex.Shared.ViewModels;
using Quanedex.UniC10.Shared.Results;
using Serilog;

namespace solreVex.Gui.WinForms.Forms;

internal partial class LayoutForm : Form
{
    /// <summary>
    /// Cancelled when the form is disposed; its token is passed to every SafeInvokeAsync call, so
    /// pending async work can stop.
    /// </summary>
    private readonly CancellationTokenSource _cts = new ();
    /// <summary>
    /// Backing list of the checked list box; holds Id and Name copies built in
    /// LoadEncodeDefinitionsAsync.
    /// </summary>
    private readonly BindingList<EncodeDefinition> _encodeDefinitions = new ();
    /// <summary>
    /// Rows of the variables grid, and the same objects that are added to or removed from _context
    /// when definitions are toggled, so the grid and the tracked entities stay in step.
    /// </summary>
    private readonly BindingList<EncodeVariable> _variables = new ();
    /// <summary>
    /// Choices for the value column: the names of data source columns not marked Ignore.
    /// </summary>
    private readonly BindingList<string> _columnNames = new ();

    /// <summary>
    /// Analysis result per encode definition attached to the layout, keyed by definition id;
    /// RemoveVarData checks the remaining entries to decide which shared variables are still
    /// needed. Dictionary.Add throws if an id is added twice.
    /// </summary>
    private readonly Dictionary<int, CommissionFile> _commissionFiles = new ();

    /// <summary>
    /// Assigned by LoadModelAsync during form load.
    /// </summary>
    private PrintLayoutDto _layout = null!;
    private readonly int _layoutId;
    private readonly bool _duplicate;

    private readonly SystemDbContext _context;
    private readonly LayoutService _layoutService;
    /// <summary>
    /// Kept so a new thumbnail request can ask the previous worker to cancel.
    /// </summary>
    private BackgroundWorker? _thumbnailWorker;
    private Image? _image;

    /// <summary>
    /// When duplicate is true, Save is enabled from the start, so a copy can be saved without
    /// further edits.
    /// </summary>
    public LayoutForm(int layoutId, bool duplicate = false)
    {
        _layoutId = layoutId;
        _duplicate = duplicate;

        InitializeComponent();

        cl_Commissions.DisplayMember = nameof(EncodeDefinition.Name);
        cl_Commissions.ValueMember = nameof(EncodeDefinition.Id);
        cl_Commissions.DataSource = _encodeDefinitions;

        _context = SystemDbContextFactory.Build();
        // The service uses the form's context, so entities added or removed on _context here are
        // tracked by the same context the service works with.
        _layoutService = new LayoutService(_context);

        dataGrid_Variables.DataSource = _variables;
        fieldValueDataGridViewTextBoxColumn.DataSource = _columnNames;
        // Fills the input type dropdown with every InputDataType value.
        InputDataType.DataSource = Enum.GetValues<InputDataType>();

        dataGrid_Variables.CellValueChanged += OnCellChanged;
        btnOk.Enabled = _duplicate;

        // Cancelling on Disposed stops async handlers still running after the form goes away;
        // skipped in the designer.
        if (!DesignMode)
            Disposed += (_, _) => { _cts.Cancel(); };
    }

    /// <summary>
    /// Both name and data source text must be non-blank.
    /// </summary>
    private bool OkEnabled =>
        !string.IsNullOrWhiteSpace(tbName.Text) && !string.IsNullOrWhiteSpace(cbEntity.Text);

    private void OnFormLoad(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(FormLoadAsync, _cts.Token);
    }

    private void OkButtonClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(OnOkButtonClickAsync, _cts.Token);
    }

    private void cbDatabase_DropDown(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(OnDatabaseDropDownAsync, _cts.Token);
    }

    private void cbEntity_SelectedValueChanged(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(OnSelectedAsync, _cts.Token);
    }

    private void OnCommissionItemCheck(object? sender, ItemCheckEventArgs e)
    {
        this.SafeInvokeAsync(ct => CommissionItemCheckedAsync(e, ct), _cts.Token);
    }

    private void OnValueChanged(object? sender, EventArgs e)
    {
        btnOk.Enabled = true;
    }

    private void OnCellChanged(object? sender, DataGridViewCellEventArgs e)
    {
        btnOk.Enabled = true;
    }

    private async ValueTask OnDatabaseDropDownAsync(CancellationToken ct)
    {
        // The current text is saved because clearing Items would otherwise lose the shown
        // selection; on a failed lookup the error is only logged and the list stays empty.
        var current = cbEntity.Text;

        cbEntity.SuspendLayout();
        cbEntity.Items.Clear();

        try
        {
            var names = await _context.ListDataSourceNamesAsync(ct);
            foreach (var item in names) cbEntity.Items.Add(item);
        }
        catch (Exception ex)
        {
            Log.ForContext<LayoutForm>().Error(ex.Message);
        }

        cbEntity.Text = current;
        cbEntity.ResumeLayout();
    }

    private void btnOpenDesigner_Click(object sender, EventArgs e)
    {
        // Without a name nothing happens; the buttons are disabled while the designer runs so the
        // dialog cannot be saved or closed mid-edit, and Save is enabled afterwards whether or not
        // anything changed.
        if (string.IsNullOrWhiteSpace(_layout.Name)) return;

        btnOk.Enabled = false;
        btAbort.Enabled = false;
        btnOpenDesigner.Enabled = false;

        DesignerUtils.EditReport(_layout, true);
        CreateThumbnail();

        btnOk.Enabled = true;
        btAbort.Enabled = true;
        btnOpenDesigner.Enabled = true;
    }

    private async ValueTask OnSelectedAsync(CancellationToken ct)
    {
        try
        {
            var dsResult = await _context.GetDataSourceAsync(cbEntity.Text, ct);
            // A missing data source returns here, inside the try, so the Save and designer buttons
            // below are left unchanged.
            if (!dsResult.HasValue) return;

            _layout.DataSource = dsResult.Value;
            _layout.DataSourceId = _layout.DataSource?.Id;

            btnOpenDesigner.Enabled = true;
            btnImport.Enabled = true;
            btnExport.Enabled = true;

            _columnNames.Clear();
            if (_layout.DataSource != null)
                foreach (var c in _layout.DataSource.Columns.Where(p => !p.Ignore))
                    _columnNames.Add(c.ColumnName);
        }
        catch (Exception exception)
        {
            Log.ForContext<LayoutForm>().Error(exception.Message);
        }

        // Even after a successful lookup, Save and the designer require both name and data source
        // to be filled.
        btnOk.Enabled = OkEnabled;
        btnOpenDesigner.Enabled = OkEnabled;
    }

    private async ValueTask OnOkButtonClickAsync(CancellationToken ct)
    {
        // The dialog stays open when saving fails.
        if (!await SaveModelAsync(ct)) return;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btnExport_Click(object sender, EventArgs e)
    {
        if (_layout.Report == null) return;
        var report = _layout.Report;

        using var saveFileDialog = new SaveFileDialog();
        saveFileDialog.DefaultExt = ".frx";
        saveFileDialog.Filter = "Frx Files (*.frx)|*.frx";
        saveFileDialog.FileName = _layout.Name;
        saveFileDialog.OverwritePrompt = true;
        if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
        try
        {
            // With a data source the report gets a data connection and is saved with random data;
            // otherwise it is saved unchanged.
            if (_layout.DataSource != null)
            {
                LayoutService.CreateDataConnection(report, _layout.DataSource, null, false);
                report.SaveWithRandomData(saveFileDialog.FileName);
            }
            else
            {
                report.Save(saveFileDialog.FileName);
            }
        }
        catch (Exception exception)
        {
            MessageBox.Show(@"Fehler beim Exportieren der Vorlage:" + '\n' + exception.Message, @"Fehler",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
    }

    private void btnImport_Click(object sender, EventArgs e)
    {
        using var ofd = new OpenFileDialog();
        ofd.DefaultExt = ".frx";
        // Accepts .frx and .cedx; the thumbnail is rebuilt and Save enabled even when the import
        // failed.
        ofd.Filter = "Frx Files (*.frx)|*.frx|Cedx Files (*.cedx)|*.cedx";
        ofd.FileName = _layout.Name;
        if (ofd.ShowDialog() != DialogResult.OK) return;
        if (!_layoutService.LoadLayoutFromFile(_layout, ofd.FileName))
            MessageBox.Show(@"Fehler beim Importieren der Vorlage. Weitere Infos im Log.", @"Fehler",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        CreateThumbnail();

        btnOk.Enabled = true;
    }

    private void btAbort_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Abort;
        Close();
    }

    private void LayoutForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // A successful save set OK before closing, so no prompt. Yes cancels this close and starts
        // saving; OnOkButtonClickAsync then sets OK and closes again, passing this check. No lets
        // the form close with Cancel. Cancel or dismissing the prompt keeps it open. Abort also
        // reaches the prompt.
        if (DialogResult == DialogResult.OK) return;
        var result = MessageBox.Show(@"Wollen Sie ihre Änderungen speichern?", @"Speichern",
            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (result == DialogResult.Yes)
        {
            // The save runs asynchronously; the dialog closes once it has succeeded.
            e.Cancel = true;
            this.SafeInvokeAsync(OnOkButtonClickAsync, _cts.Token);
            return;
        }

        if (result == DialogResult.No)
        {
            DialogResult = DialogResult.Cancel;
            return;
        }

        e.Cancel = true;
    }

    private async ValueTask FormLoadAsync(CancellationToken ct)
    {
        // Definitions must be loaded before the model, because LoadModelAsync looks up attached
        // definitions in _encodeDefinitions to check them.
        await LoadCategories(ct);

        await LoadEncodeDefinitionsAsync(ct);

        await LoadModelAsync(ct);

        // The encoding group is usable only when the license includes the "encode" module.
        grp_Encoding.Enabled = LicenseService.CheckModule("encode");
        btnOpenDesigner.Enabled = _layout.DataSource != null;

        //DataBindings
        tbName.DataBindings.Add(nameof(TextBox.Text), _layout, nameof(PrintLayout.Name));
        cb_Category.DataBindings.Add(nameof(ComboBox.Text), _layout, nameof(PrintLayout.Category));
        tbDescription.DataBindings.Add(nameof(TextBox.Text), _layout, nameof(PrintLayout.Description));
        CreateThumbnail();
    }

    private async ValueTask LoadCategories(CancellationToken ct)
    {
        var categories = await _context.GetPrintLayoutCategoriesAsync(ct);
        cb_Category.Items.Clear();
        foreach (var cat in categories) if (!string.IsNullOrEmpty(cat)) cb_Category.Items.Add(cat);
    }

    private void CreateThumbnail()
    {
        // Without a report the current picture stays. The image is decoded on the worker thread
        // and shown in RunWorkerCompleted; an empty stream leaves _image as it was, so the earlier
        // image is shown again.
        if (_layout.Report == null) return;
        _thumbnailWorker?.CancelAsync();
        _thumbnailWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
        _thumbnailWorker.DoWork += (_, _) =>
        {
            using var stream = LayoutService.CreateThumbnail(_layout);
            if (stream.Length < 1) return;
            _image = Image.FromStream(stream);
        };
        _thumbnailWorker.RunWorkerCompleted += (_, _) =>
        {
            if (_image != null) picture_Layout.Image = _image;
        };

        _thumbnailWorker.RunWorkerAsync();
    }

    private void btn_AddCommission_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(AddCommissionClickAsync, _cts.Token);
    }

    private async ValueTask AddCommissionClickAsync(CancellationToken ct)
    {
        using var form = new AddCommissionForm();
        // New definitions appear in the list only after it is reloaded.
        if (await form.ShowDialogAsync(this) == DialogResult.OK)
            await LoadEncodeDefinitionsAsync(ct);
    }

    private async ValueTask LoadEncodeDefinitionsAsync(CancellationToken ct)
    {
        var entities = await _context.GetEntityViewModelListAsync<EncodeDefinition>(ct);
        // Only Id and Name are copied into the list items.
        var list = entities.Select(entity => new EncodeDefinition { Id = entity.Id, Name = entity.Name }).ToList();

        _encodeDefinitions.Clear();
        foreach (var e in list) _encodeDefinitions.Add(e);
    }

    private async ValueTask LoadModelAsync(CancellationToken ct)
    {
        _layout = await _layoutService.LoadLayoutAsync(_layoutId, _duplicate, ct);

        foreach (var dto in _layout.EncodeVariables) _variables.Add(dto);

        foreach (var def in _layout.EncodeDefinitions)
        {
            // Each attached definition is analysed so later removals can tell which variables
            // other definitions still need.
            var commissionFileResult = await EncodingService.AnalyseEncodeDefinitionAsync(def.Id, ct);
            _commissionFiles.Add(def.Id, commissionFileResult.Data);
        }

        foreach (var definition in _layout.EncodeDefinitions)
        {
            var item = _encodeDefinitions.FirstOrDefault(p => p.Id == definition.Id);
            if (item == null) continue;

            // IndexOf works because item is taken from _encodeDefinitions, the same list the box
            // is bound to.
            var index = cl_Commissions.Items.IndexOf(item);
            cl_Commissions.SetItemChecked(index, true);
        }

        if (_layout.DataSource != null)
        {
            // The current data source name is added so the combo can show it before the full list
            // is fetched.
            cbEntity.Items.Add(_layout.DataSource.Name);
            cbEntity.Text = _layout.DataSource.Name;

            _columnNames.Clear();

            foreach (var c in _layout.DataSource.Columns.Where(p => !p.Ignore))
                _columnNames.Add(c.ColumnName);
        }

        // Handlers are attached only after loading, so setting the initial checks and text does
        // not flag changes or re-add definitions.
        cb_Category.TextChanged += OnValueChanged;
        tbDescription.TextChanged += OnValueChanged;

        cl_Commissions.ItemCheck += OnCommissionItemCheck;
    }

    private async ValueTask<bool> SaveModelAsync(CancellationToken ct)
    {
        // Returns false when no layout is loaded or the service reports failure.
        if (_layout == null) return false;
        var result = await _layoutService.SavePrintLayoutAsync(_layout, ct);
        return result.IsSuccess;
    }

    private async ValueTask CommissionItemCheckedAsync(ItemCheckEventArgs e, CancellationToken ct)
    {
        // ItemCheck fires before the state changes, so e.NewValue carries the new state; the
        // checks on _layout skip adding a definition twice or removing one that is not attached.
        var item = cl_Commissions.Items[e.Index];
        if (item is not EncodeDefinition def) return;
        if (_layout == null) return;

        if (e.NewValue == CheckState.Checked)
        {
            if (_layout.EncodeDefinitions.Any(p => p.Id == def.Id)) return;
            await _layoutService.AddEncodeDefinitionAsync(_layout, def.Id, ct);
            await AddVarDataAsync(def.Id, ct);
            btnOk.Enabled = true;
        }
        else if (e.NewValue == CheckState.Unchecked)
        {
            if (_layout.EncodeDefinitions.FirstOrDefault(p => p.Id == def.Id) == null) return;
            _layoutService.RemoveEncodeDefinition(_layout, def.Id);
            RemoveVarData(def.Id);
            btnOk.Enabled = true;
        }
    }

    private async ValueTask AddVarDataAsync(int encodeId, CancellationToken ct)
    {
        var commissionFileResult = await EncodingService.AnalyseEncodeDefinitionAsync(encodeId, ct);
        _commissionFiles.Add(encodeId, commissionFileResult.Data);

        var commissionFile = commissionFileResult.Data;


        // Variables are unique by field name: a single CardId of type "Dec" is shared, and a name
        // already present from another definition is not added again. Example: A has CardId and
        // Name, B has CardId, Name and Date; checking both gives CardId, Name, Date once each.
        if (commissionFile.HasCardId && _variables.All(p => p.FieldName != "CardId"))
        {
            var varData = new EncodeVariable
            {
                PrintLayout = _layout,
                EncodeDefinitionId = encodeId,
                FieldName = "CardId",
                FieldType = "Dec"
            };
            _variables.Add(varData);
            _context.Add(varData);
        }



        foreach (var data in commissionFile.VarData)
        {
            if (_variables.Any(p => p.FieldName == data.Name)) continue;

            var varData = new EncodeVariable
            {
                PrintLayout = _layout,
                EncodeDefinitionId = encodeId,
                FieldName = data.Name,
                FieldType = data.Type.ToString()
            };
            _variables.Add(varData);
            _context.Add(varData);
        }
    }


    private void RemoveVarData(int encodeId)
    {
        var commissionFile = _commissionFiles[encodeId];
        // The entry is removed first so the checks below look only at the other definitions.
        // Example: removing B from the case above deletes Date, while CardId and Name stay because
        // A still has them.
        _commissionFiles.Remove(encodeId);

        if (commissionFile.HasCardId && _commissionFiles.All(p => !p.Value.HasCardId))
        {
            var toRemove = _variables.First(p => p.FieldName == "CardId");
            _variables.Remove(toRemove);
            _context.Remove(toRemove);
        }

        foreach (var data in commissionFile.VarData)
        {
            if (_commissionFiles.Any(p => p.Value.VarData.Any(a => a.Name == data.Name))) continue;

            var toRemove = _variables.First(p => p.FieldName == data.Name);
            _variables.Remove(toRemove);
            _context.Remove(toRemove);
        }
    }
}
