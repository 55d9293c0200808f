/*
 * Supplies System.Text.Json metadata and direct JSON writers for VarData, VarData arrays, the
 * VarDataType enum, UnicCommand and UnicResult inside this JsonSerializerContext. Each public
 * JsonTypeInfo property asks Options.GetTypeInfo once and caches the result with ??=, and the
 * Create_ methods build that metadata unless the options already carry a custom converter for the
 * type. Property initializers describe each member through boxed getter and setter delegates and
 * nullability flags. The SerializeHandler methods write JSON straight to a Utf8JsonWriter and hand
 * nested values to other handlers or type infos, as when the array writer passes every element to
 * the VarData writer.
 */
using System;
using System.IO.Ports;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Shared.Helpers
{
    public partial class UnicJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Returns one descriptor per VarData property, with Name, Value, Type and MaxValue at
        /// indexes 0 to 3. Every getter and setter casts the boxed object to VarData, and
        /// AttributeProviderFactory is a lambda, so the reflection lookup for attributes runs only
        /// if something asks for them.
        /// </summary>
        private static JsonPropertyInfo[] VarDataPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];
            JsonPropertyInfoValues<string> info = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(VarData),
                Converter = null,
                Getter = (object obj) => ((VarData)obj).Name,
                Setter = delegate(object obj, string value)
                {
                    ((VarData)obj).Name = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(VarData).GetProperty("Name", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
            };
            // IsGetNullable and IsSetNullable are set after creation, marking Name as non-nullable
            // for writing and reading; the serializer can enforce this when the options ask it to
            // respect nullable annotations.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            JsonPropertyInfoValues<string> info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(VarData),
                Converter = null,
                Getter = (object obj) => ((VarData)obj).Value,
                Setter = delegate(object obj, string value)
                {
                    ((VarData)obj).Value = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(VarData).GetProperty("Value", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
            };
            // Value gets the same non-nullable marking as Name.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
            JsonPropertyInfoValues<VarDataType> info2 = new JsonPropertyInfoValues<VarDataType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(VarData),
                Converter = null,
                Getter = (object obj) => ((VarData)obj).Type,
                Setter = delegate(object obj, VarDataType value)
                {
                    ((VarData)obj).Type = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(VarData).GetProperty("Type", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(VarDataType), Array.Empty<Type>(), null)
            };
            // Type gets no nullability flags because VarDataType is an enum, a value type that
            // cannot hold null.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            JsonPropertyInfoValues<string> info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(VarData),
                Converter = null,
                Getter = (object obj) => ((VarData)obj).MaxValue,
                Setter = delegate(object obj, string value)
                {
                    ((VarData)obj).MaxValue = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MaxValue",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(VarData).GetProperty("MaxValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
            };
            // MaxValue is the last of the four slots, so the array sized 4 above is completely
            // filled before it is returned.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes a VarData as an object whose keys follow a fixed order: Name, Value, Type,
        /// MaxValue. A null reference becomes the JSON null literal instead of an object. The
        /// string properties go through WriteString, which writes the null literal when a string is
        /// null.
        /// </summary>
        private void VarDataSerializeHandler(Utf8JsonWriter writer, VarData? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Value, value.Value);
            // The property name is written first, and the enum value is then serialized through
            // the VarDataType metadata, so the enum converter from these options decides its form;
            // the default enum converter writes the underlying number.
            writer.WritePropertyName(PropName_Type);
            JsonSerializer.Serialize(writer, value.Type, VarDataType);
            writer.WriteString(PropName_MaxValue, value.MaxValue);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Built on first use and cached; later reads skip the GetTypeInfo lookup.
        /// </summary>
        public JsonTypeInfo<VarData[]> VarDataArray => _VarDataArray ??= (JsonTypeInfo<VarData[]>)Options.GetTypeInfo(typeof(VarData[]));

        private JsonTypeInfo<VarData[]> Create_VarDataArray(JsonSerializerOptions options)
        {
            // If the options hold a converter for VarData[], the metadata from that converter is
            // used and the array info below is never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<VarData[]>(options, out JsonTypeInfo<VarData[]>? jsonTypeInfo))
            {
                // Only a SerializeHandler is supplied here; CreateArrayInfo supplies the rest of
                // the array handling.
                JsonCollectionInfoValues<VarData[]> info = new JsonCollectionInfoValues<VarData[]>
                {
                    ObjectCreator = null,
                    SerializeHandler = VarDataArraySerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateArrayInfo(options, info);
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs in both branches, so even metadata from a custom converter is tied to this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes the array brackets and hands each element to VarDataSerializeHandler, so nulls
        /// stay in place: an array holding one VarData and one null is written as an object
        /// followed by null inside the brackets.
        /// </summary>
        private void VarDataArraySerializeHandler(Utf8JsonWriter writer, VarData?[]? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            VarData?[] array = value;
            foreach (VarData? item in array)
            {
                VarDataSerializeHandler(writer, item);
            }
            writer.WriteEndArray();
        }

        public JsonTypeInfo<VarDataType> VarDataType => _VarDataType ??= (JsonTypeInfo<VarDataType>)Options.GetTypeInfo(typeof(VarDataType));

        /// <summary>
        /// Builds enum metadata using the library enum converter for VarDataType, unless the
        /// options already provide a custom converter for it.
        /// </summary>
        private JsonTypeInfo<VarDataType> Create_VarDataType(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<VarDataType>(options, out JsonTypeInfo<VarDataType>? jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<VarDataType>(options, JsonMetadataServices.GetEnumConverter<VarDataType>(options));
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<UnicCommand> UnicCommand => _UnicCommand ??= (JsonTypeInfo<UnicCommand>)Options.GetTypeInfo(typeof(UnicCommand));

        /// <summary>
        /// UnicCommand is built with its parameterless constructor, and its properties are then
        /// filled through the setters described in UnicCommandPropInit.
        /// </summary>
        private JsonTypeInfo<UnicCommand> Create_UnicCommand(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<UnicCommand>(options, out JsonTypeInfo<UnicCommand>? jsonTypeInfo))
            {
                JsonObjectInfoValues<UnicCommand> info = new JsonObjectInfoValues<UnicCommand>
                {
                    ObjectCreator = () => new UnicCommand(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => UnicCommandPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(UnicCommand).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                    SerializeHandler = UnicCommandSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, info);
                // Null here means no type-level number handling override, so the options' setting
                // applies.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes FunctionName at index 0 and Parameters at index 1, both marked non-nullable
        /// for reading and writing.
        /// </summary>
        private static JsonPropertyInfo[] UnicCommandPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[2];
            JsonPropertyInfoValues<string> info = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(UnicCommand),
                Converter = null,
                Getter = (object obj) => ((UnicCommand)obj).FunctionName,
                Setter = delegate(object obj, string value)
                {
                    ((UnicCommand)obj).FunctionName = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FunctionName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(UnicCommand).GetProperty("FunctionName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            // Parameters is declared as object[], so the metadata for its elements is chosen for
            // the object type, not for any one concrete parameter type.
            JsonPropertyInfoValues<object[]> info1 = new JsonPropertyInfoValues<object[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(UnicCommand),
                Converter = null,
                Getter = (object obj) => ((UnicCommand)obj).Parameters,
                Setter = delegate(object obj, object[] value)
                {
                    ((UnicCommand)obj).Parameters = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Parameters",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(UnicCommand).GetProperty("Parameters", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(object[]), Array.Empty<Type>(), null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes FunctionName as a string, then Parameters through the ObjectArray metadata. A
        /// null Parameters array is handed to JsonSerializer.Serialize, which writes the null
        /// literal for it.
        /// </summary>
        private void UnicCommandSerializeHandler(Utf8JsonWriter writer, UnicCommand value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_FunctionName, value.FunctionName);
            writer.WritePropertyName(PropName_Parameters);
            // Uses the ObjectArray metadata from this context, so each element's JSON form depends
            // on how that metadata handles object values.
            JsonSerializer.Serialize(writer, value.Parameters, ObjectArray);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<UnicResult> UnicResult => _UnicResult ??= (JsonTypeInfo<UnicResult>)Options.GetTypeInfo(typeof(UnicResult));

        /// <summary>
        /// UnicResult has no ObjectCreator, so reading always goes through the parameterized
        /// creator. That creator calls the parameterless constructor and then sets four properties
        /// from args. The args order must match UnicResultCtorParamInit: index 0 is an int, 1 a
        /// bool, and 2 and 3 strings. For args {0, true, "OK", "Run"}, the result has StatusCode 0,
        /// IsSuccess true, StatusMessage "OK" and Command "Run". A wrongly typed entry makes its
        /// cast throw InvalidCastException.
        /// </summary>
        private JsonTypeInfo<UnicResult> Create_UnicResult(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<UnicResult>(options, out JsonTypeInfo<UnicResult>? jsonTypeInfo))
            {
                JsonObjectInfoValues<UnicResult> info = new JsonObjectInfoValues<UnicResult>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = (object[] args) => new UnicResult
                    {
                        StatusCode = (int)args[0],
                        IsSuccess = (bool)args[1],
                        StatusMessage = (string)args[2],
                        Command = (string)args[3]
                    },
                    PropertyMetadataInitializer = (JsonSerializerContext _) => UnicResultPropInit(options),
                    ConstructorParameterMetadataInitializer = UnicResultCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(UnicResult).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                    SerializeHandler = UnicResultSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, info);
                jsonTypeInfo.NumberHandling = null;
            }
            // As in the other Create_ methods, the originating resolver is set whichever branch
            // produced the metadata.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
