// Stand-in: DbDataReader.GetString(string name) (.NET 5, System.Data.DataReaderExtensions) for net48 —
// in System.Data like the original, so callers that import only System.Data find it.
using System.Data.Common;

namespace System.Data;

public static class DataReaderExtensions
{
    extension(DbDataReader reader)
    {
        public string GetString(string name) => reader.GetString(reader.GetOrdinal(name));
    }
}
