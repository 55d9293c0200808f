/*
 * Reads every remaining row of a reader into a list of dictionaries keyed by column name, storing
 * database NULL as null. The async variant awaits ReadAsync but builds each row the same way.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace solreVex.Data.Extern.Utils;

internal static class DbDataReaderUtils
{
    public static List<Dictionary<string, object?>> ReadAllRows(this DbDataReader reader)
    {
        var rows = new List<Dictionary<string, object?>>();
        while (reader.Read())
        {
            AddRow(reader, rows);
        }
        return rows;
    }

    public static async Task<List<Dictionary<string, object?>>> ReadAllRowsAsync(this DbDataReader reader, CancellationToken ct)
    {
        var rows = new List<Dictionary<string, object?>>();
        while (await reader.ReadAsync(ct))
        {
            AddRow(reader, rows);
        }
        return rows;
    }

    private static void AddRow(DbDataReader reader, List<Dictionary<string, object?>> rows)
    {
        var row = new Dictionary<string, object?>();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            var name = reader.GetName(i);
            // Keys use the default case-sensitive comparer, and a repeated column name overwrites
            // the earlier value in the same row.
            row[name] = reader.IsDBNull(i) ? null : reader.GetValue(i);
        }
        rows.Add(row);
    }
}
