// Stand-in: Type.GetMethod(string, BindingFlags, Type[]) (.NET 6) for net48.
using System.Reflection;

namespace System;

public static class TypeExtensions
{
    extension(Type type)
    {
        public MethodInfo? GetMethod(string name, BindingFlags bindingAttr, Type[] types) =>
            type.GetMethod(name, bindingAttr, null, types, null);
    }
}
