/*
 * Provides helpers on DataSource: finding a column definition, building an empty DataTable from
 * the kept columns, filling that table with sample rows, and reporting primary-key details.
 * CreateEmptyDataTable is called only from GetDataTableWithDummyData here.
 */
using solreVex.Shared.Entities;
using System.Data;

namespace solreVex.Shared.Utils;

public static class DataSourceExtensions
{
    public static ColumnDefinition GetColumn(this DataSource dataSource, string colName, string entity = "")
    {
        // Names match exactly and case-sensitively. With duplicates, the first definition in
        // Columns order wins, and no match throws instead of returning null.
        var columns = dataSource.Columns.Where(p => p.ColumnName == colName);

        if (!string.IsNullOrEmpty(entity))
        {
            columns = columns.Where(p => p.EntityName == entity);
        }

        ColumnDefinition? col = columns.FirstOrDefault();

        return col ?? throw new InvalidOperationException($"No column with name '{colName}' found in data source.");
    }

    private static DataTable CreateEmptyDataTable(this DataSource dataSource, bool includeHiddenColumns = false)
    {
        DataTable dt = new()
        {
            TableName = dataSource.TableName
        };

        // Ignored columns are always skipped, and hidden ones are skipped unless
        // includeHiddenColumns is set. The second loop must use the same filters, or it would look
        // up a column that was never added.
        foreach (ColumnDefinition cd in dataSource.Columns)
        {
            if (cd.Ignore)
            {
                continue;
            }

            if (!includeHiddenColumns && cd.IsHidden)
            {
                continue;
            }

            // DataColumn does not accept Nullable<T> as DataType, so int? becomes int.
            Type baseType = Nullable.GetUnderlyingType(cd.ColumnType) ?? cd.ColumnType;
            DataColumn dc = new()
            {
                ColumnName = cd.ColumnName,
                Caption = string.IsNullOrEmpty(cd.AliasName) ? cd.ColumnName : cd.AliasName,
                DataType = baseType,
                MaxLength = cd.MaxLength.GetValueOrDefault(-1),
                Unique = false,
                ReadOnly = cd.IsReadOnly,
            };
            dt.Columns.Add(dc);
        }

        int i = 0;
        // Kept columns are moved by ColIndex, with i counting only kept columns. So ColIndex
        // values 7, 2 and 5 end as ordinals 2, 0 and 1, and gaps in ColIndex leave no gaps.
        foreach (ColumnDefinition cd in dataSource.Columns.OrderBy(p => p.ColIndex))
        {
            if (cd.Ignore)
            {
                continue;
            }

            if (!includeHiddenColumns && cd.IsHidden)
            {
                continue;
            }

            dt.Columns[cd.ColumnName].SetOrdinal(i++);
        }

        return dt;
    }

    /// <summary>
    /// Makes rowCount placeholder rows; numbers count up from 42 (bytes wrap at 256) and dates from
    /// 2000-01-01 by one per row. Types not handled stay DBNull.
    /// </summary>
    public static DataTable GetDataTableWithDummyData(this DataSource dataSource, int rowCount = 1, bool includeHiddenColumns = false)
    {
        DataTable dt = CreateEmptyDataTable(dataSource, includeHiddenColumns);

        DateTime baseDate = new(2000, 1, 1);

        // BeginLoadData suspends notifications, index upkeep and constraints until EndLoadData.
        dt.BeginLoadData();
        for (int r = 0; r < rowCount; r++)
        {
            DataRow dr = dt.NewRow();

            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.DataType == typeof(int) || dc.DataType == typeof(long) || dc.DataType == typeof(byte))
                {
                    // Byte columns wrap, so row 214 stores (42 + 214) % 256 = 0.
                    dr[dc] = dc.DataType == typeof(byte) ? (42 + r) % 256 : 42 + r;
                }
                else if (dc.DataType == typeof(string))
                {
                    // A column "Name" with MaxLength 10 gets "<Name>" (6 chars), while a column
                    // without a limit has MaxLength -1, fails this test and gets "S".
                    if (dc.MaxLength >= 2 + dc.ColumnName.Length)
                    {
                        dr[dc] = $"<{dc.ColumnName}>";
                    }
                    else
                    {
                        dr[dc] = "S";
                    }
                }
                else if (dc.DataType == typeof(DateTime))
                {
                    dr[dc] = baseDate.AddDays(r);
                }
                else if (dc.DataType == typeof(bool))
                {
                    dr[dc] = false;
                }
                else if (dc.DataType == typeof(byte[]))
                {
                    dr[dc] = null!;
                }
                else if (dc.DataType == typeof(Guid))
                {
                    dr[dc] = Guid.NewGuid();
                }
            }

            dt.Rows.Add(dr);
        }

        dt.EndLoadData();

        return dt;
    }

    public static List<string>? GetPrimaryKeyColumnNames(this DataSource dataSource)
    {
        // A non-blank name yields a one-element list; a blank or null name yields null rather than
        // an empty list.
        if (!string.IsNullOrWhiteSpace(dataSource.PrimaryKeyColumnName))
        {
            return [dataSource.PrimaryKeyColumnName];
        }

        return null;
    }

    public static bool IgnorePrimaryKeyConstraint(this DataSource dataSource)
    {
        return dataSource.IsReadOnly || dataSource.IsQueryBased;
    }
}
