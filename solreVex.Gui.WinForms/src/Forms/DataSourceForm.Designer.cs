namespace solreVex.Gui.WinForms.Forms;

partial class DataSourceForm
{
    private System.ComponentModel.IContainer? components = null;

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
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(DataSourceForm));
        columnDefinitionBindingSource = new BindingSource(components);
        toolTip1 = new ToolTip(components);
        imageList1 = new ImageList(components);
        dataSourceEdit1 = new DataSourceEdit();
        ((System.ComponentModel.ISupportInitialize) columnDefinitionBindingSource).BeginInit();
        SuspendLayout();
        // 
        // columnDefinitionBindingSource
        // 
        columnDefinitionBindingSource.DataSource = typeof(solreVex.Shared.Models.ColumnDefinition);
        // 
        // imageList1
        // 
        imageList1.ColorDepth = ColorDepth.Depth32Bit;
        imageList1.ImageStream = (ImageListStreamer) resources.GetObject("imageList1.ImageStream")!;
        imageList1.TransparentColor = Color.Transparent;
        imageList1.Images.SetKeyName(0, "Table.png");
        imageList1.Images.SetKeyName(1, "Filter.png");
        imageList1.Images.SetKeyName(2, "SQLDatabase.png");
        // 
        // dataSourceEdit1
        // 
        dataSourceEdit1.Dock = DockStyle.Fill;
        dataSourceEdit1.Location = new Point(0, 0);
        dataSourceEdit1.MinimumSize = new Size(790, 540);
        dataSourceEdit1.Name = "dataSourceEdit1";
        dataSourceEdit1.Size = new Size(850, 641);
        dataSourceEdit1.TabIndex = 0;
        // 
        // DataSourceForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(850, 641);
        Controls.Add(dataSourceEdit1);
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(790, 540);
        Name = "DataSourceForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Tabellen Definition";
        ((System.ComponentModel.ISupportInitialize) columnDefinitionBindingSource).EndInit();
        ResumeLayout(false);
    }

    private BindingSource columnDefinitionBindingSource;
    private ToolTip toolTip1;
    private ImageList imageList1;
    private solreVex.Gui.WinForms.Controls.DataSourceGrid dataSourceGrid1;
    private DataSourceEdit dataSourceEdit1;
}
