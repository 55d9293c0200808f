/*
 * Edits a CompositeCondition tree by showing each child in the flow panel as its own control:
 * simple children as SimpleConditionControl, composite children as another
 * CompositeConditionControl, so groups nest recursively. The add buttons first add a new condition
 * to Condition and then append a control for it. A child's delete request travels up through
 * DeleteCondition, and its parent removes it from both the model and the panel. Without a
 * DataSource the add buttons are disabled and no children are shown.
 */
using System;
using System.Windows.Forms;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;

namespace solreVex.Gui.WinForms.Controls;

internal partial class CompositeConditionControl : UserControl
{
    public event EventHandler? DeleteCondition;

    public DataSource? DataSource { get; }

    public CompositeCondition Condition { get; }

    public CompositeConditionControl(bool enableDelete = false)
    {
        InitializeComponent();

        // This constructor leaves DataSource null, so UpdateBindings disables adding, keeps the
        // designer caption and lists nothing.
        Condition = CompositeCondition.And();
        UpdateBindings();

        btn_Delete.Enabled = enableDelete;
    }

    public CompositeConditionControl(DataSource dataSource, CompositeCondition condition, bool enableDelete = false)
    {
        InitializeComponent();

        DataSource = dataSource;
        Condition = condition;
        UpdateBindings();

        btn_Delete.Enabled = enableDelete;
    }

    private void UpdateBindings()
    {
        // The panel is emptied first so it holds exactly one control per child of Condition.
        flowLayoutPanel1.Controls.Clear();

        bt_AddCondition.Enabled = DataSource != null;
        bt_AddAndGroup.Enabled = DataSource != null;
        bt_AddOrGroup.Enabled = DataSource != null;

        if (DataSource == null)
        {
            return;
        }

        // primary Binding
        groupBoxConditions.Text = Condition.Combinator switch
        {
            CombinatorOperator.And => "UND Bedingungen",
            CombinatorOperator.Or => "ODER Bedingungen",
            _ => throw new ArgumentOutOfRangeException()
        };

        // A child that is neither a SimpleCondition nor a CompositeCondition gets no control.
        foreach (var condition in Condition.Conditions)
        {
            if (condition is SimpleCondition simpleCondition)
            {
                AddSimpleCondition(simpleCondition);
            }

            if (condition is CompositeCondition compositeCondition)
            {
                AddCompositeCondition(compositeCondition);
            }
        }
    }

    private void AddCompositeCondition(CompositeCondition compositeCondition)
    {
        if (DataSource == null)
        {
            return;
        }

        SuspendLayout();

        // Nested groups always get an enabled delete button; the root group gets one only when
        // enableDelete is passed.
        var subCondition = new CompositeConditionControl(DataSource, compositeCondition, true);
        // The parent handles the delete, because a child control never removes itself.
        subCondition.DeleteCondition += OnDeleteCondition;

        flowLayoutPanel1.Controls.Add(subCondition);

        ResumeLayout();
    }

    private void AddSimpleCondition(SimpleCondition simpleCondition)
    {
        if (DataSource == null)
        {
            return;
        }

        SuspendLayout();

        var subCondition = new SimpleConditionControl(DataSource, simpleCondition);
        subCondition.DeleteCondition += OnDeleteCondition;

        flowLayoutPanel1.Controls.Add(subCondition);

        ResumeLayout();
    }

    private void OnDeleteCondition(object? sender, EventArgs e)
    {
        // The child's condition is removed from the model before its control leaves the panel;
        // senders of any other type are ignored.
        if (sender is SimpleConditionControl simpleConditionControl)
        {
            Condition.RemoveCondition(simpleConditionControl.Condition);
            flowLayoutPanel1.Controls.Remove(simpleConditionControl);
        }
        else if (sender is CompositeConditionControl compositeConditionControl)
        {
            Condition.RemoveCondition(compositeConditionControl.Condition);
            flowLayoutPanel1.Controls.Remove(compositeConditionControl);
        }
    }

    private void bt_AddCondition_Click(object sender, EventArgs e)
    {
        // The new condition starts with an empty name, Equals and a null value.
        var simpleCondition = new SimpleCondition("", SimpleConditionOperator.Equals, null);
        Condition.AddCondition(simpleCondition);

        AddSimpleCondition(simpleCondition);
    }

    private void bt_AddAndGroup_Click(object sender, EventArgs e)
    {
        var compositeCondition = CompositeCondition.And();
        Condition.AddCondition(compositeCondition);

        AddCompositeCondition(compositeCondition);
    }

    private void bt_AddOrGroup_Click(object sender, EventArgs e)
    {
        var compositeCondition = CompositeCondition.Or();
        Condition.AddCondition(compositeCondition);

        AddCompositeCondition(compositeCondition);
    }

    private void btn_Delete_Click(object sender, EventArgs e)
    {
        // The handler is OnDeleteCondition in the owning group; a root control with no subscriber
        // does nothing here.
        DeleteCondition?.Invoke(this, e);
    }
}
