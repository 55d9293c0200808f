/*
 * Shows a borderless modal dialog that lists pending database migration names and asks the user to
 * confirm or cancel applying them. The constructor fills the list and puts the count in the group
 * box title. Apply (or Enter) closes with DialogResult.Yes, and Abort (or Escape) closes with
 * Cancel, so the caller reads DialogResult after ShowDialog.
 */
using solreVex.Gui.WinForms.Properties;

namespace solreVex.Gui.WinForms.Forms;

internal class ApplyDatabaseMigrationForm : Form
{
    private System.ComponentModel.IContainer components;
    private Panel panelCard;
    private PictureBox picIcon;
    private Label lbTitle;
    private Label lbSubtitle;
    private Panel divider;
    private Label lbInfo;
    private GroupBox gbMigrations;
    private ListBox listBox_Migrations;
    private Button btn_Apply;
    private Button btn_Abort;

    /// <summary>
    /// Erstellt eine neue Instanz vom Typ <see cref="ApplyDatabaseMigrationForm" />.
    /// </summary>
    public ApplyDatabaseMigrationForm(string[] pendingMigrations)
    {
        InitializeComponent();

        // A null or empty array leaves the list empty and shows a count of zero. An array with two
        // names yields "(2)" and two rows.
        if (pendingMigrations != null && pendingMigrations.Length > 0)
        {
            gbMigrations.Text = $"Ausstehende Migrationen ({pendingMigrations.Length})";
            foreach (string migration in pendingMigrations)
            {
                listBox_Migrations.Items.Add(migration);
            }
        }
        else
        {
            gbMigrations.Text = "Ausstehende Migrationen (0)";
        }
    }

    private void btn_Abort_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void btn_Apply_Click(object sender, EventArgs e)
    {
        // Callers must test for Yes, not OK.
        DialogResult = DialogResult.Yes;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        // InitializeComponent never assigns components, so it can be null here.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        panelCard = new Panel();
        btn_Abort = new Button();
        btn_Apply = new Button();
        gbMigrations = new GroupBox();
        listBox_Migrations = new ListBox();
        lbInfo = new Label();
        divider = new Panel();
        lbSubtitle = new Label();
        lbTitle = new Label();
        picIcon = new PictureBox();
        panelCard.SuspendLayout();
        gbMigrations.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picIcon).BeginInit();
        SuspendLayout();
        // 
        // panelCard
        // 
        panelCard.BackColor = Color.White;
        panelCard.BorderStyle = BorderStyle.FixedSingle;
        panelCard.Controls.Add(btn_Abort);
        panelCard.Controls.Add(btn_Apply);
        panelCard.Controls.Add(gbMigrations);
        panelCard.Controls.Add(lbInfo);
        panelCard.Controls.Add(divider);
        panelCard.Controls.Add(lbSubtitle);
        panelCard.Controls.Add(lbTitle);
        panelCard.Controls.Add(picIcon);
        panelCard.Dock = DockStyle.Fill;
        panelCard.Location = new Point(0, 0);
        panelCard.Name = "panelCard";
        panelCard.Size = new Size(450, 308);
        panelCard.TabIndex = 0;
        // 
        // btn_Abort
        // 
        btn_Abort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btn_Abort.DialogResult = DialogResult.Cancel;
        btn_Abort.Font = new Font("Segoe UI", 9F);
        btn_Abort.Location = new Point(346, 266);
        btn_Abort.Name = "btn_Abort";
        btn_Abort.Size = new Size(86, 28);
        btn_Abort.TabIndex = 2;
        btn_Abort.Text = "Abbrechen";
        btn_Abort.UseVisualStyleBackColor = true;
        btn_Abort.Click += btn_Abort_Click;
        // 
        // btn_Apply
        // 
        btn_Apply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btn_Apply.DialogResult = DialogResult.Yes;
        btn_Apply.Font = new Font("Segoe UI", 9F);
        btn_Apply.Location = new Point(212, 266);
        btn_Apply.Name = "btn_Apply";
        btn_Apply.Size = new Size(126, 28);
        btn_Apply.TabIndex = 1;
        btn_Apply.Text = "Aktualisieren";
        btn_Apply.UseVisualStyleBackColor = true;
        btn_Apply.Click += btn_Apply_Click;
        // 
        // gbMigrations
        // 
        gbMigrations.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        gbMigrations.Controls.Add(listBox_Migrations);
        gbMigrations.Font = new Font("Segoe UI", 9F);
        gbMigrations.Location = new Point(18, 116);
        gbMigrations.Name = "gbMigrations";
        gbMigrations.Padding = new Padding(8, 6, 8, 8);
        gbMigrations.Size = new Size(414, 138);
        gbMigrations.TabIndex = 0;
        gbMigrations.TabStop = false;
        gbMigrations.Text = "Ausstehende Migrationen";
        // 
        // listBox_Migrations
        // 
        listBox_Migrations.BackColor = Color.FromArgb(250, 250, 252);
        listBox_Migrations.BorderStyle = BorderStyle.FixedSingle;
        listBox_Migrations.Dock = DockStyle.Fill;
        listBox_Migrations.Font = new Font("Segoe UI", 8.25F);
        listBox_Migrations.FormattingEnabled = true;
        listBox_Migrations.Location = new Point(8, 22);
        listBox_Migrations.Name = "listBox_Migrations";
        listBox_Migrations.SelectionMode = SelectionMode.None;
        listBox_Migrations.Size = new Size(398, 108);
        listBox_Migrations.TabIndex = 0;
        // 
        // lbInfo
        // 
        lbInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbInfo.Font = new Font("Segoe UI", 8.25F);
        lbInfo.ForeColor = Color.FromArgb(60, 60, 60);
        lbInfo.Location = new Point(18, 67);
        lbInfo.Name = "lbInfo";
        lbInfo.Size = new Size(414, 46);
        lbInfo.TabIndex = 5;
        lbInfo.Text = "Die Struktur der Systemdatenbank ist veraltet und muss aktualisiert werden. Dieser Vorgang kann nicht rückgängig gemacht werden. Wollen Sie die Änderungen anwenden?";
        // 
        // divider
        // 
        divider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        divider.BackColor = Color.FromArgb(220, 224, 230);
        divider.Location = new Point(0, 58);
        divider.Name = "divider";
        divider.Size = new Size(450, 1);
        divider.TabIndex = 4;
        // 
        // lbSubtitle
        // 
        lbSubtitle.AutoSize = true;
        lbSubtitle.Font = new Font("Segoe UI", 8.25F);
        lbSubtitle.ForeColor = Color.FromArgb(110, 110, 110);
        lbSubtitle.Location = new Point(62, 35);
        lbSubtitle.Name = "lbSubtitle";
        lbSubtitle.Size = new Size(376, 13);
        lbSubtitle.TabIndex = 3;
        lbSubtitle.Text = "Die Systemdatenbank muss auf die neueste Version aktualisiert werden.";
        // 
        // lbTitle
        // 
        lbTitle.AutoSize = true;
        lbTitle.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold);
        lbTitle.ForeColor = Color.Firebrick;
        lbTitle.Location = new Point(62, 13);
        lbTitle.Name = "lbTitle";
        lbTitle.Size = new Size(192, 20);
        lbTitle.TabIndex = 2;
        lbTitle.Text = "Datenbank-Aktualisierung";
        // 
        // picIcon
        // 
        picIcon.Image = Resources.DatabaseGroup;
        picIcon.Location = new Point(18, 14);
        picIcon.Name = "picIcon";
        picIcon.Size = new Size(36, 36);
        picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
        picIcon.TabIndex = 1;
        picIcon.TabStop = false;
        // 
        // ApplyDatabaseMigrationForm
        // 
        AcceptButton = btn_Apply;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btn_Abort;
        ClientSize = new Size(450, 308);
        Controls.Add(panelCard);
        FormBorderStyle = FormBorderStyle.None;
        Icon = Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ApplyDatabaseMigrationForm";
        ShowInTaskbar = false;
        SizeGripStyle = SizeGripStyle.Hide;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Datenbank-Aktualisierung";
        panelCard.ResumeLayout(false);
        panelCard.PerformLayout();
        gbMigrations.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)picIcon).EndInit();
        ResumeLayout(false);
    }
}
