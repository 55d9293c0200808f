// Stand-in: [GeneratedRegex] (.NET 7) for net48 — a plain attribute; the method it marks builds its Regex itself.
namespace System.Text.RegularExpressions;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public sealed class GeneratedRegexAttribute(string pattern) : Attribute
{
    public string Pattern { get; } = pattern;
}
