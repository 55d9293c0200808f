/*
 * Dialog for editing an ExternalFunction: its name, assembly path, print layout,
 * before/after-print target and a grid of variable mappings. Controls are bound straight to the
 * passed model, so every edit lands on it at once. After the form loads, the print layouts are
 * fetched asynchronously, and that fetch is cancelled if the form is disposed first. OK is enabled
 * only while the name, assembly and layout texts are all non-blank. Clicking it links each mapping
 * back to the function and closes with DialogResult.OK.
 */
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Models;
using solreVex.Shared.ViewModels;
using System.ComponentModel;
using EntityViewModel = solreVex.Shared.ViewModels.EntityViewModel;

namespace solreVex.Gui.WinForms.Forms
{
    /// <summary>
    /// Edits the given ExternalFunction in place; nothing is reverted on Cancel.
    /// </summary>
    internal class ExternalFunctionForm : Form
    {
        /// <summary>
        /// The caller's instance, held by reference; bindings, the grid and the radio handler all
        /// write into it.
        /// </summary>
        private readonly ExternalFunction _model;
        /// <summary>
        /// Its token is passed to LoadData and cancelled from the Disposed handler.
        /// </summary>
        private readonly CancellationTokenSource _cts = new();

        private System.ComponentModel.IContainer components;
        private Button btn_Abort;
        private Button btn_Ok;
        private Label lb_Name;
        private TextBox tb_Name;
        private RadioButton rb_BeforePrint;
        private RadioButton rb_AfterPrint;
        private OpenFileDialog ofd_Assembly;
        private TextBox tb_Assembly;
        private Button btn_OpenAssembly;
        private Label lb_Assembly;
        private Label lb_Start;
        private DataGridView dgv_Vars;
        private BindingSource externalFunctionMappingBindingSource;
        private DataGridViewTextBoxColumn dgv_ColName;
        private DataGridViewComboBoxColumn dgv_ColType;
        private DataGridViewTextBoxColumn dgv_ColValue;
        private GroupBox groupBox1;
        private ComboBox cb_PrintLayout;
        private Label lb_PrintLayout;
        private GroupBox groupBox2;

        public ExternalFunctionForm(ExternalFunction function)
        {
            _model = function;
            // The grid, the OK loop and the BindingList below all need a list instance, so a null
            // Variables is replaced by an empty one.
            _model.Variables ??= new List<ExternalFunctionMapping>();

            InitializeComponent();
                        
            // The type column offers the MappingType values as view models: it shows DisplayMember
            // and writes ValueMember into each mapping's Type.
            dgv_ColType.DataSource = EnumViewModel.GetEnumViewModels<MappingType>();
            dgv_ColType.DisplayMember = nameof(solreVex.Gui.WinForms.Models.EnumViewModel.DisplayMember);
            dgv_ColType.ValueMember = nameof(solreVex.Gui.WinForms.Models.EnumViewModel.ValueMember);

            // The combo's DataSource is assigned later in LoadData, but the member names must
            // already be set for the SelectedValue binding to resolve.
            cb_PrintLayout.DisplayMember = nameof(solreVex.Gui.WinForms.Models.EnumViewModel.DisplayMember);
            cb_PrintLayout.ValueMember = nameof(solreVex.Gui.WinForms.Models.EnumViewModel.ValueMember);

            // Re-evaluated only when one of the three watched texts changes, such as when LoadData
            // fills the layout list and the combo text changes.
            btn_Ok.Enabled = false;

            // The grid wraps the model's own list, so rows added or edited here change
            // _model.Variables directly and there is nothing to copy back on OK.
            dgv_Vars.DataSource = new BindingList<ExternalFunctionMapping>(_model.Variables!);
            tb_Name.DataBindings.Add(nameof(Control.Text), _model, nameof(ExternalFunction.Name));
            tb_Assembly.DataBindings.Add(nameof(Control.Text), _model, nameof(ExternalFunction.Assembly));
            cb_PrintLayout.DataBindings.Add(nameof(ComboBox.SelectedValue), _model, nameof(ExternalFunction.PrintLayoutId));

            // Set before the CheckedChanged handler is attached, so this does not write back to
            // the model. A Target matching neither value leaves both buttons unchecked.
            rb_AfterPrint.Checked = _model.Target == Target.After;
            rb_BeforePrint.Checked = _model.Target == Target.Before;

            // Only the after-print button is watched: the two buttons share a group, so any change
            // to one also flips this one, and unchecked means Before.
            rb_AfterPrint.CheckedChanged += (_, _) =>
            {
                _model.Target = rb_AfterPrint.Checked ? Target.After : Target.Before;
            };

            tb_Name.TextChanged += (_, _) => UpdateOkButtonEnabledState();
            tb_Assembly.TextChanged += (_, _) => UpdateOkButtonEnabledState();
            // Listens to Text rather than SelectedValue because the OK rule checks the shown
            // layout text.
            cb_PrintLayout.TextChanged += (_, _) => UpdateOkButtonEnabledState();

            if (!DesignMode)
            {
                // Cancels a LoadData still running when the form closes early, so it never sets a
                // DataSource on a disposed combo box.
                Disposed += (_, _) => _cts.Cancel();
            }
        }
        
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs after base.OnLoad, so the controls exist when LoadData assigns the combo's
            // list.
            this.SafeInvokeAsync(LoadData, _cts.Token);
        }

        private async ValueTask LoadData(CancellationToken ct)
        {
            // The SelectedValue binding then selects the entry whose ValueMember equals the
            // model's PrintLayoutId.
            EntityViewModel[] types = await DataUtils.GetEntityViewModelListAsync<PrintLayout>(ct);
            cb_PrintLayout.DataSource = types;
        }

        private void UpdateOkButtonEnabledState()
        {
            // Whitespace-only text counts as empty, so a name of "  " keeps OK disabled.
            btn_Ok.Enabled = !string.IsNullOrWhiteSpace(tb_Name.Text)
                && !string.IsNullOrWhiteSpace(tb_Assembly.Text)
                && !string.IsNullOrWhiteSpace(cb_PrintLayout.Text);
        }

        private void btn_OpenAssembly_Click(object sender, EventArgs e)
        {
            // Cancelling the file dialog leaves both the text box and the model unchanged.
            if (ofd_Assembly.ShowDialog() == DialogResult.OK)
            {
                tb_Assembly.Text = ofd_Assembly.FileName;
                // Written to the model as well, since setting Text alone may not push the value
                // through the binding before the form closes.
                _model.Assembly = ofd_Assembly.FileName;
            }
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;

            // New grid rows have no ExternalFunction set; each is pointed at this model, while
            // rows that already had one keep it.
            foreach (ExternalFunctionMapping mapping in _model.Variables!)
            {
                mapping.ExternalFunction ??= _model;
            }

            Close();
        }

        /// <summary>
        /// Disposes the designer container, which owns the mapping binding source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The grid does not generate columns, so only Name, Type and Value are
        /// shown, bound through DataPropertyName. The binding source assigned here as the grid's
        /// DataSource is replaced by the BindingList in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btn_Abort = new Button();
            btn_Ok = new Button();
            lb_Name = new Label();
            tb_Name = new TextBox();
            rb_BeforePrint = new RadioButton();
            rb_AfterPrint = new RadioButton();
            ofd_Assembly = new OpenFileDialog();
            tb_Assembly = new TextBox();
            btn_OpenAssembly = new Button();
            lb_Assembly = new Label();
            lb_Start = new Label();
            dgv_Vars = new DataGridView();
            dgv_ColName = new DataGridViewTextBoxColumn();
            dgv_ColType = new DataGridViewComboBoxColumn();
            dgv_ColValue = new DataGridViewTextBoxColumn();
            externalFunctionMappingBindingSource = new BindingSource(components);
            groupBox1 = new GroupBox();
            cb_PrintLayout = new ComboBox();
            lb_PrintLayout = new Label();
            groupBox2 = new GroupBox();
            ((ISupportInitialize)dgv_Vars).BeginInit();
            ((ISupportInitialize)externalFunctionMappingBindingSource).BeginInit();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // btn_Abort
            // 
            btn_Abort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Abort.DialogResult = DialogResult.Cancel;
            btn_Abort.Location = new Point(568, 337);
            btn_Abort.Name = "btn_Abort";
            btn_Abort.Size = new Size(75, 23);
            btn_Abort.TabIndex = 0;
            btn_Abort.Text = "Abbrechen";
            btn_Abort.UseVisualStyleBackColor = true;
            // 
            // btn_Ok
            // 
            btn_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Ok.Location = new Point(487, 337);
            btn_Ok.Name = "btn_Ok";
            btn_Ok.Size = new Size(75, 23);
            btn_Ok.TabIndex = 1;
            btn_Ok.Text = "OK";
            btn_Ok.UseVisualStyleBackColor = true;
            btn_Ok.Click += btn_Ok_Click;
            // 
            // lb_Name
            // 
            lb_Name.AutoSize = true;
            lb_Name.Location = new Point(6, 19);
            lb_Name.Name = "lb_Name";
            lb_Name.Size = new Size(39, 15);
            lb_Name.TabIndex = 2;
            lb_Name.Text = "Name";
            // 
            // tb_Name
            // 
            tb_Name.Location = new Point(6, 37);
            tb_Name.MaxLength = 64;
            tb_Name.Name = "tb_Name";
            tb_Name.Size = new Size(250, 23);
            tb_Name.TabIndex = 3;
            // 
            // rb_BeforePrint
            // 
            rb_BeforePrint.AutoSize = true;
            rb_BeforePrint.Location = new Point(410, 83);
            rb_BeforePrint.Name = "rb_BeforePrint";
            rb_BeforePrint.Size = new Size(103, 19);
            rb_BeforePrint.TabIndex = 4;
            rb_BeforePrint.TabStop = true;
            rb_BeforePrint.Text = "Vor dem Druck";
            rb_BeforePrint.UseVisualStyleBackColor = true;
            // 
            // rb_AfterPrint
            // 
            rb_AfterPrint.AutoSize = true;
            rb_AfterPrint.Location = new Point(263, 83);
            rb_AfterPrint.Name = "rb_AfterPrint";
            rb_AfterPrint.Size = new Size(114, 19);
            rb_AfterPrint.TabIndex = 5;
            rb_AfterPrint.TabStop = true;
            rb_AfterPrint.Text = "Nach dem Druck";
            rb_AfterPrint.UseVisualStyleBackColor = true;
            // 
            // ofd_Assembly
            // 
            ofd_Assembly.AddToRecent = false;
            ofd_Assembly.DefaultExt = "dll";
            ofd_Assembly.FileName = "ofd_Assembly";
            ofd_Assembly.Filter = "Assembly|*.dll";
            // 
            // tb_Assembly
            // 
            tb_Assembly.Location = new Point(6, 81);
            tb_Assembly.MaxLength = 1024;
            tb_Assembly.Name = "tb_Assembly";
            tb_Assembly.Size = new Size(169, 23);
            tb_Assembly.TabIndex = 6;
            // 
            // btn_OpenAssembly
            // 
            btn_OpenAssembly.Location = new Point(181, 81);
            btn_OpenAssembly.Name = "btn_OpenAssembly";
            btn_OpenAssembly.Size = new Size(75, 23);
            btn_OpenAssembly.TabIndex = 7;
            btn_OpenAssembly.Text = "Öffnen";
            btn_OpenAssembly.UseVisualStyleBackColor = true;
            btn_OpenAssembly.Click += btn_OpenAssembly_Click;
            // 
            // lb_Assembly
            // 
            lb_Assembly.AutoSize = true;
            lb_Assembly.Location = new Point(6, 63);
            lb_Assembly.Name = "lb_Assembly";
            lb_Assembly.Size = new Size(58, 15);
            lb_Assembly.TabIndex = 8;
            lb_Assembly.Text = "Assembly";
            // 
            // lb_Start
            // 
            lb_Start.AutoSize = true;
            lb_Start.Location = new Point(263, 63);
            lb_Start.Name = "lb_Start";
            lb_Start.Size = new Size(70, 15);
            lb_Start.TabIndex = 9;
            lb_Start.Text = "Ausführung";
            // 
            // dgv_Vars
            // 
            dgv_Vars.AutoGenerateColumns = false;
            dgv_Vars.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgv_Vars.Columns.AddRange(new DataGridViewColumn[] { dgv_ColName, dgv_ColType, dgv_ColValue });
            dgv_Vars.DataSource = externalFunctionMappingBindingSource;
            dgv_Vars.Dock = DockStyle.Fill;
            dgv_Vars.Location = new Point(3, 19);
            dgv_Vars.Name = "dgv_Vars";
            dgv_Vars.Size = new Size(625, 175);
            dgv_Vars.TabIndex = 10;
            // 
            // dgv_ColName
            // 
            dgv_ColName.DataPropertyName = "Name";
            dgv_ColName.HeaderText = "Name";
            dgv_ColName.Name = "dgv_ColName";
            // 
            // dgv_ColType
            // 
            dgv_ColType.DataPropertyName = "Type";
            dgv_ColType.HeaderText = "Type";
            dgv_ColType.Name = "dgv_ColType";
            dgv_ColType.Resizable = DataGridViewTriState.True;
            dgv_ColType.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // dgv_ColValue
            // 
            dgv_ColValue.DataPropertyName = "Value";
            dgv_ColValue.HeaderText = "Value";
            dgv_ColValue.Name = "dgv_ColValue";
            // 
            // externalFunctionMappingBindingSource
            // 
            externalFunctionMappingBindingSource.DataSource = typeof(ExternalFunctionMapping);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(dgv_Vars);
            groupBox1.Location = new Point(12, 132);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(631, 197);
            groupBox1.TabIndex = 11;
            groupBox1.TabStop = false;
            groupBox1.Text = "Variablen";
            // 
            // cb_PrintLayout
            // 
            cb_PrintLayout.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_PrintLayout.FormattingEnabled = true;
            cb_PrintLayout.Location = new Point(263, 37);
            cb_PrintLayout.Name = "cb_PrintLayout";
            cb_PrintLayout.Size = new Size(250, 23);
            cb_PrintLayout.TabIndex = 12;
            // 
            // lb_PrintLayout
            // 
            lb_PrintLayout.AutoSize = true;
            lb_PrintLayout.Location = new Point(263, 20);
            lb_PrintLayout.Name = "lb_PrintLayout";
            lb_PrintLayout.Size = new Size(71, 15);
            lb_PrintLayout.TabIndex = 13;
            lb_PrintLayout.Text = "Drucklayout";
            // 
            // groupBox2
            // 
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(lb_Name);
            groupBox2.Controls.Add(cb_PrintLayout);
            groupBox2.Controls.Add(btn_OpenAssembly);
            groupBox2.Controls.Add(lb_Start);
            groupBox2.Controls.Add(lb_PrintLayout);
            groupBox2.Controls.Add(tb_Name);
            groupBox2.Controls.Add(rb_AfterPrint);
            groupBox2.Controls.Add(lb_Assembly);
            groupBox2.Controls.Add(rb_BeforePrint);
            groupBox2.Controls.Add(tb_Assembly);
            groupBox2.Location = new Point(12, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(628, 114);
            groupBox2.TabIndex = 14;
            groupBox2.TabStop = false;
            groupBox2.Text = "Funktion";
            // 
            // ExternalFunctionForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(655, 371);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btn_Ok);
            Controls.Add(btn_Abort);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = Resources.Icon;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExternalFunctionForm";
            Text = "Externe Funktion bearbeiten";
            ((ISupportInitialize)dgv_Vars).EndInit();
            ((ISupportInitialize)externalFunctionMappingBindingSource).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
