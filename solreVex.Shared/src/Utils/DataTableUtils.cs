/*
 * Turns a sequence of column-name-to-value dictionaries into a DataTable. Its columns follow the
 * access definition's column order and take their types from the data source's column metadata.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using solreVex.Shared.Models;

namespace solreVex.Shared.Utils;

public static class DataTableUtils
{
    public static DataTable BuildDataTable(TableAccessDefinition access, IEnumerable<Dictionary<string, object?>> data)
    {
        var table = new DataTable();

        foreach (var columnName in access.ColumnNames)
        {
            // First throws if a listed column name has no match in the data source's columns.
            var column = access.DataSource.Columns.First(p => p.ColumnName == columnName);
            // DataTable columns cannot be typed as Nullable<T>, so for example int? becomes int.
            var type = Nullable.GetUnderlyingType(column.ColumnType) ?? column.ColumnType;
            table.Columns.Add(columnName, type);
        }

        foreach (var dict in data)
        {
            var row = table.NewRow();
            foreach (var columnName in access.ColumnNames)
            {
                // A key missing from the dictionary leaves that cell at DBNull, and extra keys are
                // ignored.
                if (dict.TryGetValue(columnName, out var value)) row[columnName] = value;
            }

            table.Rows.Add(row);
        }

        // Moves every row from the Added state to Unchanged.
        table.AcceptChanges(); //for mssql
        return table;
    }
}
