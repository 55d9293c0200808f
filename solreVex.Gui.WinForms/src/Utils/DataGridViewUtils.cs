/*
 * Extension and helper methods that keep WinForms grids in step with the application's table
 * definitions. ApplyStyle gives a grid one shared flat look from three style objects built once.
 * UpdateDisplayIndex reorders grid columns from a DataSource's column definitions. UpdateSortOrder
 * changes a TableAccessDefinition's OrderConditions after a header click, and UpdateSortGlyphs
 * then shows those conditions as header arrows. BuildPrimaryKey turns selected rows into
 * PrimaryKey values through the data source's key column.
 */
using System.Windows.Forms;

using solreVex.Shared.Entities;
using solreVex.Shared.Models;


using SortOrder = solreVex.Shared.Entities.SortOrder;

namespace solreVex.Gui.WinForms.Utils;

public static class DataGridViewUtils
{
    // Cell / head styles — create ONCE and reuse, not in every method
    static readonly DataGridViewCellStyle DefaultCellStyle = new()
    {
        Alignment = DataGridViewContentAlignment.MiddleLeft,
        BackColor = Color.White,
        Font = new Font("Segoe UI", 9F),
        ForeColor = SystemColors.ControlText,
        SelectionBackColor = Color.FromArgb(220, 235, 252),
        SelectionForeColor = Color.FromArgb(20, 20, 20),
        WrapMode = DataGridViewTriState.False,
    };

    static readonly DataGridViewCellStyle DefaultHeadCellStyle = new()
    {
        Alignment = DataGridViewContentAlignment.MiddleLeft,
        BackColor = Color.FromArgb(242, 244, 247),
        Font = new Font("Segoe UI", 9F, FontStyle.Bold),
        ForeColor = Color.FromArgb(50, 50, 60),
        SelectionBackColor = Color.FromArgb(242, 244, 247),
        SelectionForeColor = Color.FromArgb(50, 50, 60),
        WrapMode = DataGridViewTriState.True,
    };

    static readonly DataGridViewCellStyle AlternateCellStyle = new()
    {
        BackColor = Color.FromArgb(250, 251, 253),
    };

    // Flat modern grid
    public static void ApplyStyle(this DataGridView grid)
    {
        // CellStyles
        grid.DefaultCellStyle = DefaultCellStyle;
        grid.RowTemplate.DefaultCellStyle = DefaultCellStyle;
        grid.ColumnHeadersDefaultCellStyle = DefaultHeadCellStyle;
        grid.RowHeadersDefaultCellStyle = DefaultHeadCellStyle;
        grid.AlternatingRowsDefaultCellStyle = AlternateCellStyle;

        // Row & header heights
        grid.RowTemplate.Height = 28;
        grid.ColumnHeadersHeight = 28;
        grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

        // Disable Windows visual styles so we fully control rendering
        grid.EnableHeadersVisualStyles = false;

        // Flat borders
        grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        grid.BackgroundColor = Color.White;
        grid.BorderStyle = BorderStyle.None;
        grid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
        grid.GridColor = Color.FromArgb(228, 232, 238);
    }

    /// <summary>
    /// Columns are visited by ascending ColIndex, ties broken by name, so each later assignment can
    /// push earlier columns along and the final order follows ColIndex. The index is clamped to the
    /// last position: a ColIndex of 10 on a four-column grid becomes 3.
    /// </summary>
    public static void UpdateDisplayIndex(DataGridView dgv, DataSource def)
    {
        foreach (ColumnDefinition? column in def.Columns.OrderBy(p => p.ColIndex).ThenBy(p => p.ColumnName))
        {
            if (column is { IsHidden: true, IsPrimaryKey: false })
            {
                continue; // skip hidden columns (except primary key we want to be able to scroll to it)
            }

            if (!column.Ignore && dgv.Columns.Contains(column.ColumnName))
            {
                // Contains has already confirmed the name, so First finds a match.
                dgv.Columns.Cast<DataGridViewColumn>()
                    .First(p => p.Name == column.ColumnName).DisplayIndex = Math.Min(column.ColIndex, dgv.Columns.Count - 1);
            }
        }
    }

    /// <summary>
    /// Only columns that can be sorted and are listed in OrderConditions get a glyph set. Other
    /// columns' glyphs are left untouched.
    /// </summary>
    public static void UpdateSortGlyphs(DataGridView dgv, TableAccessDefinition access)
    {
        foreach (DataGridViewColumn c in dgv.Columns)
        {
            if (c.SortMode != DataGridViewColumnSortMode.NotSortable && access.OrderConditions.TryGetValue(c.Name, out SortOrder sortOrder))
            {
                c.HeaderCell.SortGlyphDirection = sortOrder switch
                {
                    SortOrder.Ascending => System.Windows.Forms.SortOrder.Ascending,
                    SortOrder.Descending => System.Windows.Forms.SortOrder.Descending,
                    _ => System.Windows.Forms.SortOrder.None,
                };
            }
        }
    }

    /// <summary>
    /// Run this before UpdateSortGlyphs so the arrows match the new conditions.
    /// </summary>
    public static void UpdateSortOrder(TableAccessDefinition access, string colName, Keys modifierKeys)
    {
        bool ctrl = modifierKeys.HasFlag(Keys.Control);
        // The current order is read before any clearing, so clicking the column already sorted
        // still toggles its direction even without Ctrl.
        bool alreadyOrder = access.OrderConditions.TryGetValue(colName, out SortOrder currentOrder);

        // Without Ctrl the sort becomes single-column, and with Ctrl it is added to the existing
        // conditions. Example: sorted by A ascending, a plain click on A gives A descending only,
        // while a Ctrl click on B gives A ascending then B ascending.
        if (!ctrl) // clear previous order when ctrl not pressed
        {
            access.OrderConditions.Clear();
        }

        if (alreadyOrder)
        {
            // Anything other than Ascending flips back to Ascending.
            access.OrderConditions[colName] = currentOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
        }
        else
        {
            access.OrderConditions.Add(colName, SortOrder.Ascending);
        }
    }

    /// <summary>
    /// Rows whose key cell is null add no key, so the list can be shorter than the rows, and empty
    /// input gives an empty list.
    /// </summary>
    public static List<PrimaryKey> BuildPrimaryKey(IEnumerable<DataGridViewRow> rows, DataSource dataSource)
    {
        List<PrimaryKey> primaryKeys = [];
        foreach (DataGridViewRow row in rows)
        {
            DataGridViewCell cell = row.Cells[dataSource.PrimaryKeyColumnName];
            if (cell.Value != null)
            {
                primaryKeys.Add(new PrimaryKey(dataSource.PrimaryKeyColumnName, cell.Value));
            }
        }

        return primaryKeys;
    }
}
