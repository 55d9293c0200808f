// Stand-in: ReadOnlyDictionary<TKey, TValue>.Empty (.NET 8) for net48.
namespace System.Collections.ObjectModel;

public static class ReadOnlyDictionaryExtensions
{
    extension<TKey, TValue>(ReadOnlyDictionary<TKey, TValue>) where TKey : notnull
    {
        public static ReadOnlyDictionary<TKey, TValue> Empty => EmptyHolder<TKey, TValue>.Instance;
    }

    private static class EmptyHolder<TKey, TValue> where TKey : notnull
    {
        public static readonly ReadOnlyDictionary<TKey, TValue> Instance = new(new Dictionary<TKey, TValue>());
    }
}
