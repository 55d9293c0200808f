// Stand-in: KeyValuePair<TKey, TValue>.Deconstruct (.NET Core 2.0) for net48.
namespace System.Collections.Generic;

public static class KeyValuePairExtensions
{
    extension<TKey, TValue>(KeyValuePair<TKey, TValue> pair)
    {
        public void Deconstruct(out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
