namespace solreVex.Gui.WinForms.Controls;

partial class SimpleConditionControl
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        textBoxValue = new TextBox();
        comboBoxColumn = new ComboBox();
        comboBoxOperator = new ComboBox();
        btnDelete = new Button();
        btnNullValue = new Button();
        toolTip1 = new ToolTip(components);

        SuspendLayout();

        // textBoxValue
        textBoxValue.Location = new Point(231, 3);
        textBoxValue.Name = "textBoxValue";
        textBoxValue.Size = new Size(148, 23);
        textBoxValue.TabIndex = 0;
        toolTip1.SetToolTip(textBoxValue, "Wert der Bedingung");

        // comboBoxColumn
        comboBoxColumn.FormattingEnabled = true;
        comboBoxColumn.Location = new Point(3, 3);
        comboBoxColumn.Name = "comboBoxColumn";
        comboBoxColumn.Size = new Size(148, 23);
        comboBoxColumn.TabIndex = 1;
        toolTip1.SetToolTip(comboBoxColumn, "Name der zu filternden Spalte");

        // comboBoxOperator
        comboBoxOperator.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxOperator.FormattingEnabled = true;
        comboBoxOperator.Location = new Point(157, 3);
        comboBoxOperator.Name = "comboBoxOperator";
        comboBoxOperator.Size = new Size(68, 23);
        comboBoxOperator.TabIndex = 2;
        toolTip1.SetToolTip(comboBoxOperator, "Filter Operation");

        // btnDelete
        btnDelete.Image = Properties.Resources.StatusOffline;
        btnDelete.Location = new Point(439, 3);
        btnDelete.Name = "btnDelete";
        btnDelete.Size = new Size(23, 23);
        btnDelete.TabIndex = 3;
        toolTip1.SetToolTip(btnDelete, "Diese Bedingung löschen");
        btnDelete.UseVisualStyleBackColor = true;
        btnDelete.Click += btnDelete_Click;

        // btnNullValue
        btnNullValue.Location = new Point(385, 3);
        btnNullValue.Name = "btnNullValue";
        btnNullValue.Size = new Size(48, 23);
        btnNullValue.TabIndex = 4;
        btnNullValue.Text = "NULL";
        toolTip1.SetToolTip(btnNullValue, "Wert der Bedingung auf Leer setzten");
        btnNullValue.UseVisualStyleBackColor = true;
        btnNullValue.Click += btnNullValue_Click;

        AutoScaleMode = AutoScaleMode.Inherit;
        Controls.Add(btnNullValue);
        Controls.Add(btnDelete);
        Controls.Add(comboBoxOperator);
        Controls.Add(comboBoxColumn);
        Controls.Add(textBoxValue);
        Name = "SimpleConditionControl";
        Size = new Size(471, 30);
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private TextBox textBoxValue;
    private ComboBox comboBoxColumn;
    private ComboBox comboBoxOperator;
    private Button btnDelete;
    private Button btnNullValue;
    private ToolTip toolTip1;
}
