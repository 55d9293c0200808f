namespace solreVex.Shared.Utils;

public static class TypeUtils
{
    /// <summary>
    /// Resolves a CLR type name such as "System.Int32" or "System.Byte[]". Value types become
    /// Nullable&lt;T&gt; when the column is not required; an unknown name throws TypeLoadException.
    /// </summary>
    public static Type ConvertToType(string typeName, bool isRequired)
    {
        Type type = Type.GetType(typeName, throwOnError: true)!;

        return !isRequired && type.IsValueType ? typeof(Nullable<>).MakeGenericType(type) : type;
    }
}
