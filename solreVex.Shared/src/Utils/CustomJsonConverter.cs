/*
 * Serializes a class property by property through TypeDescriptor. Reading starts from a new T and
 * sets only the properties found in the JSON, so absent keys keep their initializers. Writing
 * leaves out read-only properties and those equal to their DefaultValue attribute. In both
 * directions, names pass through the options' naming policy, so a file round-trips when the same
 * options are used.
 */
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace solreVex.Shared.Utils;

public sealed class CustomJsonConverter<T> : JsonConverter<T> where T : class, new()
{
    private static readonly PropertyDescriptorCollection Properties = TypeDescriptor.GetProperties(typeof(T));

    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        T obj = new();

        using JsonDocument doc = JsonDocument.ParseValue(ref reader);
        foreach (PropertyDescriptor prop in Properties)
        {
            string name = GetPropertyJsonName(prop, options);

            // TryGetProperty matches case-sensitively, and JSON keys without a matching property
            // are ignored.
            if (doc.RootElement.TryGetProperty(name, out JsonElement elem))
            {
                object? value = JsonSerializer.Deserialize(elem, prop.PropertyType, options);
                prop.SetValue(obj, value);
            }
        }

        return obj;
    }

    public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        foreach (PropertyDescriptor prop in Properties)
        {
            if (prop.IsReadOnly)
            {
                continue;
            }

            object? propValue = prop.GetValue(value);
            if (ShouldSkipWritingProperty(prop, propValue))
            {
                continue;
            }

            string name = GetPropertyJsonName(prop, options);

            writer.WritePropertyName(name);
            JsonSerializer.Serialize(writer, propValue, prop.PropertyType, options);
        }

        writer.WriteEndObject();
    }

    private static string GetPropertyJsonName(PropertyDescriptor prop, JsonSerializerOptions options)
    {
        return options.PropertyNamingPolicy?.ConvertName(prop.Name) ?? prop.Name;
    }
    private static bool ShouldSkipWritingProperty(PropertyDescriptor prop, object? value)
    {
        var defaultValueAttribute = prop.Attributes.OfType<DefaultValueAttribute>().FirstOrDefault();

        if (defaultValueAttribute is null)
            return false;

        object? defaultValue = defaultValueAttribute.Value;

        // For example, BaudRate 9600 compared with DefaultValue(9600) gives two equal boxed ints,
        // so it is skipped. The attribute value must have the property's exact type, because
        // Equals across different boxed types returns false. Properties without the attribute are
        // always written.
        return value == null && defaultValue == null
            || value != null && value.Equals(defaultValue);
    }
}
