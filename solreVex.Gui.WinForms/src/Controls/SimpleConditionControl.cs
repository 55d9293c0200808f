using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;

namespace solreVex.Gui.WinForms.Controls;

internal partial class SimpleConditionControl : UserControl
{
    /// <summary>
    /// Stays null when the parameterless constructor is used, so no column names are offered.
    /// </summary>
    public DataSource DataSource { get; }
    public SimpleCondition Condition { get; }

    /// <summary>
    /// Gets called when the user wants to delete this condition
    /// </summary>
    public event EventHandler DeleteCondition = null!;

    public SimpleConditionControl()
    {
        // Win Forms Designer
        InitializeComponent();

        // Used by the designer; the condition starts with a "<None>" field, Equal and no value.
        Condition = new SimpleCondition("<None>", SimpleConditionOperator.Equals, null);
        UpdateBindings();
    }

    public SimpleConditionControl(
        DataSource dataSource,
        SimpleCondition? condition = null)
    {
        // Win Forms Designer
        InitializeComponent();

        DataSource = dataSource;
        Condition = condition ?? new SimpleCondition("<None>", SimpleConditionOperator.Equals, null);
        UpdateBindings();
    }

    /// <summary>
    /// Syncs the UI with the Condition, if the user changes
    /// something the Condiiton object will be updated  
    /// </summary>
    private void UpdateBindings()
    {
        // Items and handlers are added on every call, so this must run only once per instance or
        // lists and handlers duplicate.
        foreach (var val in Enum.GetValues<SimpleConditionOperator>())
        {
            var dis = val.GetDisplayName();
            comboBoxOperator.Items.Add(dis);
        }

        if (DataSource is not null)
        {
            foreach (var prop in DataSource.Columns
                .Where(p => p.Ignore == false)
                .OrderBy(p => p.ColumnName))
            {
                comboBoxColumn.Items.Add(prop.ColumnName);
            }
        }

        // current value
        comboBoxColumn.Text = Condition.Field;
        comboBoxOperator.SelectedItem = Condition.Operator.GetDisplayName();
        // A null value is shown as the "<null>" placeholder text.
        textBoxValue.Text = Condition.Value?.ToString() ?? "<null>";

        // update on change
        comboBoxOperator.SelectedValueChanged += OnOperatorChanged;
        // Handlers are attached only after the initial values are set, so filling the controls
        // does not write back into Condition.
        comboBoxColumn.SelectedValueChanged += OnColumnChanged;
        textBoxValue.TextChanged += OnValueChanged!;
    }

    private void OnValueChanged(object sender, EventArgs e)
    {
        // Every typed value is stored as a string, including text typed over the placeholder.
        Condition.Value = textBoxValue.Text;
    }

    private void OnColumnChanged(object sender, EventArgs e)
    {
        Condition.Field = comboBoxColumn.Text;
    }

    private void OnOperatorChanged(object sender, EventArgs e)
    {
        // The combo box holds display names, so the text is parsed back into the enum.
        Condition.Operator = SimpleConditionOperatorUtils.Parse(comboBoxOperator.Text);
    }

    private void btnDelete_Click(object sender, EventArgs e)
    {
        DeleteCondition?.Invoke(this, EventArgs.Empty);
    }

    private void btnNullValue_Click(object sender, EventArgs e)
    {
        // disable updates during this process otherwise the condition value would be set to the "<null>" placeholder text.
        textBoxValue.TextChanged -= OnValueChanged!;
        Condition.Value = null;
        textBoxValue.Text = "<null>";
        textBoxValue.TextChanged += OnValueChanged!;
    }
}
