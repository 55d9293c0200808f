// Stand-in: generic Enum.Parse<TEnum> (.NET Core 2.0) for net48.
namespace System;

public static class EnumExtensions
{
    extension(Enum)
    {
        public static TEnum Parse<TEnum>(string value, bool ignoreCase) where TEnum : struct =>
            (TEnum)Enum.Parse(typeof(TEnum), value, ignoreCase);
    }
}
