// Stand-in: generic Enum.Parse<TEnum> (.NET Core 2.0), Enum.GetValues<TEnum>/GetNames<TEnum> (.NET 5) for net48.
namespace System;

public static class EnumExtensions
{
    extension(Enum)
    {
        public static TEnum Parse<TEnum>(string value) where TEnum : struct =>
            (TEnum)Enum.Parse(typeof(TEnum), value);

        public static TEnum Parse<TEnum>(string value, bool ignoreCase) where TEnum : struct =>
            (TEnum)Enum.Parse(typeof(TEnum), value, ignoreCase);

        public static TEnum[] GetValues<TEnum>() where TEnum : struct, Enum =>
            (TEnum[])Enum.GetValues(typeof(TEnum));

        public static string[] GetNames<TEnum>() where TEnum : struct, Enum =>
            Enum.GetNames(typeof(TEnum));
    }
}
