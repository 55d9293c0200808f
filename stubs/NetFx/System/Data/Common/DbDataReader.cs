// Stand-in: DbDataReader.DisposeAsync (.NET Core 3.0) for net48.
namespace System.Data.Common;

// Not "DbDataReaderExtensions": netstandard already has a class of that name here (GetColumnSchema).
public static class DbDataReaderAsyncExtensions
{
    extension(DbDataReader reader)
    {
        public Task DisposeAsync()
        {
            reader.Dispose();
            return Task.CompletedTask;
        }
    }
}
