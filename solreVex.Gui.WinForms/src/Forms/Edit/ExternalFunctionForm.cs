/*
 * Edits an ExternalFunction in place: the constructor binds the name, assembly and print layout
 * fields to the model, mirrors Target in two radio buttons and wraps the model's Variables list in
 * the grid, so edits go straight into the object passed in. When the form loads, LoadData fetches
 * the print layouts through FormUtils.SafeInvokeAsync, fills the combo box and selects the
 * function's layout again. A token cancelled on dispose stops that load if the form goes away
 * first. OK stays disabled until name, assembly text and layout text are all non-blank. Clicking
 * it drops unnamed variable rows, links the rest back to the function and closes with
 * DialogResult.OK.
 */
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;
using System.ComponentModel;

namespace solreVex.Gui.WinForms.Forms.Edit
{
    internal class ExternalFunctionForm : Form
    {
        /// <summary>
        /// The caller's object; bindings, the radio handler and the grid write into it, so it is
        /// changed even if the dialog is aborted.
        /// </summary>
        private readonly ExternalFunction _model;
        private readonly CancellationTokenSource _cts = new();

        private IContainer components;
        private Panel panelHeader;
        private Panel headerDivider;
        private PictureBox picHeader;
        private Label lbHeaderTitle;
        private Label lbHeaderSubtitle;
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
            // Makes sure the list is not null, because the grid binding below wraps it.
            _model.Variables ??= [];

            InitializeComponent();

            dgv_Vars.ApplyStyle();
            // The Type column offers MappingType values wrapped as view models, and ValueMember
            // maps the chosen entry back to the row's bound Type property.
            dgv_ColType.DataSource = EnumViewModel.GetEnumViewModels<MappingType>();
            dgv_ColType.DisplayMember = nameof(EnumViewModel.DisplayMember);
            dgv_ColType.ValueMember = nameof(EnumViewModel.ValueMember);
            // Set before LoadData assigns the data source, so the SelectedValue binding below can
            // match PrintLayoutId against each layout's Id.
            cb_PrintLayout.DisplayMember = nameof(PrintLayout.Name);
            cb_PrintLayout.ValueMember = nameof(PrintLayout.Id);
            // Stays disabled until name, assembly and print layout are all filled in.
            btn_Ok.Enabled = false;
            // The BindingList wraps the model's own list, so rows added, edited or deleted in the
            // grid change _model.Variables directly.
            dgv_Vars.DataSource = new BindingList<ExternalFunctionMapping>(_model.Variables);
            // Text bindings push to the model when the control is validated, not on every
            // keystroke.
            tb_Name.DataBindings.Add("Text", _model, nameof(ExternalFunction.Name));
            tb_Assembly.DataBindings.Add("Text", _model, nameof(ExternalFunction.Assembly));
            // The combo box has no items until LoadData runs, so this binding cannot select a
            // layout yet.
            cb_PrintLayout.DataBindings.Add("SelectedValue", _model, nameof(ExternalFunction.PrintLayoutId));
            rb_AfterPrint.Checked = _model.Target is Target.AfterPrint;
            rb_BeforePrint.Checked = _model.Target is Target.BeforePrint;
            // One handler covers both buttons, since checking one radio button in the group
            // unchecks the other. It is attached after the initial state is set, so that setup
            // does not write back to the model. If Target is neither value, both buttons start
            // unchecked and the model keeps its value until the user picks one.
            rb_AfterPrint.CheckedChanged += (_, _) => _model.Target = rb_AfterPrint.Checked ? Target.AfterPrint : Target.BeforePrint;
            tb_Name.TextChanged += (_, _) => UpdateOkButtonEnabledState();
            tb_Assembly.TextChanged += (_, _) => UpdateOkButtonEnabledState();
            // This also fires when loading the data source changes the selection, so OK can become
            // enabled without the user doing anything.
            cb_PrintLayout.TextChanged += (_, _) => UpdateOkButtonEnabledState();
            // Mono raises no TextChanged when the user picks another layout in the drop-down list.
            cb_PrintLayout.SelectedIndexChanged += (_, _) => UpdateOkButtonEnabledState();

            if (!DesignMode)
            {
                // Stops a layout load that is still running if the form is disposed before it
                // finishes.
                Disposed += (_, _) => _cts.Cancel();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The token ties the asynchronous load to the form's lifetime.
            FormUtils.SafeInvokeAsync(this, LoadData, _cts.Token);
        }

        private async ValueTask LoadData(CancellationToken ct)
        {
            var printLayoutVms = await DataUtils.GetEntityViewModelListAsync<PrintLayout>(ct);

            // Filling the list selects its first layout: the function's own one (none for a new
            // function) is selected again, as the binding could not before the list was there.
            var layoutIndex = Array.FindIndex(printLayoutVms, p => p.Id == _model.PrintLayoutId);
            cb_PrintLayout.DataSource = printLayoutVms;
            // FindIndex returns -1 when no layout has the model's id, and SelectedIndex -1 clears
            // the selection; the empty text then keeps OK disabled.
            cb_PrintLayout.SelectedIndex = layoutIndex;
        }

        private void UpdateOkButtonEnabledState()
        {
            // Reads the controls, not the model. A name made only of spaces, or a combo box with
            // nothing selected, keeps OK off.
            btn_Ok.Enabled = !string.IsNullOrWhiteSpace(tb_Name.Text)
                && !string.IsNullOrWhiteSpace(tb_Assembly.Text)
                && !string.IsNullOrWhiteSpace(cb_PrintLayout.Text);
        }

        private void btn_OpenAssembly_Click(object sender, EventArgs e)
        {
            // On Cancel the path and the model stay unchanged.
            if (ofd_Assembly.ShowDialog() == DialogResult.OK)
            {
                tb_Assembly.Text = ofd_Assembly.FileName;
                // The model is also set directly, because the Text binding only pushes the path to
                // the model when the box is validated.
                _model.Assembly = ofd_Assembly.FileName;
            }
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // Set here because the OK button has no DialogResult of its own in the designer code.
            DialogResult = DialogResult.OK;

            // Rows the grid added when its new row was only entered (Mono keeps them, .NET drops them).
            foreach (var blank in _model.Variables.Where(p => string.IsNullOrEmpty(p.Name)).ToList())
                _model.Variables.Remove(blank);

            foreach (var mapping in _model.Variables)
            {
                // Rows added in the grid have no back-reference yet, so each is linked to this
                // function here. Rows that already point somewhere keep their link.
                mapping.ExternalFunction ??= _model;
            }

            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the designer's binding source.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            panelHeader = new Panel();
            headerDivider = new Panel();
            lbHeaderSubtitle = new Label();
            lbHeaderTitle = new Label();
            picHeader = new PictureBox();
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
            panelHeader.SuspendLayout();
            ((ISupportInitialize)picHeader).BeginInit();
            ((ISupportInitialize)dgv_Vars).BeginInit();
            ((ISupportInitialize)externalFunctionMappingBindingSource).BeginInit();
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
            panelHeader.Size = new Size(655, 68);
            panelHeader.TabIndex = 15;
            // 
            // headerDivider
            // 
            headerDivider.BackColor = Color.FromArgb(220, 224, 230);
            headerDivider.Dock = DockStyle.Bottom;
            headerDivider.Location = new Point(0, 67);
            headerDivider.Name = "headerDivider";
            headerDivider.Size = new Size(655, 1);
            headerDivider.TabIndex = 3;
            // 
            // lbHeaderSubtitle
            // 
            lbHeaderSubtitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbHeaderSubtitle.Font = new Font("Segoe UI", 9F);
            lbHeaderSubtitle.ForeColor = Color.FromArgb(100, 100, 100);
            lbHeaderSubtitle.Location = new Point(68, 36);
            lbHeaderSubtitle.Name = "lbHeaderSubtitle";
            lbHeaderSubtitle.Size = new Size(575, 20);
            lbHeaderSubtitle.TabIndex = 2;
            lbHeaderSubtitle.Text = "Assembly-Pfad, Ausführungszeitpunkt und Variablenzuordnung konfigurieren";
            // 
            // lbHeaderTitle
            // 
            lbHeaderTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbHeaderTitle.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold);
            lbHeaderTitle.ForeColor = Color.FromArgb(0, 102, 204);
            lbHeaderTitle.Location = new Point(68, 14);
            lbHeaderTitle.Name = "lbHeaderTitle";
            lbHeaderTitle.Size = new Size(575, 22);
            lbHeaderTitle.TabIndex = 1;
            lbHeaderTitle.Text = "Externe Funktion bearbeiten";
            // 
            // picHeader
            // 
            picHeader.Image = Resources.Extension;
            picHeader.Location = new Point(14, 12);
            picHeader.Name = "picHeader";
            picHeader.Size = new Size(44, 44);
            picHeader.SizeMode = PictureBoxSizeMode.CenterImage;
            picHeader.TabIndex = 0;
            picHeader.TabStop = false;
            // 
            // btn_Abort
            // 
            btn_Abort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Abort.DialogResult = DialogResult.Abort;
            btn_Abort.Location = new Point(568, 405);
            btn_Abort.Name = "btn_Abort";
            btn_Abort.Size = new Size(75, 23);
            btn_Abort.TabIndex = 0;
            btn_Abort.Text = "Abbrechen";
            btn_Abort.UseVisualStyleBackColor = true;
            // 
            // btn_Ok
            // 
            btn_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Ok.Location = new Point(487, 405);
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
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(dgv_Vars);
            groupBox1.Location = new Point(12, 200);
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
            groupBox2.Location = new Point(12, 80);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(628, 114);
            groupBox2.TabIndex = 14;
            groupBox2.TabStop = false;
            groupBox2.Text = "Funktion";
            // 
            // ExternalFunctionForm
            // 
            AcceptButton = btn_Ok;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_Abort;
            ClientSize = new Size(655, 439);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btn_Ok);
            Controls.Add(btn_Abort);
            Controls.Add(panelHeader);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Resources.Icon;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(671, 478);
            Name = "ExternalFunctionForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "favor.ID - Externe Funktion bearbeiten";
            panelHeader.ResumeLayout(false);
            ((ISupportInitialize)picHeader).EndInit();
            ((ISupportInitialize)dgv_Vars).EndInit();
            ((ISupportInitialize)externalFunctionMappingBindingSource).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
