// Stand-in: CollectionExtensions.GetValueOrDefault (.NET Core 2.0), with and without a default, for net48.
namespace System.Collections.Generic;

public static class IReadOnlyDictionaryExtensions
{
    extension<TKey, TValue>(IReadOnlyDictionary<TKey, TValue> dictionary)
    {
        public TValue? GetValueOrDefault(TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;

        public TValue GetValueOrDefault(TKey key, TValue defaultValue) =>
            dictionary.TryGetValue(key, out var value) ? value : defaultValue;
    }
}
