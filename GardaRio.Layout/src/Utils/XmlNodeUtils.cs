/*
 * Extension methods that read one attribute of an XML node as text or as a typed value. Every
 * method returns null when the node has no attribute collection, such as a text or comment node,
 * or lacks the attribute. The typed ones parse with the invariant culture and return null on
 * failure after logging an [E] line. This also happens for a missing attribute, because parsing
 * null fails.
 */
using System;
using System.Globalization;
using System.Xml;

namespace GardaRio.Layout.Utils;

internal static class XmlNodeUtils
{
    public static string? GetAttr(this XmlNode node, string attributeName)
    {
        return node.Attributes?[attributeName]?.InnerText;
    }

    public static int? GetAttrAsInt(this XmlNode node, string attributeName)
    {
        var intValue = node.Attributes?[attributeName]?.InnerText;

        if (int.TryParse(intValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
            return value;

        Console.WriteLine($"[E] Could not parse int value from '{intValue}'.");
        return null;
    }

    public static bool? GetAttrAsBool(this XmlNode node, string attributeName)
    {
        var boolValue = node.Attributes?[attributeName]?.InnerText;

        if (bool.TryParse(boolValue, out bool value))
            return value;

        Console.WriteLine($"[E] Could not parse bool value from '{boolValue}'.");
        return null;
    }

    public static float? GetAttrAsFloat(this XmlNode node, string attributeName)
    {
        var floatValue = node.Attributes?[attributeName]?.InnerText;

        // NumberStyles.Float allows a sign, a decimal point and an exponent but no group
        // separator, so "1.5" and "1e2" parse while "1,5" gives null.
        if (float.TryParse(floatValue, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            return value;

        Console.WriteLine($"[E] Could not parse float value from '{floatValue}'.");
        return null;
    }

    public static double? GetAttrAsDouble(this XmlNode node, string attributeName)
    {
        var doubleValue = node.Attributes?[attributeName]?.InnerText;

        if (double.TryParse(doubleValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            return value;

        Console.WriteLine($"[E] Could not parse double value from '{doubleValue}'.");
        return null;
    }
}
