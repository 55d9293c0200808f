// Stand-in for the report engine (FastReport): its own XML file form. Every object is an element named
// after its type, settable plain values are attributes, collections and nested objects are child elements.
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace FastReport;

internal static class ReportFile
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private static readonly Dictionary<string, Type> Types = typeof(Report).Assembly.GetTypes()
        .Where(t => t.Namespace?.StartsWith(nameof(FastReport)) == true && !t.IsNested).ToDictionary(t => t.Name);

    public static XElement Write(object obj)
    {
        var element = new XElement(obj.GetType().Name);
        foreach (var property in obj.GetType().GetProperties(Members))
        {
            if (property.GetIndexParameters().Length > 0 || property.IsDefined(typeof(XmlIgnoreAttribute))) continue;
            var value = property.GetValue(obj);
            if (value == null) continue;
            if (IsPlain(property.PropertyType))
            {
                if (property.CanWrite) element.SetAttributeValue(property.Name, ToText(value));
            }
            else if (value is System.Collections.IList list)
            {
                element.Add(new XElement(property.Name, list.Cast<object>().Select(Write)));
            }
            else if (property.CanWrite)
            {
                element.Add(new XElement(property.Name, Write(value)));
            }
        }

        return element;
    }

    public static object Read(XElement element)
    {
        var obj = Activator.CreateInstance(Types[element.Name.LocalName], true)!;
        Read(obj, element);
        return obj;
    }

    public static void Read(object obj, XElement element)
    {
        var type = obj.GetType();
        foreach (var attribute in element.Attributes())
        {
            var property = type.GetProperty(attribute.Name.LocalName, Members)!;
            property.SetValue(obj, FromText(attribute.Value, property.PropertyType));
        }

        foreach (var child in element.Elements())
        {
            var property = type.GetProperty(child.Name.LocalName, Members);
            if (property?.GetValue(obj) is System.Collections.IList list)
            {
                list.Clear();
                foreach (var item in child.Elements()) list.Add(Read(item));
            }
            else
            {
                property?.SetValue(obj, Read(child.Elements().First()));
            }
        }
    }

    private static bool IsPlain(Type type) =>
        Nullable.GetUnderlyingType(type) is { } inner ? IsPlain(inner) :
        type.IsValueType || type == typeof(string) || type == typeof(Font) || type == typeof(Type) || type == typeof(byte[]);

    private static string ToText(object value) => value switch
    {
        Type type => type.AssemblyQualifiedName!,
        byte[] bytes => Convert.ToBase64String(bytes),
        DateTime date => date.ToString("o", CultureInfo.InvariantCulture),
        float number => number.ToString("R", CultureInfo.InvariantCulture),
        Font font => string.Join("|", font.OriginalFontName ?? font.Name, font.Size.ToString("R", CultureInfo.InvariantCulture), font.Style),
        _ => TypeDescriptor.GetConverter(value).ConvertToInvariantString(value)!
    };

    private static object? FromText(string text, Type type)
    {
        if (type == typeof(Type)) return Type.GetType(text);
        if (type == typeof(byte[])) return Convert.FromBase64String(text);
        if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        if (type == typeof(Font))
        {
            var parts = text.Split('|');
            return new Font(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture), (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]));
        }

        return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
    }
}
