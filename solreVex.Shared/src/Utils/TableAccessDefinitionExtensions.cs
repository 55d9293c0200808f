/*
 * Adds text search over a TableAccessDefinition's columns, plus checks for whether a column is
 * visible or used in the current filter.
 */
using solreVex.Shared.Conditions;
using solreVex.Shared.Models;

namespace solreVex.Shared.Utils;

public static class TableAccessDefinitionExtensions
{
    public static void FilterByText(this TableAccessDefinition def, string filterText)
    {
        // Because the filter is reset first, an empty filterText clears any earlier filter and
        // sets none.
        def.ResetFilterCondition();

        var fc = CompositeCondition.Or();

        if (string.IsNullOrEmpty(filterText))
        {
            return;
        }

        // Wrapping the text in % gives a contains match, so "  abc " becomes "%abc%".
        filterText = $"%{filterText.Trim()}%";

        foreach (var col in def.DataSource.Columns)
        {
            if (col.IsHidden || col.Ignore || col.ColumnType == typeof(byte[]))
            {
                continue;
            }

            // Each visible, non-binary column gets one Like condition, joined by Or, so a row
            // matches when any of those columns contains the text.
            fc.AddCondition(SimpleCondition.Like(col.ColumnName, filterText));
        }

        def.AddFilterCondition(fc);
    }

    public static bool IsColumnVisible(this TableAccessDefinition def, string columnName)
    {
        // Existence is checked first because GetColumn throws on an unknown name.
        if (def.DataSource.Columns.All(col => col.ColumnName != columnName))
            return false;

        var col = def.DataSource.GetColumn(columnName);
        if (col.Ignore || (!def.IncludeHiddenColumns && col.IsHidden))
            return false;

        return true;
    }

    public static bool IsColumnInFilter(this TableAccessDefinition def, string columnName)
    {
        if (def.FilterCondition is null)
            return false;

        return def.FilterCondition.HasConditionForField(columnName);
    }
}
