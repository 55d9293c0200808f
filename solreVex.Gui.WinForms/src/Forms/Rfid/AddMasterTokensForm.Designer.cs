using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace solreVex.Gui.WinForms.Forms.Rfid;

internal partial class AddMasterTokensForm
{
  private IContainer components;
  private Button bt_ok;
  private Label label1;
  private ListBox lb_Tokens;
  private ProgressBar progressBar;
  private Button bt_Start;

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();

    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    bt_ok = new Button();
    label1 = new Label();
    lb_Tokens = new ListBox();
    progressBar = new ProgressBar();
    bt_Start = new Button();
    SuspendLayout();
    // 
    // bt_ok
    // 
    bt_ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    bt_ok.Location = new Point(367, 192);
    bt_ok.Name = "bt_ok";
    bt_ok.Size = new Size(75, 23);
    bt_ok.TabIndex = 0;
    bt_ok.Text = "Schließen";
    bt_ok.UseVisualStyleBackColor = true;
    bt_ok.Click += bt_ok_Click;
    // 
    // label1
    // 
    label1.Location = new Point(12, 9);
    label1.Name = "label1";
    label1.Size = new Size(430, 51);
    label1.TabIndex = 2;
    label1.Text = "Fügen Sie nach einander alle LEGIC Master Tokens auf dem Leser hinzu. Wenn ein Token erfolgreich eingelesen wurde, dann verschwindet dieser aus der Liste unten.";
    // 
    // lb_Tokens
    // 
    lb_Tokens.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    lb_Tokens.FormattingEnabled = true;
    lb_Tokens.Location = new Point(12, 62);
    lb_Tokens.Name = "lb_Tokens";
    // Mono's ListBox refuses a DataSource with SelectionMode.None; the list is only read.
    lb_Tokens.SelectionMode = SelectionMode.One;
    lb_Tokens.Size = new Size(430, 124);
    lb_Tokens.TabIndex = 3;
    // 
    // progressBar
    // 
    progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    progressBar.Location = new Point(93, 192);
    progressBar.Name = "progressBar";
    progressBar.Size = new Size(268, 23);
    progressBar.TabIndex = 4;
    // 
    // bt_Start
    // 
    bt_Start.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    bt_Start.Location = new Point(12, 192);
    bt_Start.Name = "bt_Start";
    bt_Start.Size = new Size(75, 23);
    bt_Start.TabIndex = 7;
    bt_Start.Text = "Einlesen";
    bt_Start.UseVisualStyleBackColor = true;
    bt_Start.Click += StartClick;
    // 
    // AddMasterTokensForm
    // 
    AutoScaleDimensions = new SizeF(7F, 15F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(454, 227);
    Controls.Add(bt_Start);
    Controls.Add(progressBar);
    Controls.Add(lb_Tokens);
    Controls.Add(label1);
    Controls.Add(bt_ok);
    FormBorderStyle = FormBorderStyle.FixedSingle;
    Icon = Properties.Resources.Icon;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "AddMasterTokensForm";
    ShowIcon = false;
    ShowInTaskbar = false;
    StartPosition = FormStartPosition.CenterParent;
    Text = "favor.ID - LEGIC Master Token hinzufügen";
    TopMost = true;
    Shown += AddMasterTokens_Shown;
    ResumeLayout(false);
  }
}
