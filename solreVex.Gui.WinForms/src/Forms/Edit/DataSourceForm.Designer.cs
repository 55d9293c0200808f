using solreVex.Gui.WinForms.Controls;

namespace solreVex.Gui.WinForms.Forms.Edit;

partial class DataSourceForm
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
        panelHeader = new System.Windows.Forms.Panel();
        headerDivider = new System.Windows.Forms.Panel();
        lbHeaderSubtitle = new System.Windows.Forms.Label();
        lbHeaderTitle = new System.Windows.Forms.Label();
        picHeader = new System.Windows.Forms.PictureBox();
        dataSourceEdit1 = new DataSourceEdit();
        panelHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picHeader).BeginInit();
        SuspendLayout();
        // 
        // panelHeader
        // 
        panelHeader.BackColor = System.Drawing.Color.White;
        panelHeader.Controls.Add(headerDivider);
        panelHeader.Controls.Add(lbHeaderSubtitle);
        panelHeader.Controls.Add(lbHeaderTitle);
        panelHeader.Controls.Add(picHeader);
        panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
        panelHeader.Location = new System.Drawing.Point(0, 0);
        panelHeader.Name = "panelHeader";
        panelHeader.Size = new System.Drawing.Size(850, 68);
        panelHeader.TabIndex = 1;
        // 
        // headerDivider
        // 
        headerDivider.BackColor = System.Drawing.Color.FromArgb(220, 224, 230);
        headerDivider.Dock = System.Windows.Forms.DockStyle.Bottom;
        headerDivider.Location = new System.Drawing.Point(0, 67);
        headerDivider.Name = "headerDivider";
        headerDivider.Size = new System.Drawing.Size(850, 1);
        headerDivider.TabIndex = 3;
        // 
        // lbHeaderSubtitle
        // 
        lbHeaderSubtitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lbHeaderSubtitle.Font = new System.Drawing.Font("Segoe UI", 9F);
        lbHeaderSubtitle.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
        lbHeaderSubtitle.Location = new System.Drawing.Point(68, 36);
        lbHeaderSubtitle.Name = "lbHeaderSubtitle";
        lbHeaderSubtitle.Size = new System.Drawing.Size(770, 20);
        lbHeaderSubtitle.TabIndex = 2;
        lbHeaderSubtitle.Text = "Konfiguration der Datenquelle, Tabellenschema, Primärschlüssel und Spalten";
        // 
        // lbHeaderTitle
        // 
        lbHeaderTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lbHeaderTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
        lbHeaderTitle.ForeColor = System.Drawing.Color.FromArgb(0, 102, 204);
        lbHeaderTitle.Location = new System.Drawing.Point(68, 14);
        lbHeaderTitle.Name = "lbHeaderTitle";
        lbHeaderTitle.Size = new System.Drawing.Size(770, 22);
        lbHeaderTitle.TabIndex = 1;
        lbHeaderTitle.Text = "Datenquelle bearbeiten";
        // 
        // picHeader
        // 
        picHeader.Image = Properties.Resources.DataSource;
        picHeader.Location = new System.Drawing.Point(14, 12);
        picHeader.Name = "picHeader";
        picHeader.Size = new System.Drawing.Size(44, 44);
        picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        picHeader.TabIndex = 0;
        picHeader.TabStop = false;
        // 
        // dataSourceEdit1
        // 
        dataSourceEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
        dataSourceEdit1.Location = new System.Drawing.Point(0, 68);
        dataSourceEdit1.MinimumSize = new System.Drawing.Size(790, 540);
        dataSourceEdit1.Name = "dataSourceEdit1";
        dataSourceEdit1.Size = new System.Drawing.Size(850, 641);
        dataSourceEdit1.TabIndex = 0;
        // 
        // DataSourceForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(850, 709);
        Controls.Add(dataSourceEdit1);
        Controls.Add(panelHeader);
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new System.Drawing.Size(806, 680);
        Name = "DataSourceForm";
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "favor.ID - Datenquelle bearbeiten";
        panelHeader.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)picHeader).EndInit();
        ResumeLayout(false);
    }

    private System.Windows.Forms.Panel panelHeader;
    private System.Windows.Forms.Panel headerDivider;
    private System.Windows.Forms.PictureBox picHeader;
    private System.Windows.Forms.Label lbHeaderTitle;
    private System.Windows.Forms.Label lbHeaderSubtitle;
    private DataSourceEdit dataSourceEdit1;
}
