/*
 * Builds one T per data reader row by copying each column into the public instance property of the
 * same name. The column schema and property list are fetched on the first Parse call and reused
 * for later rows of the same reader, so one parser serves a whole read loop.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Serilog;

namespace solreVex.Data.Shared.Utils;

public sealed class DbDataParser<T> where T : new()
{
    private readonly DbDataReader _reader;
    private ReadOnlyCollection<DbColumn>? _schema;
    private PropertyInfo[]? _props;

    public DbDataParser(DbDataReader reader)
    {
        _reader = reader;
    }

    /// <summary>
    /// Every public property needs a column with exactly its name, or the call throws; extra
    /// columns are ignored. DBNull sets the property to null, while other values go through
    /// Convert.ChangeType to the property's underlying type, so a long 5 lands in an int? property
    /// as int 5.
    /// </summary>
    public T Parse()
    {
        _schema ??= _reader.GetColumnSchema();
        _props ??= typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        T parsed = new();

        foreach (PropertyInfo prop in _props)
        {
            string fieldName = prop.Name;
            Type type = prop.PropertyType;

            int ordinal = -1;

            foreach (DbColumn column in _schema)
            {
                if (column.ColumnName != fieldName)
                    continue;

                ordinal = column.ColumnOrdinal!.Value;
                break;
            }

            if (ordinal < 0)
                throw new InvalidOperationException($"Column ordinal could not be found for '{fieldName}'.");

            object value = _reader.GetValue(ordinal);

            if (value.GetType() != typeof(DBNull))
            {
                Type resultType = Nullable.GetUnderlyingType(type) ?? type;
                prop.SetValue(parsed, Convert.ChangeType(value, resultType));
            }
            else
                prop.SetValue(parsed, null);
        }

        return parsed;
    }
}
