/*
 * Maps reader rows onto new instances of T by binding each public writable property to the column
 * of the same name, matched without regard to case. The constructor computes these bindings once
 * from the column schema, and Parse reuses them for every row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace solreVex.Data.Extern.Utils;

internal sealed class DbDataParser<T> where T : new()
{
    private readonly List<PropertyBinding> _bindings = [];

    public DbDataParser(ReadOnlyCollection<DbColumn> schema)
    {
        // When column names repeat, the first ordinal wins, so with two "Id" columns the earlier
        // one feeds the property.
        var columns = schema
            .Where(c => !string.IsNullOrEmpty(c.ColumnName) && c.ColumnOrdinal is not null)
            .GroupBy(c => c.ColumnName, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.First().ColumnOrdinal!.Value, StringComparer.OrdinalIgnoreCase);

        foreach (var prop in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
        {
            if (!columns.TryGetValue(prop.Name, out var ordinal))
                continue;

            var targetType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            _bindings.Add(new(prop, ordinal, targetType));
        }
    }

    public List<T> Parse(DbDataReader reader)
    {
        var result = new List<T>();
        while (reader.Read())
        {
            var item = new T();
            foreach (var (prop, ordinal, targetType) in _bindings)
            {
                // A NULL column is skipped, so the property keeps the value that new T() gave it.
                if (reader.IsDBNull(ordinal))
                    continue;

                var raw = reader.GetValue(ordinal);
                // A value already of the target type is set as it is; any other goes through
                // Convert.ChangeType, so a long 5 for an int? property becomes int 5.
                var value = raw.GetType() == targetType ? raw : Convert.ChangeType(raw, targetType);
                prop.SetValue(item, value);
            }
            result.Add(item);
        }
        return result;
    }

    private record PropertyBinding(PropertyInfo Property, int Ordinal, Type TargetType);
}
