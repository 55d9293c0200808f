/*
 * Edits one print layout, which is loaded by id or as a duplicate through a LayoutService that
 * shares a SystemDbContext created by the form. On load, FormLoadAsync fills the categories and
 * encode definitions, loads the model and then binds name, category and description straight into
 * _layout. Checking an encode definition links it to the layout and turns its analysed fields into
 * EncodeVariable rows, which are added to the grid and to the context. Unchecking reverses this
 * with the help of the _commissions cache. Every asynchronous handler runs through SafeInvokeAsync
 * with one token, which is cancelled on dispose. Closing without a successful save asks whether to
 * save.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms.Rfid;
using solreVex.Gui.WinForms.Utils;
using solreVex.Services.Layouts;
using solreVex.Services.License;
using solreVex.Services.Rfid;
using solreVex.Shared.Entities;
using FastReport;
using Quanedex.UniC10.Shared.DataStructures;
using Serilog;

namespace solreVex.Gui.WinForms.Forms.Edit;

internal class LayoutForm : Form
{
    /// <summary>
    /// Null until LoadModelAsync has run, so the handlers that use it check for null first.
    /// </summary>
    private PrintLayoutDto? _layout;
    /// <summary>
    /// The most recent thumbnail copy shown in picture_Layout; each render replaces it.
    /// </summary>
    private Image? _image;

    private readonly int _layoutId;
    private readonly bool _duplicate;
    /// <summary>
    /// The same instance is handed to LayoutService, so variables added to or removed from it here
    /// share tracking with the layout the service loads and saves.
    /// </summary>
    private readonly SystemDbContext _context;
    private readonly LayoutService _layoutService;
    private readonly CancellationTokenSource _cts = new();
    /// <summary>
    /// Id/Name copies bound to cl_Commissions; LoadEncodeDefinitionsAsync rebuilds the list.
    /// </summary>
    private readonly BindingList<EncodeDefinition> _encodeDefinitions = [];
    /// <summary>
    /// Column names of the current data source, offered in the value cell's editor.
    /// </summary>
    private readonly AutoCompleteStringCollection _autoCompleteCollection = [];
    /// <summary>
    /// The grid's rows. They start as the layout's EncodeVariables, and AddVarDataAsync and
    /// RemoveVarData change them later.
    /// </summary>
    private readonly BindingList<EncodeVariable> _variables = [];
    /// <summary>
    /// Keyed by encode definition id; it holds the analysis result of each definition linked to the
    /// layout.
    /// </summary>
    private readonly Dictionary<int, Commission> _commissions = new();

    private IContainer? components;
    private Panel panelHeader;
    private Panel headerDivider;
    private PictureBox picHeader;
    private Label lbHeaderTitle;
    private Label lbHeaderSubtitle;
    private GroupBox gbGeneral;
    private Label lbName;
    private TextBox tbName;
    private Label lbCategory;
    private ComboBox cb_Category;
    private Label lbDataSource;
    private ComboBox cbEntity;
    private Label lbDescription;
    private TextBox tbDescription;
    private Button btnOpenDesigner;
    private Button btnImport;
    private Button btnExport;
    private GroupBox gb_Thumbnail;
    private PictureBox picture_Layout;
    private GroupBox grp_Encoding;
    private Label lbCommissions;
    private Label lbVariables;
    private CheckedListBox cl_Commissions;
    private Button btn_AddCommission;
    private DataGridView dataGrid_Variables;
    private BindingSource encodeVariableBindingSource;
    private DataGridViewTextBoxColumn colFieldName;
    private DataGridViewTextBoxColumn colFieldType;
    private DataGridViewTextBoxColumn colFieldValue;
    private DataGridViewCheckBoxColumn colIsFixedData;
    private DataGridViewComboBoxColumn colInputDataType;
    private DataGridViewCheckBoxColumn ReverseInput;
    private Button btAbort;
    private Button btnOk;
    private ToolTip toolTip;

    public LayoutForm(int layoutId, bool duplicate = false)
    {
        _layoutId = layoutId;
        _duplicate = duplicate;
        InitializeComponent();
        DataGridViewUtils.ApplyStyle(dataGrid_Variables);

        cl_Commissions.DisplayMember = "Name";
        cl_Commissions.ValueMember = "Id";
        cl_Commissions.DataSource = _encodeDefinitions;

        _context = SystemDbContextFactory.Build();
        _layoutService = new LayoutService(_context);
        // Replaces the designer's BindingSource. AutoGenerateColumns is off in
        // InitializeComponent, so only the six designed columns show.
        dataGrid_Variables.DataSource = _variables;
        // The combo column's items are the InputDataType values themselves, which match the bound
        // InputDataType property.
        colInputDataType.DataSource = Enum.GetValues<InputDataType>();

        dataGrid_Variables.CellValueChanged += OnCellChanged;
        dataGrid_Variables.EditingControlShowing += OnEditShowing;

        // A duplicate is a new record, so it can be saved right away. An existing layout enables
        // saving only after a change.
        btnOk.Enabled = _duplicate;

        if (!DesignMode)
        {
            // Cancels pending async handlers once the form is disposed, so they stop touching
            // disposed controls.
            Disposed += (_, _) => _cts.Cancel();
        }
    }

    /// <summary>
    /// Saving needs a name and a chosen data source.
    /// </summary>
    private bool OkEnabled => !string.IsNullOrWhiteSpace(tbName.Text) && !string.IsNullOrWhiteSpace(cbEntity.Text);

    /// <summary>
    /// Auto-completion of column names applies only to the value column, whose editor is a TextBox.
    /// </summary>
    private void OnEditShowing(object? sender, DataGridViewEditingControlShowingEventArgs e)
    {
        if (dataGrid_Variables.CurrentCell?.OwningColumn != colFieldValue) return;
        if (e.Control is not TextBox textBox) return;
        textBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
        textBox.AutoCompleteCustomSource = _autoCompleteCollection;
    }

    /// <summary>
    /// Wired to Load in InitializeComponent.
    /// </summary>
    private void OnFormLoad(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(FormLoadAsync, _cts.Token);
    }

    private void OkButtonClick(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(OnOkButtonClickAsync, _cts.Token);
    }

    private void cbDatabase_DropDown(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(OnDatabaseDropDownAsync, _cts.Token);
    }

    private void cbEntity_SelectedValueChanged(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(OnSelectedAsync, _cts.Token);
    }

    private void OnCommissionItemCheck(object? sender, ItemCheckEventArgs e)
    {
        // The ItemCheck arguments are captured by the lambda; the list box applies NewValue
        // whether or not the asynchronous work has finished.
        this.SafeInvokeAsync(ct => CommissionItemCheckedAsync(e, ct), _cts.Token);
    }

    private void OnValueChanged(object? sender, EventArgs e)
    {
        // Attached to category and description text changes only after LoadModelAsync, so filling
        // them from the model does not count as a change.
        btnOk.Enabled = true;
    }

    private void OnCellChanged(object? sender, DataGridViewCellEventArgs e)
    {
        btnOk.Enabled = true;
    }

    /// <summary>
    /// The list is rebuilt from the database every time it drops down. The previous text is
    /// restored in finally so a failed query does not lose the current choice.
    /// </summary>
    private async ValueTask OnDatabaseDropDownAsync(CancellationToken ct)
    {
        var current = cbEntity.Text;
        cbEntity.SuspendLayout();
        cbEntity.Items.Clear();
        try
        {
            var entities = await _context.ListDataSourceNamesAsync(ct);
            foreach (var name in entities) cbEntity.Items.Add(name);
        }
        catch (Exception ex)
        {
            // Errors are only logged, and the list may stay empty until the next drop-down.
            Log.ForContext<LayoutForm>().Error(ex.Message);
        }
        finally
        {
            cbEntity.Text = current;
            cbEntity.ResumeLayout();
        }
    }

    private void btnOpenDesigner_Click(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(OnOpenDesignerClickedAsync, _cts.Token);
    }

    /// <summary>
    /// Designer, save and abort are disabled while the external designer is open, so the layout is
    /// not saved or closed mid-edit. They are re-enabled only if EditReportAsync returns without
    /// throwing.
    /// </summary>
    private async ValueTask OnOpenDesignerClickedAsync(CancellationToken ct)
    {
        // With no layout loaded or an empty name, the click does nothing.
        if (string.IsNullOrWhiteSpace(_layout?.Name)) return;
        btnOk.Enabled = false;
        btAbort.Enabled = false;
        btnOpenDesigner.Enabled = false;
        // Waits until the designer returns, then renders the thumbnail again from the edited
        // report.
        await DesignerUtils.EditReportAsync(_layout, true, ct);
        InvokeCreateThumbnail();
        btnOk.Enabled = true;
        btAbort.Enabled = true;
        btnOpenDesigner.Enabled = true;
    }

    /// <summary>
    /// A data source is assigned only when one resolves and a layout is loaded. The buttons are
    /// still re-evaluated afterwards, even on failure, from the name and the data source text.
    /// </summary>
    private async ValueTask OnSelectedAsync(CancellationToken ct)
    {
        try
        {
            // Looks up the data source by the name shown in the combo box; the result is nullable.
            var result = await _context.GetDataSourceAsync(cbEntity.Text, ct);
            if (!result.HasValue || _layout == null) return;
            _layout.DataSource = result.Value;
            _layout.DataSourceId = _layout.DataSource?.Id;
            btnOpenDesigner.Enabled = true;
            btnImport.Enabled = true;
            btnExport.Enabled = true;

            // The auto-complete list offers the column names of non-ignored columns for the value
            // cell of the variables grid.
            _autoCompleteCollection.Clear();
            if (_layout.DataSource != null)
            {
                foreach (var col in _layout.DataSource.Columns.Where(p => !p.Ignore))
                    _autoCompleteCollection.Add(col.ColumnName);
            }
        }
        catch (Exception e)
        {
            Log.ForContext<LayoutForm>().Error(e.Message);
        }

        // This can switch off again what was enabled above. Example: data source resolved but name
        // empty, so OkEnabled is false and both the save and designer buttons end up disabled.
        btnOk.Enabled = OkEnabled;
        btnOpenDesigner.Enabled = OkEnabled;
    }

    private async ValueTask OnOkButtonClickAsync(CancellationToken ct)
    {
        // On failure SaveModelAsync has already shown the error and the form stays open.
        if (!await SaveModelAsync(ct)) return;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btnExport_Click(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(OnExportButtonClickAsync, _cts.Token);
    }

    private async ValueTask OnExportButtonClickAsync(CancellationToken ct)
    {
        // Without a loaded report there is nothing to write.
        if (_layout?.Report == null) return;
        var report = _layout.Report;

        using var dialog = new SaveFileDialog();
        dialog.DefaultExt = ".frx";
        dialog.Filter = "Frx Files (*.frx)|*.frx";
        dialog.FileName = _layout.Name;
        dialog.OverwritePrompt = true;

        if (dialog.ShowDialog() != DialogResult.OK) return;

        try
        {
            // With a data source, the connection is attached first so the exported file is saved
            // together with sample data. Without one, the bare report is written.
            if (_layout.DataSource != null)
            {
                await LayoutService.CreateDataConnectionAsync(report, _layout.DataSource, null, false, ct);
                report.SaveWithRandomData(dialog.FileName);
            }
            else
            {
                report.Save(dialog.FileName);
            }
        }
        catch (Exception err)
        {
            // Errors from attaching the connection and from writing the file both end here.
            MessageBox.Show(this, @"Fehler beim Exportieren der Vorlage:" + '\n' + err.Message, @"Fehler",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void btnImport_Click(object? sender, EventArgs e)
    {
        using var dialog = new OpenFileDialog();
        dialog.DefaultExt = ".frx";
        dialog.Filter = @"Frx Files (*.frx)|*.frx|Cedx Files (*.cedx)|*.cedx";
        // Suggests the layout name as the file name; it is null when no layout is loaded.
        dialog.FileName = _layout?.Name;

        if (dialog.ShowDialog() != DialogResult.OK) return;
        // The layout is assumed to be loaded here. On a failed load the error is shown, but the
        // thumbnail is still refreshed and saving stays enabled.
        var result = _layoutService.LoadLayoutFromFile(_layout!, dialog.FileName);
        if (!result)
            MessageBox.Show(this, @"Fehler beim Importieren der Vorlage. Weitere Infos im Log.", @"Fehler",
                MessageBoxButtons.OK, MessageBoxIcon.Error);

        InvokeCreateThumbnail();
        btnOk.Enabled = true;
    }

    private void btAbort_Click(object? sender, EventArgs e)
    {
        // The designer also gives btAbort DialogResult.Cancel; this handler overwrites it with
        // Abort before closing.
        DialogResult = DialogResult.Abort;
        Close();
    }

    /// <summary>
    /// Every close that is not already OK asks first. Yes saves, and the form closes with OK once the
    /// save has succeeded; No turns the result into Cancel, and Cancel keeps the form open. This also applies after the abort button has set Abort.
    /// </summary>
    private void LayoutForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
        // A save that succeeded sets OK before calling Close, so that second pass through here
        // closes without asking again.
        if (DialogResult == DialogResult.OK) return;
        var result = MessageBox.Show(this, "Wollen Sie ihre Änderungen speichern?", "Speichern",
            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

        if (result == DialogResult.Yes)
        {
            // The close is cancelled because saving is asynchronous; OnOkButtonClickAsync closes
            // the form later with OK once the save succeeds, or leaves it open on failure.
            e.Cancel = true;
            this.SafeInvokeAsync(OnOkButtonClickAsync, _cts.Token);
        }
        else if (result == DialogResult.No) DialogResult = DialogResult.Cancel;
        else e.Cancel = true;
    }

    /// <summary>
    /// The order matters. Definitions must be in the list before LoadModelAsync checks the linked
    /// ones, and _layout must exist before the data bindings below refer to it.
    /// </summary>
    private async ValueTask FormLoadAsync(CancellationToken ct)
    {
        await LoadCategories(ct);
        await LoadEncodeDefinitionsAsync(ct);
        await LoadModelAsync(ct);

        // Only the encoding group depends on the "encode" licence module; its data is loaded in
        // either case.
        grp_Encoding.Enabled = LicenseService.CheckModule("encode");
        btnOpenDesigner.Enabled = _layout?.DataSource != null;

        // The bindings are added only after loading. Filling the fields therefore comes from the
        // model, and edits write straight back into _layout.
        tbName.DataBindings.Add(nameof(TextBox.Text), _layout, nameof(PrintLayout.Name));
        // Bound to the combo's Text, so a category typed by the user that is not in the list is
        // also stored.
        cb_Category.DataBindings.Add(nameof(TextBox.Text), _layout, nameof(PrintLayout.Category));
        tbDescription.DataBindings.Add(nameof(TextBox.Text), _layout, nameof(PrintLayout.Description));

        InvokeCreateThumbnail();
    }

    private async ValueTask LoadCategories(CancellationToken ct)
    {
        // Null or empty category names are left out of the list.
        var categories = await _context.GetPrintLayoutCategoriesAsync(ct);
        cb_Category.Items.Clear();

        foreach (var category in categories)
        {
            if (!string.IsNullOrEmpty(category)) cb_Category.Items.Add(category);
        }
    }

    private void InvokeCreateThumbnail()
    {
        this.SafeInvokeAsync(CreateThumbnail, _cts.Token);
    }

    private async ValueTask CreateThumbnail(CancellationToken ct)
    {
        // Without a report the placeholder image stays.
        if (_layout?.Report == null) return;
        using var thumbnail = await LayoutService.CreateThumbnailAsync(_layout, null, ct);

        // An empty stream means no preview was rendered, and the designer's placeholder card stays
        // visible.
        if (thumbnail.Length < 1) return;
        // Copied: GDI+ reads the image from its stream, which is closed when this method ends.
        using var image = Image.FromStream(thumbnail);
        _image = new Bitmap(image);
        if (_image != null) picture_Layout.Image = _image;
    }

    private void btn_AddCommission_Click(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(AddCommissionClickAsync, _cts.Token);
    }

    private async ValueTask AddCommissionClickAsync(CancellationToken ct)
    {
        using var form = new AddCommissionForm();
        // Cancelling the dialog leaves the list unchanged.
        if (await form.ShowDialogAsync(this) != DialogResult.OK) return;
        await LoadEncodeDefinitionsAsync(ct);
    }

    private async ValueTask LoadEncodeDefinitionsAsync(CancellationToken ct)
    {
        // Only Id and Name are copied into fresh objects; the list is used just for display and
        // for Id matching. Reloading replaces the whole list, which also refreshes the checked
        // list box bound to it.
        var entities = (await _context.GetEntityViewModelListAsync<EncodeDefinition>(ct)).Select(entity => new EncodeDefinition
        {
            Id = entity.Id,
            Name = entity.Name
        }).ToList();

        // Cleared and refilled in place, so the bound list box sees the same BindingList instance.
        _encodeDefinitions.Clear();
        foreach (var entity in entities) _encodeDefinitions.Add(entity);
    }

    private async ValueTask LoadModelAsync(CancellationToken ct)
    {
        // _duplicate is passed through, so the service decides how a copy is loaded.
        _layout = await _layoutService.LoadLayoutAsync(_layoutId, _duplicate, ct);
        // The grid shows the layout's own EncodeVariable objects, so cell edits change those
        // entities directly.
        foreach (var variable in _layout.EncodeVariables) _variables.Add(variable);
        foreach (var item in _layout.EncodeDefinitions)
        {
            // _commissions must hold an analysis for every linked definition. RemoveVarData
            // indexes it directly, and AddVarDataAsync would throw on a second Add for the same
            // id.
            var commissionResult = await EncodingService.AnalyseEncodeDefinitionAsync(item.Id, ct);
            _commissions.Add(item.Id, commissionResult.Data!);
        }

        foreach (var encodeDefinition in _layout.EncodeDefinitions)
        {
            var item = _encodeDefinitions.FirstOrDefault(p => p.Id == encodeDefinition.Id);
            // A linked definition that is not in the list stays unchecked.
            if (item == null) continue;

            // Items holds the same instances as _encodeDefinitions, so IndexOf finds the element
            // matched above by Id.
            var index = cl_Commissions.Items.IndexOf(item);
            cl_Commissions.SetItemChecked(index, true);
        }

        if (_layout.DataSource != null)
        {
            // The combo box is filled only on drop-down, so the current name is added as its
            // single item so that setting Text can select it in DropDownList style.
            cbEntity.Items.Add(_layout.DataSource.Name);
            cbEntity.Text = _layout.DataSource.Name;

            _autoCompleteCollection.Clear();
            foreach (var col in _layout.DataSource.Columns.Where(p => !p.Ignore))
                _autoCompleteCollection.Add(col.ColumnName);
        }

        // These handlers are attached only after the model has been loaded and its definitions
        // pre-checked. That way the initial SetItemChecked calls neither re-add variables nor
        // enable the save button.
        cb_Category.TextChanged += OnValueChanged;
        tbDescription.TextChanged += OnValueChanged;
        cl_Commissions.ItemCheck += OnCommissionItemCheck;
    }

    private async ValueTask<bool> SaveModelAsync(CancellationToken ct)
    {
        // Nothing loaded means nothing to save, and the caller keeps the form open.
        if (_layout == null) return false;
        var result = await _layoutService.SavePrintLayoutAsync(_layout, ct);

        if (!result.IsSuccess)
            MessageBox.Show(this, result.Message, @"Fehler beim Speichern", MessageBoxButtons.OK,
                MessageBoxIcon.Error);

        return result.IsSuccess;
    }

    /// <summary>
    /// ItemCheck fires before the checked state changes, so e.NewValue is the state being moved to.
    /// The Any/FirstOrDefault guards keep layout and variables unchanged when the state already
    /// matches.
    /// </summary>
    private async ValueTask CommissionItemCheckedAsync(ItemCheckEventArgs e, CancellationToken ct)
    {
        // e.Index is the item's position in the list box.
        var result = cl_Commissions.Items[e.Index];
        if (result is not EncodeDefinition def) return;
        if (_layout == null) return;
        if (e.NewValue == CheckState.Checked)
        {
            // Example: definition 5 was linked at load and its check event arrives again; the
            // early return avoids a second Add in _commissions.
            if (_layout.EncodeDefinitions.Any(p => p.Id == def.Id)) return;
            await _layoutService.AddEncodeDefinitionAsync(_layout, def.Id, ct);
            await AddVarDataAsync(def.Id, ct);
            btnOk.Enabled = true;
        }
        else if (e.NewValue == CheckState.Unchecked)
        {
            var model = _layout.EncodeDefinitions.FirstOrDefault(p => p.Id == def.Id);
            if (model == null) return;
            // The layout loses the link first, then the variables that only this definition
            // needed.
            _layoutService.RemoveEncodeDefinition(_layout, def.Id);
            RemoveVarData(def.Id);
            btnOk.Enabled = true;
        }
    }

    /// <summary>
    /// Analyses the definition and adds one EncodeVariable per field name not yet in the grid. It
    /// also adds a "CardId" row of type "Dec" when the definition carries a card id. Each new
    /// variable is added both to the grid list and to the context, so saving persists it. Duplicate
    /// names are skipped, so a row belongs to the first definition that introduced it.
    /// </summary>
    private async ValueTask AddVarDataAsync(int encodeId, CancellationToken ct)
    {
        // The definition is analysed again here rather than reusing an earlier result.
        var result = await EncodingService.AnalyseEncodeDefinitionAsync(encodeId, ct);
        // Dictionary.Add throws if encodeId is already present. The caller's early return for
        // already linked definitions keeps this from happening.
        _commissions.Add(encodeId, result.Data!);

        var commission = result.Data!;
        // Only one CardId row exists across all definitions. A later definition with a card id
        // reuses it, and the row keeps the first definition's id in EncodeDefinitionId.
        if (commission.HasCardId && _variables.All(p => p.FieldName != "CardId"))
        {
            var variable = new EncodeVariable
            {
                PrintLayout = _layout!, EncodeDefinitionId = encodeId, FieldName = "CardId", FieldType = "Dec"
            };
            _variables.Add(variable);
            _context.Add(variable);
        }

        foreach (var varData in commission.VarData)
        {
            // Example: if "Name" came from an earlier definition, this definition adds no second
            // "Name" row.
            if (_variables.Any(p => p.FieldName == varData.Name)) continue;

            var variable = new EncodeVariable
            {
                PrintLayout = _layout!,
                EncodeDefinitionId = encodeId,
                FieldName = varData.Name,
                FieldType = varData.Type.ToString()
            };

            _variables.Add(variable);
            _context.Add(variable);
        }
    }

    /// <summary>
    /// Reverses AddVarDataAsync: a variable is dropped only when no other linked definition still
    /// declares a field of that name. The shared "CardId" row stays while any remaining definition
    /// has HasCardId. Removing the entry from _commissions first keeps the definition being
    /// unlinked out of those checks.
    /// </summary>
    private void RemoveVarData(int encodeId)
    {
        // The indexer throws if the id was never added; LoadModelAsync and AddVarDataAsync keep an
        // entry for every linked id.
        var commission = _commissions[encodeId];
        _commissions.Remove(encodeId);

        // Example: definitions 2 and 4 both have a card id. Unchecking 2 keeps the CardId row
        // because 4 still needs it; unchecking 4 afterwards removes it.
        if (commission.HasCardId && _commissions.All(p => !p.Value.HasCardId))
        {
            var variable1 = _variables.First(p => p.FieldName == "CardId");
            _variables.Remove(variable1);
            _context.Remove(variable1);
        }

        foreach (var varData in commission.VarData)
        {
            // Another linked definition still uses this name, so the row and its tracked entity
            // must stay. Example: definitions 3 and 7 both declare "Pin"; unchecking 3 keeps "Pin"
            // while 7 is linked.
            if (_commissions.Any(p => p.Value.VarData.Any(a => a.Name == varData.Name))) continue;
            // The row is found by name, whichever definition created it.
            var variable = _variables.First(p => p.FieldName == varData.Name);
            _variables.Remove(variable);
            _context.Remove(variable);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // components owns the binding source and the tool tip.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
        panelHeader = new Panel();
        headerDivider = new Panel();
        lbHeaderSubtitle = new Label();
        lbHeaderTitle = new Label();
        picHeader = new PictureBox();
        gbGeneral = new GroupBox();
        btnExport = new Button();
        btnImport = new Button();
        btnOpenDesigner = new Button();
        tbDescription = new TextBox();
        lbDescription = new Label();
        cbEntity = new ComboBox();
        lbDataSource = new Label();
        cb_Category = new ComboBox();
        lbCategory = new Label();
        tbName = new TextBox();
        lbName = new Label();
        gb_Thumbnail = new GroupBox();
        picture_Layout = new PictureBox();
        grp_Encoding = new GroupBox();
        lbVariables = new Label();
        lbCommissions = new Label();
        dataGrid_Variables = new DataGridView();
        colFieldName = new DataGridViewTextBoxColumn();
        colFieldType = new DataGridViewTextBoxColumn();
        colFieldValue = new DataGridViewTextBoxColumn();
        colIsFixedData = new DataGridViewCheckBoxColumn();
        colInputDataType = new DataGridViewComboBoxColumn();
        ReverseInput = new DataGridViewCheckBoxColumn();
        encodeVariableBindingSource = new BindingSource(components);
        cl_Commissions = new CheckedListBox();
        btn_AddCommission = new Button();
        btAbort = new Button();
        btnOk = new Button();
        toolTip = new ToolTip(components);
        panelHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picHeader).BeginInit();
        gbGeneral.SuspendLayout();
        gb_Thumbnail.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picture_Layout).BeginInit();
        grp_Encoding.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dataGrid_Variables).BeginInit();
        ((System.ComponentModel.ISupportInitialize)encodeVariableBindingSource).BeginInit();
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
        panelHeader.Size = new Size(864, 68);
        panelHeader.TabIndex = 0;
        // 
        // headerDivider
        // 
        headerDivider.BackColor = Color.FromArgb(220, 224, 230);
        headerDivider.Dock = DockStyle.Bottom;
        headerDivider.Location = new Point(0, 67);
        headerDivider.Name = "headerDivider";
        headerDivider.Size = new Size(864, 1);
        headerDivider.TabIndex = 3;
        // 
        // lbHeaderSubtitle
        // 
        lbHeaderSubtitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderSubtitle.Font = new Font("Segoe UI", 9F);
        lbHeaderSubtitle.ForeColor = Color.FromArgb(100, 100, 100);
        lbHeaderSubtitle.Location = new Point(68, 36);
        lbHeaderSubtitle.Name = "lbHeaderSubtitle";
        lbHeaderSubtitle.Size = new Size(784, 20);
        lbHeaderSubtitle.TabIndex = 2;
        lbHeaderSubtitle.Text = "Konfiguration von Druckvorlage, Datenbindung, Designer und Chipkodierung";
        //
        // lbHeaderTitle
        //
        lbHeaderTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderTitle.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold);
        lbHeaderTitle.ForeColor = Color.FromArgb(0, 102, 204);
        lbHeaderTitle.Location = new Point(68, 14);
        lbHeaderTitle.Name = "lbHeaderTitle";
        lbHeaderTitle.Size = new Size(784, 22);
        lbHeaderTitle.TabIndex = 1;
        lbHeaderTitle.Text = "Drucklayout bearbeiten";
        // 
        // picHeader
        // 
        picHeader.Image = Properties.Resources.IdBadge;
        picHeader.Location = new Point(14, 12);
        picHeader.Name = "picHeader";
        picHeader.Size = new Size(44, 44);
        picHeader.SizeMode = PictureBoxSizeMode.CenterImage;
        picHeader.TabIndex = 0;
        picHeader.TabStop = false;
        //
        // gbGeneral
        //
        gbGeneral.Controls.Add(btnExport);
        gbGeneral.Controls.Add(btnImport);
        gbGeneral.Controls.Add(btnOpenDesigner);
        gbGeneral.Controls.Add(tbDescription);
        gbGeneral.Controls.Add(lbDescription);
        gbGeneral.Controls.Add(cbEntity);
        gbGeneral.Controls.Add(lbDataSource);
        gbGeneral.Controls.Add(cb_Category);
        gbGeneral.Controls.Add(lbCategory);
        gbGeneral.Controls.Add(tbName);
        gbGeneral.Controls.Add(lbName);
        gbGeneral.Font = new Font("Segoe UI", 9F);
        gbGeneral.Location = new Point(14, 78);
        gbGeneral.Name = "gbGeneral";
        gbGeneral.Size = new Size(540, 182);
        gbGeneral.TabIndex = 1;
        gbGeneral.TabStop = false;
        gbGeneral.Text = "Allgemeine Einstellungen && Druckvorlage";
        // 
        // btnExport
        // 
        btnExport.AccessibleDescription = "Exportiert die aktuelle Layout-Vorlage in eine Datei";
        btnExport.AccessibleName = "Layout exportieren";
        btnExport.AccessibleRole = AccessibleRole.PushButton;
        btnExport.Font = new Font("Segoe UI", 9F);
        btnExport.Image = Properties.Resources.Save;
        btnExport.ImageAlign = ContentAlignment.MiddleLeft;
        btnExport.Location = new Point(370, 138);
        btnExport.Name = "btnExport";
        btnExport.Padding = new Padding(4, 0, 0, 0);
        btnExport.Size = new Size(154, 30);
        btnExport.TabIndex = 6;
        btnExport.Text = "  &Exportieren...";
        toolTip.SetToolTip(btnExport, "Speichert das aktuelle Berichtslayout in einer .frx-Datei.");
        btnExport.UseVisualStyleBackColor = true;
        btnExport.Click += btnExport_Click;
        // 
        // btnImport
        // 
        btnImport.AccessibleDescription = "Importiert ein Layout aus einer Vorlagendatei";
        btnImport.AccessibleName = "Layout importieren";
        btnImport.AccessibleRole = AccessibleRole.PushButton;
        btnImport.Font = new Font("Segoe UI", 9F);
        btnImport.Image = Properties.Resources.FolderOpened;
        btnImport.ImageAlign = ContentAlignment.MiddleLeft;
        btnImport.Location = new Point(200, 138);
        btnImport.Name = "btnImport";
        btnImport.Padding = new Padding(4, 0, 0, 0);
        btnImport.Size = new Size(160, 30);
        btnImport.TabIndex = 5;
        btnImport.Text = "  &Importieren...";
        toolTip.SetToolTip(btnImport, "Lädt ein bestehendes FastReport- oder GardaRio-Layout (.frx / .cedx).");
        btnImport.UseVisualStyleBackColor = true;
        btnImport.Click += btnImport_Click;
        // 
        // btnOpenDesigner
        // 
        btnOpenDesigner.AccessibleDescription = "Öffnet den interaktiven Layout-Designer";
        btnOpenDesigner.AccessibleName = "Layout gestalten";
        btnOpenDesigner.AccessibleRole = AccessibleRole.PushButton;
        btnOpenDesigner.Font = new Font("Segoe UI", 9F);
        btnOpenDesigner.Image = Properties.Resources.EditDocument;
        btnOpenDesigner.ImageAlign = ContentAlignment.MiddleLeft;
        btnOpenDesigner.Location = new Point(14, 138);
        btnOpenDesigner.Name = "btnOpenDesigner";
        btnOpenDesigner.Padding = new Padding(4, 0, 0, 0);
        btnOpenDesigner.Size = new Size(176, 30);
        btnOpenDesigner.TabIndex = 4;
        btnOpenDesigner.Text = "  &Layout gestalten...";
        toolTip.SetToolTip(btnOpenDesigner, "Öffnet den integrierten FastReport Designer zur grafischen Bearbeitung der Druckkarte.");
        btnOpenDesigner.UseVisualStyleBackColor = true;
        btnOpenDesigner.Click += btnOpenDesigner_Click;
        // 
        // tbDescription
        // 
        tbDescription.AccessibleDescription = "Optionale Beschreibung des Drucklayouts";
        tbDescription.AccessibleName = "Beschreibung";
        tbDescription.Font = new Font("Segoe UI", 9F);
        tbDescription.Location = new Point(280, 95);
        tbDescription.Name = "tbDescription";
        tbDescription.Size = new Size(244, 23);
        tbDescription.TabIndex = 3;
        //
        // lbDescription
        //
        lbDescription.AutoSize = true;
        lbDescription.Font = new Font("Segoe UI", 9F);
        lbDescription.Location = new Point(280, 77);
        lbDescription.Name = "lbDescription";
        lbDescription.Size = new Size(82, 15);
        lbDescription.TabIndex = 6;
        lbDescription.Text = "&Beschreibung:";
        // 
        // cbEntity
        // 
        cbEntity.AccessibleDescription = "Auswahl der Datenquelle für dieses Layout";
        cbEntity.AccessibleName = "Datenquelle";
        cbEntity.DropDownStyle = ComboBoxStyle.DropDownList;
        cbEntity.Font = new Font("Segoe UI", 9F);
        cbEntity.FormattingEnabled = true;
        cbEntity.Location = new Point(14, 95);
        cbEntity.Name = "cbEntity";
        cbEntity.Size = new Size(244, 23);
        cbEntity.TabIndex = 2;
        cbEntity.DropDown += cbDatabase_DropDown;
        cbEntity.SelectedValueChanged += cbEntity_SelectedValueChanged;
        // 
        // lbDataSource
        // 
        lbDataSource.AutoSize = true;
        lbDataSource.Font = new Font("Segoe UI", 9F);
        lbDataSource.Location = new Point(14, 77);
        lbDataSource.Name = "lbDataSource";
        lbDataSource.Size = new Size(73, 15);
        lbDataSource.TabIndex = 4;
        lbDataSource.Text = "&Datenquelle:";
        // 
        // cb_Category
        // 
        cb_Category.AccessibleDescription = "Kategorie zur Strukturierung in der Navigationsansicht";
        cb_Category.AccessibleName = "Kategorie";
        cb_Category.Font = new Font("Segoe UI", 9F);
        cb_Category.FormattingEnabled = true;
        cb_Category.Location = new Point(280, 43);
        cb_Category.Name = "cb_Category";
        cb_Category.Size = new Size(244, 23);
        cb_Category.TabIndex = 1;
        // 
        // lbCategory
        // 
        lbCategory.AutoSize = true;
        lbCategory.Font = new Font("Segoe UI", 9F);
        lbCategory.Location = new Point(280, 25);
        lbCategory.Name = "lbCategory";
        lbCategory.Size = new Size(60, 15);
        lbCategory.TabIndex = 2;
        lbCategory.Text = "&Kategorie:";
        // 
        // tbName
        // 
        tbName.AccessibleDescription = "Eindeutiger Name des Layouts";
        tbName.AccessibleName = "Layout-Name";
        tbName.Font = new Font("Segoe UI", 9F);
        tbName.Location = new Point(14, 43);
        tbName.Name = "tbName";
        tbName.Size = new Size(244, 23);
        tbName.TabIndex = 0;
        // 
        // lbName
        // 
        lbName.AutoSize = true;
        lbName.Font = new Font("Segoe UI", 9F);
        lbName.Location = new Point(14, 25);
        lbName.Name = "lbName";
        lbName.Size = new Size(42, 15);
        lbName.TabIndex = 0;
        lbName.Text = "&Name:";
        // 
        // gb_Thumbnail
        // 
        gb_Thumbnail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        gb_Thumbnail.Controls.Add(picture_Layout);
        gb_Thumbnail.Font = new Font("Segoe UI", 9F);
        gb_Thumbnail.Location = new Point(564, 78);
        gb_Thumbnail.Name = "gb_Thumbnail";
        gb_Thumbnail.Size = new Size(286, 182);
        gb_Thumbnail.TabIndex = 2;
        gb_Thumbnail.TabStop = false;
        gb_Thumbnail.Text = "Layout-Vorschau";
        // 
        // picture_Layout
        // 
        picture_Layout.AccessibleDescription = "Grafische Kartenvorschau des Layouts";
        picture_Layout.AccessibleName = "Kartenvorschau";
        picture_Layout.AccessibleRole = AccessibleRole.Graphic;
        picture_Layout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        picture_Layout.BackColor = Color.FromArgb(248, 250, 252);
        picture_Layout.BorderStyle = BorderStyle.FixedSingle;
        picture_Layout.Image = Properties.Resources.BlancoCard;
        picture_Layout.Location = new Point(14, 25);
        picture_Layout.Name = "picture_Layout";
        picture_Layout.Size = new Size(258, 143);
        picture_Layout.SizeMode = PictureBoxSizeMode.Zoom;
        picture_Layout.TabIndex = 0;
        picture_Layout.TabStop = false;
        // 
        // grp_Encoding
        // 
        grp_Encoding.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        grp_Encoding.Controls.Add(lbVariables);
        grp_Encoding.Controls.Add(lbCommissions);
        grp_Encoding.Controls.Add(dataGrid_Variables);
        grp_Encoding.Controls.Add(cl_Commissions);
        grp_Encoding.Controls.Add(btn_AddCommission);
        grp_Encoding.Font = new Font("Segoe UI", 9F);
        grp_Encoding.Location = new Point(14, 268);
        grp_Encoding.Name = "grp_Encoding";
        grp_Encoding.Size = new Size(836, 310);
        grp_Encoding.TabIndex = 3;
        grp_Encoding.TabStop = false;
        grp_Encoding.Text = "RFID- und Chipkodierung (UniC10)";
        // 
        // lbVariables
        // 
        lbVariables.AutoSize = true;
        lbVariables.Font = new Font("Segoe UI", 9F);
        lbVariables.Location = new Point(254, 25);
        lbVariables.Name = "lbVariables";
        lbVariables.Size = new Size(199, 15);
        lbVariables.TabIndex = 2;
        lbVariables.Text = "&Variablen- und Datenfeldzuordnung:";
        // 
        // lbCommissions
        // 
        lbCommissions.AutoSize = true;
        lbCommissions.Font = new Font("Segoe UI", 9F);
        lbCommissions.Location = new Point(14, 25);
        lbCommissions.Name = "lbCommissions";
        lbCommissions.Size = new Size(135, 15);
        lbCommissions.TabIndex = 0;
        lbCommissions.Text = "&Verknüpfte Definitionen:";
        // 
        // dataGrid_Variables
        // 
        dataGrid_Variables.AccessibleDescription = "Tabelle zur Zuordnung von Kodierdaten an Datenbankfelder oder feste Werte";
        dataGrid_Variables.AccessibleName = "Kodier-Variablen";
        dataGrid_Variables.AccessibleRole = AccessibleRole.Table;
        dataGrid_Variables.AllowUserToAddRows = false;
        dataGrid_Variables.AllowUserToDeleteRows = false;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(250, 251, 253);
        dataGrid_Variables.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        dataGrid_Variables.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dataGrid_Variables.AutoGenerateColumns = false;
        dataGrid_Variables.BackgroundColor = Color.White;
        dataGrid_Variables.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
        dataGrid_Variables.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(242, 244, 247);
        dataGridViewCellStyle2.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        dataGridViewCellStyle2.ForeColor = Color.FromArgb(50, 50, 60);
        dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(242, 244, 247);
        dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(50, 50, 60);
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
        dataGrid_Variables.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
        dataGrid_Variables.ColumnHeadersHeight = 28;
        dataGrid_Variables.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGrid_Variables.Columns.AddRange(new DataGridViewColumn[] { colFieldName, colFieldType, colFieldValue, colIsFixedData, colInputDataType, ReverseInput });
        dataGrid_Variables.DataSource = encodeVariableBindingSource;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.White;
        dataGridViewCellStyle3.Font = new Font("Segoe UI", 9F);
        dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
        dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(220, 235, 252);
        dataGridViewCellStyle3.SelectionForeColor = Color.FromArgb(20, 20, 20);
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
        dataGrid_Variables.DefaultCellStyle = dataGridViewCellStyle3;
        dataGrid_Variables.EnableHeadersVisualStyles = false;
        dataGrid_Variables.GridColor = Color.FromArgb(228, 232, 238);
        dataGrid_Variables.Location = new Point(254, 45);
        dataGrid_Variables.Name = "dataGrid_Variables";
        dataGrid_Variables.RowHeadersVisible = false;
        dataGrid_Variables.RowHeadersWidth = 51;
        dataGrid_Variables.SelectionMode = DataGridViewSelectionMode.CellSelect;
        dataGrid_Variables.Size = new Size(568, 250);
        dataGrid_Variables.TabIndex = 3;
        // 
        // colFieldName
        // 
        colFieldName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        colFieldName.DataPropertyName = "FieldName";
        colFieldName.HeaderText = "Name";
        colFieldName.Name = "colFieldName";
        colFieldName.ReadOnly = true;
        colFieldName.Width = 63;
        // 
        // colFieldType
        // 
        colFieldType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        colFieldType.DataPropertyName = "FieldType";
        colFieldType.HeaderText = "Typ";
        colFieldType.Name = "colFieldType";
        colFieldType.ReadOnly = true;
        colFieldType.Width = 49;
        // 
        // colFieldValue
        // 
        colFieldValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        colFieldValue.DataPropertyName = "FieldValue";
        colFieldValue.HeaderText = "Wert / Datenfeld";
        colFieldValue.Name = "colFieldValue";
        colFieldValue.Resizable = DataGridViewTriState.True;
        // 
        // colIsFixedData
        // 
        colIsFixedData.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        colIsFixedData.DataPropertyName = "IsFixedData";
        colIsFixedData.HeaderText = "Fixwert";
        colIsFixedData.Name = "colIsFixedData";
        colIsFixedData.Width = 54;
        // 
        // colInputDataType
        // 
        colInputDataType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        colInputDataType.DataPropertyName = "InputDataType";
        colInputDataType.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
        colInputDataType.DropDownWidth = 130;
        colInputDataType.HeaderText = "Datentyp";
        colInputDataType.Name = "colInputDataType";
        colInputDataType.Width = 63;
        // 
        // ReverseInput
        // 
        ReverseInput.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        ReverseInput.DataPropertyName = "ReverseInput";
        ReverseInput.HeaderText = "Spiegeln";
        ReverseInput.Name = "ReverseInput";
        ReverseInput.Width = 59;
        // 
        // encodeVariableBindingSource
        // 
        encodeVariableBindingSource.DataSource = typeof(EncodeVariable);
        // 
        // cl_Commissions
        // 
        cl_Commissions.AccessibleDescription = "Liste der aktiven Kodierdefinitionen für das Layout";
        cl_Commissions.AccessibleName = "Kodierdefinitionen";
        cl_Commissions.AccessibleRole = AccessibleRole.List;
        cl_Commissions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        cl_Commissions.CheckOnClick = true;
        cl_Commissions.Font = new Font("Segoe UI", 9F);
        cl_Commissions.FormattingEnabled = true;
        cl_Commissions.IntegralHeight = false;
        cl_Commissions.Location = new Point(14, 45);
        cl_Commissions.Name = "cl_Commissions";
        cl_Commissions.Size = new Size(226, 214);
        cl_Commissions.TabIndex = 0;
        // 
        // btn_AddCommission
        // 
        btn_AddCommission.AccessibleDescription = "Fügt eine neue Kodierdefinition zur Liste hinzu";
        btn_AddCommission.AccessibleName = "Definition hinzufügen";
        btn_AddCommission.AccessibleRole = AccessibleRole.PushButton;
        btn_AddCommission.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btn_AddCommission.Font = new Font("Segoe UI", 9F);
        btn_AddCommission.Image = Properties.Resources.AddBehavior;
        btn_AddCommission.ImageAlign = ContentAlignment.MiddleLeft;
        btn_AddCommission.Location = new Point(14, 267);
        btn_AddCommission.Name = "btn_AddCommission";
        btn_AddCommission.Padding = new Padding(4, 0, 0, 0);
        btn_AddCommission.Size = new Size(226, 28);
        btn_AddCommission.TabIndex = 1;
        btn_AddCommission.Text = "  &Definition hinzufügen...";
        toolTip.SetToolTip(btn_AddCommission, "Öffnet den Dialog zum Importieren oder Erstellen einer UniC10-Kodierdefinition.");
        btn_AddCommission.UseVisualStyleBackColor = true;
        btn_AddCommission.Click += btn_AddCommission_Click;
        // 
        // btAbort
        // 
        btAbort.AccessibleDescription = "Schließt das Formular und verwirft alle Änderungen";
        btAbort.AccessibleName = "Abbrechen";
        btAbort.AccessibleRole = AccessibleRole.PushButton;
        btAbort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btAbort.DialogResult = DialogResult.Cancel;
        btAbort.Font = new Font("Segoe UI", 9F);
        btAbort.Location = new Point(746, 590);
        btAbort.Name = "btAbort";
        btAbort.Size = new Size(104, 28);
        btAbort.TabIndex = 5;
        btAbort.Text = "&Abbrechen";
        btAbort.UseVisualStyleBackColor = true;
        btAbort.Click += btAbort_Click;
        // 
        // btnOk
        // 
        btnOk.AccessibleDescription = "Speichert die Layoutkonfiguration";
        btnOk.AccessibleName = "Speichern";
        btnOk.AccessibleRole = AccessibleRole.PushButton;
        btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnOk.Enabled = false;
        btnOk.Font = new Font("Segoe UI", 9F);
        btnOk.Location = new Point(634, 590);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(104, 28);
        btnOk.TabIndex = 4;
        btnOk.Text = "&Speichern";
        btnOk.UseVisualStyleBackColor = true;
        btnOk.Click += OkButtonClick;
        toolTip.AutoPopDelay = 10000;
        toolTip.InitialDelay = 500;
        toolTip.ReshowDelay = 100;
        //
        // LayoutForm
        //
        AcceptButton = btnOk;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btAbort;
        ClientSize = new Size(864, 630);
        Controls.Add(btnOk);
        Controls.Add(btAbort);
        Controls.Add(grp_Encoding);
        Controls.Add(gb_Thumbnail);
        Controls.Add(gbGeneral);
        Controls.Add(panelHeader);
        Font = new Font("Segoe UI", 9F);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(880, 660);
        Name = "LayoutForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Drucklayout bearbeiten";
        FormClosing += LayoutForm_FormClosing;
        Load += OnFormLoad;
        panelHeader.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)picHeader).EndInit();
        gbGeneral.ResumeLayout(false);
        gbGeneral.PerformLayout();
        gb_Thumbnail.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)picture_Layout).EndInit();
        grp_Encoding.ResumeLayout(false);
        grp_Encoding.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dataGrid_Variables).EndInit();
        ((System.ComponentModel.ISupportInitialize)encodeVariableBindingSource).EndInit();
        ResumeLayout(false);
    }

    #endregion

}
