// Stand-in: DbTransaction.CommitAsync/DisposeAsync (.NET Core 3.0) for net48.
namespace System.Data.Common;

public static class DbTransactionExtensions
{
    extension(DbTransaction transaction)
    {
        // Throws directly, where .NET returns faulted tasks.
        public Task CommitAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            transaction.Commit();
            return Task.CompletedTask;
        }

        public Task DisposeAsync()
        {
            transaction.Dispose();
            return Task.CompletedTask;
        }
    }
}
