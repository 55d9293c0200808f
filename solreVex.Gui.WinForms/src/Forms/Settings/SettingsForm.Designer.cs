using solreVex.Gui.WinForms.Controls;

namespace solreVex.Gui.WinForms.Forms.Settings;

partial class SettingsForm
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
        tabControl = new TabControl();
        tabDevices = new TabPage();
        hardwareDefinitionList = new HardwareDefinitionListControl();
        tabDataSources = new TabPage();
        dataSourceTreeView = new DataSourceTreeView();
        tabLayouts = new TabPage();
        layoutTreeView = new LayoutTreeView();
        tabTriggers = new TabPage();
        printTriggerTreeView = new PrintTriggerTreeView();
        tabFunctions = new TabPage();
        extFunctionTreeView = new ExtFunctionTreeView();
        btClose = new Button();
        tabControl.SuspendLayout();
        tabDevices.SuspendLayout();
        tabDataSources.SuspendLayout();
        tabLayouts.SuspendLayout();
        tabTriggers.SuspendLayout();
        tabFunctions.SuspendLayout();
        SuspendLayout();
        // 
        // tabControl
        // 
        tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tabControl.Controls.Add(tabDevices);
        tabControl.Controls.Add(tabDataSources);
        tabControl.Controls.Add(tabLayouts);
        tabControl.Controls.Add(tabTriggers);
        tabControl.Controls.Add(tabFunctions);
        tabControl.Location = new Point(12, 12);
        tabControl.Name = "tabControl";
        tabControl.SelectedIndex = 0;
        tabControl.Size = new Size(660, 500);
        tabControl.TabIndex = 0;
        // 
        // tabDevices
        // 
        tabDevices.Controls.Add(hardwareDefinitionList);
        tabDevices.Name = "tabDevices";
        tabDevices.Padding = new Padding(3);
        tabDevices.Text = "Geräte";
        tabDevices.UseVisualStyleBackColor = true;
        // 
        // hardwareDefinitionList
        // 
        hardwareDefinitionList.Dock = DockStyle.Fill;
        hardwareDefinitionList.Name = "hardwareDefinitionList";
        // 
        // tabDataSources
        // 
        tabDataSources.Controls.Add(dataSourceTreeView);
        tabDataSources.Name = "tabDataSources";
        tabDataSources.Padding = new Padding(3);
        tabDataSources.Text = "Datenanbindungen";
        tabDataSources.UseVisualStyleBackColor = true;
        // 
        // dataSourceTreeView
        // 
        dataSourceTreeView.Dock = DockStyle.Fill;
        dataSourceTreeView.Name = "dataSourceTreeView";
        // 
        // tabLayouts
        // 
        tabLayouts.Controls.Add(layoutTreeView);
        tabLayouts.Name = "tabLayouts";
        tabLayouts.Padding = new Padding(3);
        tabLayouts.Text = "Layouts";
        tabLayouts.UseVisualStyleBackColor = true;
        // 
        // layoutTreeView
        // 
        layoutTreeView.Dock = DockStyle.Fill;
        layoutTreeView.Name = "layoutTreeView";
        // 
        // tabTriggers
        // 
        tabTriggers.Controls.Add(printTriggerTreeView);
        tabTriggers.Name = "tabTriggers";
        tabTriggers.Padding = new Padding(3);
        tabTriggers.Text = "Trigger";
        tabTriggers.UseVisualStyleBackColor = true;
        // 
        // printTriggerTreeView
        // 
        printTriggerTreeView.Dock = DockStyle.Fill;
        printTriggerTreeView.Name = "printTriggerTreeView";
        // 
        // tabFunctions
        // 
        tabFunctions.Controls.Add(extFunctionTreeView);
        tabFunctions.Name = "tabFunctions";
        tabFunctions.Padding = new Padding(3);
        tabFunctions.Text = "ext. Funktionen";
        tabFunctions.UseVisualStyleBackColor = true;
        // 
        // extFunctionTreeView
        // 
        extFunctionTreeView.Dock = DockStyle.Fill;
        extFunctionTreeView.Name = "extFunctionTreeView";
        // 
        // btClose
        // 
        btClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btClose.DialogResult = DialogResult.OK;
        btClose.Location = new Point(572, 520);
        btClose.Name = "btClose";
        btClose.Size = new Size(100, 28);
        btClose.TabIndex = 1;
        btClose.Text = "Schließen";
        btClose.UseVisualStyleBackColor = true;
        // 
        // SettingsForm
        // 
        AcceptButton = btClose;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btClose;
        ClientSize = new Size(684, 560);
        Controls.Add(tabControl);
        Controls.Add(btClose);
        Icon = Properties.Resources.Icon;
        MinimizeBox = false;
        MinimumSize = new Size(500, 400);
        Name = "SettingsForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Einstellungen";
        tabControl.ResumeLayout(false);
        tabDevices.ResumeLayout(false);
        tabDataSources.ResumeLayout(false);
        tabLayouts.ResumeLayout(false);
        tabTriggers.ResumeLayout(false);
        tabFunctions.ResumeLayout(false);
        ResumeLayout(false);
    }

    private TabControl tabControl;
    private TabPage tabDevices;
    private HardwareDefinitionListControl hardwareDefinitionList;
    private TabPage tabDataSources;
    private DataSourceTreeView dataSourceTreeView;
    private TabPage tabLayouts;
    private LayoutTreeView layoutTreeView;
    private TabPage tabTriggers;
    private PrintTriggerTreeView printTriggerTreeView;
    private TabPage tabFunctions;
    private ExtFunctionTreeView extFunctionTreeView;
    private Button btClose;
}
