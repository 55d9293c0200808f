// Stand-in: ValueTask.CompletedTask (.NET 5) for net48.
namespace System.Threading.Tasks;

public static class ValueTaskExtensions
{
    extension(ValueTask)
    {
        public static ValueTask CompletedTask => default;
    }
}
