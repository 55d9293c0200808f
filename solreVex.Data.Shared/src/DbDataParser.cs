using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Reflection;

namespace solreVex.Data.Shared;

/// <summary>
/// This class maps a database result to a DTO of a specific type (see method "ReadData&lt;T&gt;(this DbCommand cmd)").
/// </summary>
public sealed class DbDataParser<T> where T : new()
{
    /// <summary>
    /// Reads from the reader's current row; the caller advances it.
    /// </summary>
    private readonly DbDataReader _reader;
    private ReadOnlyCollection<DbColumn>? _schema;
    private PropertyInfo[]? _props;

    public DbDataParser(DbDataReader reader)
    {
        _reader = reader;
    }

    /// <summary>
    /// This method creates an instance of the mapped DTO type and fills all its properties
    /// with the values from the current SQL record.
    /// The mapping is case-sensitive.
    /// </summary>
    /// <exception cref="InvalidOperationException"></exception>
    public T Parse()
    {
        // Perform reflections only once.
        _schema ??= _reader.GetColumnSchema();
        // Only public instance properties are mapped, and every one of them needs a matching
        // column.
        _props ??= typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);

        var result = new T();
        foreach (var prop in _props)
        {
            var name = prop.Name;
            var type = prop.PropertyType;

            int columnOrdinal = -1;
  
            // Find the column that matches the property name.
            foreach(var col in _schema)
            {
                // Name matching is case-sensitive and the first column with that name wins.
                if(col.ColumnName == name)
                {
                    columnOrdinal = (int)col.ColumnOrdinal!;
                    break;
                }
            }

            // A property without a matching column fails the whole read instead of being left at
            // its default.
            if(columnOrdinal < 0)
            {
                throw new InvalidOperationException($"Column ordinal could not be found for '{name}'.");
            }

            var v = _reader.GetValue(columnOrdinal);
            // Values are converted to the property type, or its underlying type for Nullable<T>;
            // DBNull sets null, which throws for non-nullable value types.
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if(v.GetType() != typeof(DBNull))
                prop.SetValue(result, target.IsEnum ? Enum.ToObject(target, v) : Convert.ChangeType(v, target));
            else
                prop.SetValue(result, null);
        }
        return result;
    }
}
