#nullable disable

using System.ComponentModel;
using System.Windows.Forms;

namespace solreVex.Gui.WinForms.Controls;

internal partial class CompositeConditionControl
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) {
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
        components = new Container();
        groupBoxConditions = new System.Windows.Forms.GroupBox();
        bt_AddOrGroup = new System.Windows.Forms.Button();
        btn_Delete = new System.Windows.Forms.Button();
        bt_AddAndGroup = new System.Windows.Forms.Button();
        bt_AddCondition = new System.Windows.Forms.Button();
        flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
        toolTip1 = new System.Windows.Forms.ToolTip(components);
        groupBoxConditions.SuspendLayout();
        SuspendLayout();
        // 
        // groupBoxConditions
        // 
        groupBoxConditions.Controls.Add(bt_AddOrGroup);
        groupBoxConditions.Controls.Add(btn_Delete);
        groupBoxConditions.Controls.Add(bt_AddAndGroup);
        groupBoxConditions.Controls.Add(bt_AddCondition);
        groupBoxConditions.Controls.Add(flowLayoutPanel1);
        groupBoxConditions.Dock = System.Windows.Forms.DockStyle.Fill;
        groupBoxConditions.Location = new System.Drawing.Point(0, 0);
        groupBoxConditions.Name = "groupBoxConditions";
        groupBoxConditions.Size = new System.Drawing.Size(466, 142);
        groupBoxConditions.TabIndex = 0;
        groupBoxConditions.TabStop = false;
        groupBoxConditions.Text = "ConditionOperator";
        // 
        // bt_AddOrGroup
        // 
        bt_AddOrGroup.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        bt_AddOrGroup.Enabled = false;
        bt_AddOrGroup.Location = new System.Drawing.Point(331, 10);
        bt_AddOrGroup.Name = "bt_AddOrGroup";
        bt_AddOrGroup.Size = new System.Drawing.Size(90, 23);
        bt_AddOrGroup.TabIndex = 4;
        bt_AddOrGroup.Text = "Oder-Gruppe";
        bt_AddOrGroup.UseVisualStyleBackColor = true;
        bt_AddOrGroup.Click += bt_AddOrGroup_Click;
        // 
        // btn_Delete
        // 
        btn_Delete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btn_Delete.Enabled = false;
        btn_Delete.Image = Properties.Resources.StatusOffline;
        btn_Delete.Location = new System.Drawing.Point(427, 10);
        btn_Delete.Name = "btn_Delete";
        btn_Delete.Size = new System.Drawing.Size(36, 23);
        btn_Delete.TabIndex = 3;
        btn_Delete.UseVisualStyleBackColor = true;
        btn_Delete.Click += btn_Delete_Click;
        // 
        // bt_AddAndGroup
        // 
        bt_AddAndGroup.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        bt_AddAndGroup.Enabled = false;
        bt_AddAndGroup.Location = new System.Drawing.Point(235, 10);
        bt_AddAndGroup.Name = "bt_AddAndGroup";
        bt_AddAndGroup.Size = new System.Drawing.Size(90, 23);
        bt_AddAndGroup.TabIndex = 2;
        bt_AddAndGroup.Text = "Und-Gruppe";
        bt_AddAndGroup.UseVisualStyleBackColor = true;
        bt_AddAndGroup.Click += bt_AddAndGroup_Click;
        // 
        // bt_AddCondition
        // 
        bt_AddCondition.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        bt_AddCondition.Enabled = false;
        bt_AddCondition.Image = Properties.Resources.Filter;
        bt_AddCondition.Location = new System.Drawing.Point(193, 10);
        bt_AddCondition.Name = "bt_AddCondition";
        bt_AddCondition.Size = new System.Drawing.Size(36, 23);
        bt_AddCondition.TabIndex = 1;
        bt_AddCondition.UseVisualStyleBackColor = true;
        bt_AddCondition.Click += bt_AddCondition_Click;
        // 
        // flowLayoutPanel1
        // 
        flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        flowLayoutPanel1.AutoScroll = true;
        flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
        flowLayoutPanel1.Location = new System.Drawing.Point(3, 39);
        flowLayoutPanel1.Name = "flowLayoutPanel1";
        flowLayoutPanel1.Size = new System.Drawing.Size(460, 100);
        flowLayoutPanel1.TabIndex = 0;
        // 
        // CompositeConditionControl
        // 
        AutoScaleMode = AutoScaleMode.Inherit;
        AutoScroll = true;
        Controls.Add(groupBoxConditions);
        Name = "CompositeConditionControl";
        Size = new System.Drawing.Size(466, 142);
        groupBoxConditions.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private GroupBox groupBoxConditions;
    private FlowLayoutPanel flowLayoutPanel1;
    private Button bt_AddCondition;
    private Button bt_AddAndGroup;
    private ToolTip toolTip1;
    private Button btn_Delete;
    private Button bt_AddOrGroup;
}
