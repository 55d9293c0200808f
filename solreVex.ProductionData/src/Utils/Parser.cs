/*
 * Builds a new T from the reader's current row by matching each public instance property to the
 * column with the same name. Column schema and properties are fetched on the first Parse call and
 * reused for later rows.
 */
using Microsoft.Data.SqlClient;

using System;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Reflection;

namespace solreVex.ProductionData.Utils;

internal sealed class Parser<T> where T : new()
{
    private readonly SqlDataReader _reader;
    private ReadOnlyCollection<DbColumn> _schema;
    private PropertyInfo[] _props;

    public Parser(SqlDataReader reader)
    {
        _reader = reader;
    }

    /// <summary>
    /// Parses current <see cref="SqlDataReader"/> row into object of type T.
    /// </summary>
    /// <returns>New object with data parsed from current row.</returns>
    public T Parse()
    {
        _schema ??= _reader.GetColumnSchema();
        _props ??= typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);

        var obj = new T();
        foreach (var property in _props)
        {
            var propName = property.Name;
            var type = property.PropertyType;

            var columnOrdinal = -1;
            foreach (var col in _schema)
            {
                // Names are compared case-sensitively, and the first matching column wins.
                if (col.ColumnName != propName) continue;

                columnOrdinal = col.ColumnOrdinal!.Value;

                break;
            }

            // Every public property needs a matching column, but columns without a matching
            // property are ignored.
            if (columnOrdinal < 0)
                throw new InvalidOperationException($"Column ordinal could not be found for '{propName}'.");

            var val = _reader.GetValue(columnOrdinal);
            if (val.GetType() != typeof(DBNull))
            {
                // Convert.ChangeType cannot target Nullable<T>, so an int? property is converted
                // to int first.
                var t = Nullable.GetUnderlyingType(type) ?? type;
                property.SetValue(obj, Convert.ChangeType(val, t));
            }
            else
            {
                property.SetValue(obj, null);
            }
        }

        return obj;
    }
}
