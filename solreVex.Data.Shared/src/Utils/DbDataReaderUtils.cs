/*
 * Turns reader rows into dictionaries keyed by column name, one per row in reader order, with a
 * synchronous and an asynchronous loop sharing one row-copying helper.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace solreVex.Data.Shared.Utils
{
    internal static class DbDataReaderUtils
    {
        public static List<Dictionary<string, object?>> ReadAllRows(this DbDataReader reader)
        {
            List<Dictionary<string, object?>> entries = [];
            
            while (reader.Read())
                AddRow(reader, entries);

            return entries;
        }

        public static async Task<List<Dictionary<string, object?>>> ReadAllRowsAsync(this DbDataReader reader, CancellationToken ct)
        {
            List<Dictionary<string, object?>> rows = [];
            
            // Only moving to the next row is awaited; the fields of that row are then read
            // synchronously by AddRow.
            while (await reader.ReadAsync(ct))
                AddRow(reader, rows);

            return rows;
        }

        /// <summary>
        /// Copies every field of the current row, and DBNull becomes null. If two columns share a
        /// name, the later one overwrites the earlier, so a dictionary can hold fewer entries than
        /// FieldCount.
        /// </summary>
        private static void AddRow(DbDataReader reader, List<Dictionary<string, object?>> rows)
        {
            Dictionary<string, object?> row = [];
            
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string columnName = reader.GetName(i);
                object? value = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            
                row[columnName] = value;
            }
            
            rows.Add(row);
        }
    }
}
