using solreVex.Gui.WinForms.Properties;

namespace solreVex.Gui.WinForms.Forms;

partial class SetupForm
{
    private System.ComponentModel.IContainer components = null;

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
        connectionStringControl1 = new Controls.ConnectionStringControl();
        btnOk = new Button();
        label1 = new Label();
        SuspendLayout();
        // 
        // connectionStringControl1
        // 
        connectionStringControl1.ConnectionString = "";
        connectionStringControl1.Location = new Point(12, 55);
        connectionStringControl1.Name = "connectionStringControl1";
        connectionStringControl1.Size = new Size(372, 402);
        connectionStringControl1.TabIndex = 0;
        // 
        // btnOk
        // 
        btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnOk.Location = new Point(309, 431);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(75, 23);
        btnOk.TabIndex = 1;
        btnOk.Text = "Ok";
        btnOk.UseVisualStyleBackColor = true;
        btnOk.Click += btnOk_Click;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        label1.BackColor = Color.FromArgb(40, 75, 105);
        label1.BorderStyle = BorderStyle.FixedSingle;
        label1.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        label1.ForeColor = Color.White;
        label1.Location = new Point(12, 9);
        label1.Name = "label1";
        label1.Size = new Size(372, 43);
        label1.TabIndex = 2;
        label1.Text = "Geben Sie bitte die Verbindung zur Systemdatenbank an \r\nund starten Sie dann die Software neu.";
        label1.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // SetupForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(396, 462);
        Controls.Add(btnOk);
        Controls.Add(connectionStringControl1);
        Controls.Add(label1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SetupForm";
        Text = "favor.ID - System Datenbank";
        ResumeLayout(false);
    }

    private Controls.ConnectionStringControl connectionStringControl1;
    private Button btnOk;
    private Label label1;
}
