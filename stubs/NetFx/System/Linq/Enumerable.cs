// Stand-in: .NET Core 3 Enumerable.Zip(second) with tuples and .NET 7 Enumerable.Order() for net48.
namespace System.Linq;

public static class EnumerableExtensions
{
    extension<TFirst>(IEnumerable<TFirst> first)
    {
        public IEnumerable<(TFirst First, TSecond Second)> Zip<TSecond>(IEnumerable<TSecond> second)
        {
            return first.Zip(second, (f, s) => (f, s));
        }
    }

    extension<T>(IEnumerable<T> source)
    {
        public IOrderedEnumerable<T> Order()
        {
            return source.OrderBy(x => x);
        }
    }
}
