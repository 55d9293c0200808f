using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace solreVex.Shared.Utils;

public static class EnumUtils
{
    /// <summary>
    /// The Name of the member's [Display] attribute, else the member name.
    /// </summary>
    public static string GetDisplayName<T>(this T value) where T : Enum
    {
        string name = value.ToString();

        return value.GetType().GetField(name)?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? name;
    }
}
