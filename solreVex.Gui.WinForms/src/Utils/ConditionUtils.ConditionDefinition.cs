using solreVex.Gui.WinForms.Controls;
using solreVex.Shared.Conditions;

namespace solreVex.Gui.WinForms.Utils;

/// <summary>
/// Utility class for creating and building a CompositeConditionControl instance.
/// </summary>
internal static class ConditionUtils
{
    /// <summary>
    /// Creates a CompositeConditionControl instance based on the given condition and data source.
    /// </summary>
    public static CompositeConditionControl BuildControl(Condition condition, Shared.Entities.DataSource dataSource)
    {
        // A lone simple condition is wrapped in an And group and anything else becomes an empty
        // And group, because the editor only takes a composite.
        var composite = condition as CompositeCondition
            ?? (condition is SimpleCondition simpleCondition 
                ? CompositeCondition.And(simpleCondition) 
                : CompositeCondition.And());
        // The control fills its parent, so the 600x400 size only matters until it is docked.
        var conditionControl = new CompositeConditionControl(dataSource, composite, false);
        conditionControl.AutoScroll = true;
        conditionControl.Dock = System.Windows.Forms.DockStyle.Fill;
        conditionControl.Location = new System.Drawing.Point(0, 0);
        conditionControl.Name = "compositeConditionControl1";
        conditionControl.Size = new System.Drawing.Size(600, 400);
        conditionControl.TabIndex = 0;
        return conditionControl;
    }
}
