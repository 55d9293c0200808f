// Stand-in: DbConnection.CloseAsync/DisposeAsync/BeginTransactionAsync (.NET Core 3.0) for net48.
namespace System.Data.Common;

public static class DbConnectionExtensions
{
    extension(DbConnection connection)
    {
        public Task CloseAsync()
        {
            connection.Close();
            return Task.CompletedTask;
        }

        public Task DisposeAsync()
        {
            connection.Dispose();
            return Task.CompletedTask;
        }

        // Throws at the call; .NET returns a canceled or faulted task instead.
        public Task<DbTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(connection.BeginTransaction());
        }
    }
}
