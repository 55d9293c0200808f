// Stand-in: Random.Shared (.NET 6), a thread-safe shared instance, for net48.
namespace System;

public static class RandomExtensions
{
    [ThreadStatic] private static Random? t_random;

    extension(Random)
    {
        public static Random Shared => t_random ??= new Random(Guid.NewGuid().GetHashCode());
    }
}
