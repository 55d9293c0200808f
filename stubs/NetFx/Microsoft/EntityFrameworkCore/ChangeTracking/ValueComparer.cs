// Stand-in: EF Core 6 ValueComparer.CreateDefault<T>(bool) for EF Core 3.1 on net48.
namespace Microsoft.EntityFrameworkCore.ChangeTracking;

public static class ValueComparerExtensions
{
    extension(ValueComparer)
    {
        public static ValueComparer CreateDefault<T>(bool favorStructuralComparisons)
        {
            return new ValueComparer<T>(favorStructuralComparisons);
        }
    }
}
