// Stand-in: IntPtr members on nint (C# 11 numeric IntPtr on .NET 7) for net48, where nint hides them.
namespace System;

public static class IntPtrExtensions
{
    extension(nint p)
    {
        public static nint Zero => 0;

        public int ToInt32() => (int)p;
    }
}
