// Stand-in: DbCommand.DisposeAsync (.NET Core 3.0) for net48.
namespace System.Data.Common;

public static class DbCommandExtensions
{
    extension(DbCommand command)
    {
        public Task DisposeAsync()
        {
            command.Dispose();
            return Task.CompletedTask;
        }
    }
}
