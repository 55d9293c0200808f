/*
 * Supplies System.Text.Json metadata for UnicResult<MasterInfo[]> and
 * UnicResult<TransponderInfo[]> as part of UnicJsonContext. It builds per-property descriptors, a
 * direct writer and a constructor-parameter list. Reading cannot assign the init-only properties
 * afterwards, because every setter throws. Instead, parsed values are collected into an args array
 * by parameter position and handed to ObjectWithParameterizedConstructorCreator, which builds the
 * object with an object initializer. Writing bypasses the descriptors and goes through the
 * serialize handler, which emits five properties in a fixed order. The TransponderInfo type info
 * is fetched lazily and cached in a field on first access.
 */
using System;
using System.IO.Ports;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;

#nullable disable

namespace Quanedex.UniC10.Shared.Helpers
{
    public partial class UnicJsonContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns five descriptors, one per UnicResult property, in the same order as the
        /// constructor parameter list. Each getter casts the boxed object and reads the property.
        /// Each AttributeProviderFactory looks up the reflection PropertyInfo only when attributes
        /// are actually needed.
        /// </summary>
        private static JsonPropertyInfo[] UnicResultMasterInfoArrayPropInit(JsonSerializerOptions options)
        {
            // The array size must equal the number of blocks below. Adding a property to
            // UnicResult means growing this array, adding a block and adding a matching
            // constructor parameter entry.
            var properties = new JsonPropertyInfo[5];

            {
                // Converter and NumberHandling are null, so the converter and number rules for int
                // come from the options passed in.
                var info = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UnicResult<MasterInfo[]>),
                    Converter = null,
                    Getter = static (obj) => ((UnicResult<MasterInfo[]>)obj).StatusCode,
                    Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "StatusCode",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UnicResult<MasterInfo[]>).GetProperty("StatusCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<Type>(), null),
                };
                // CreatePropertyInfo binds the descriptor to these specific options, so the result
                // must not be reused with a different options instance.
                properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info);
            }

            {
                var info = new JsonPropertyInfoValues<bool>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UnicResult<MasterInfo[]>),
                    Converter = null,
                    Getter = static (obj) => ((UnicResult<MasterInfo[]>)obj).IsSuccess,
                    Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "IsSuccess",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UnicResult<MasterInfo[]>).GetProperty("IsSuccess", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<Type>(), null),
                };
                // IsSuccess is a bool, so it never needs the nullability flags set on the string
                // properties.
                properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info);
            }

            {
                var info = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UnicResult<MasterInfo[]>),
                    Converter = null,
                    Getter = static (obj) => ((UnicResult<MasterInfo[]>)obj).StatusMessage,
                    Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "StatusMessage",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UnicResult<MasterInfo[]>).GetProperty("StatusMessage", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null),
                };
                properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info);
                // Both flags false declare StatusMessage non-nullable. When the options respect
                // nullable annotations, writing or reading a JSON null for it throws; otherwise
                // these flags have no effect.
                properties[2].IsGetNullable = false;
                properties[2].IsSetNullable = false;
            }

            {
                var info = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UnicResult<MasterInfo[]>),
                    Converter = null,
                    Getter = static (obj) => ((UnicResult<MasterInfo[]>)obj).Command,
                    Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Command",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UnicResult<MasterInfo[]>).GetProperty("Command", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<Type>(), null),
                };
                properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info);
                // Command gets the same non-nullable treatment as StatusMessage, for both reading
                // and writing.
                properties[3].IsGetNullable = false;
                properties[3].IsSetNullable = false;
            }

            {
                // Data keeps the default nullability flags, so null is accepted here, consistent
                // with IsNullable = true for its constructor parameter.
                var info = new JsonPropertyInfoValues<MasterInfo[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UnicResult<MasterInfo[]>),
                    Converter = null,
                    Getter = static (obj) => ((UnicResult<MasterInfo[]>)obj).Data,
                    Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Data",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UnicResult<MasterInfo[]>).GetProperty("Data", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(MasterInfo[]), global::System.Array.Empty<Type>(), null),
                };
                properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info);
            }

            return properties;
        }

        /// <summary>
        /// Writes one JSON object with properties in a fixed order: StatusCode, IsSuccess,
        /// StatusMessage, Command, Data. It uses the PropName_ encoded names held by the context. A
        /// null StatusMessage or Command is written by WriteString as a JSON null literal.
        /// </summary>
        private void UnicResultMasterInfoArraySerializeHandler(Utf8JsonWriter writer, UnicResult<MasterInfo[]> value)
        {
            writer.WriteStartObject();
            writer.WriteNumber(PropName_StatusCode, value.StatusCode);
            writer.WriteBoolean(PropName_IsSuccess, value.IsSuccess);
            writer.WriteString(PropName_StatusMessage, value.StatusMessage);
            writer.WriteString(PropName_Command, value.Command);
            // Only the name is written here, so MasterInfoArraySerializeHandler must write exactly
            // one JSON value. Otherwise the object is left malformed before WriteEndObject.
            writer.WritePropertyName(PropName_Data);
            MasterInfoArraySerializeHandler(writer, value.Data);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the five values the creator expects. Position is the index into the args
        /// array, so positions 0 to 4 must stay aligned with the casts in the creator.
        /// IsMemberInitializer true marks them as object-initializer assignments rather than real
        /// constructor parameters.
        /// </summary>
        private static JsonParameterInfoValues[] UnicResultMasterInfoArrayCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                // Name is matched against incoming JSON property names to decide which args slot a
                // parsed value fills.
                Name = "StatusCode",
                ParameterType = typeof(int),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new JsonParameterInfoValues
            {
                Name = "IsSuccess",
                ParameterType = typeof(bool),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new JsonParameterInfoValues
            {
                Name = "StatusMessage",
                ParameterType = typeof(string),
                Position = 2,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new JsonParameterInfoValues
            {
                Name = "Command",
                ParameterType = typeof(string),
                Position = 3,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new JsonParameterInfoValues
            {
                Name = "Data",
                ParameterType = typeof(MasterInfo[]),
                Position = 4,
                IsNullable = true,
                IsMemberInitializer = true,
            }
        };

        /// <summary>
        /// The first read asks Options for the type info and stores it in
        /// _UnicResultTransponderInfoArray. Later reads return the cached instance without another
        /// lookup.
        /// </summary>
        public JsonTypeInfo<UnicResult<TransponderInfo[]>> UnicResultTransponderInfoArray
        {
            // The cast assumes Options resolves this type to a JsonTypeInfo of exactly
            // UnicResult<TransponderInfo[]>. A different result type would throw
            // InvalidCastException.
            get => _UnicResultTransponderInfoArray ??= (JsonTypeInfo<UnicResult<TransponderInfo[]>>)Options.GetTypeInfo(typeof(UnicResult<TransponderInfo[]>));
        }

        /// <summary>
        ///   Creates a <see cref="JsonTypeInfo{T}"/> for <see cref="UnicResult{TransponderInfoArray}"/>
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Quanedex.UniC10.Shared.Results.UnicResult<global::Quanedex.UniC10.Shared.DataStructures.TransponderInfo[]>> Create_UnicResultTransponderInfoArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options carry a custom converter for this type, that type info is returned.
            // In that case the object metadata below is never built, but OriginatingResolver is
            // still set.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Quanedex.UniC10.Shared.Results.UnicResult<global::Quanedex.UniC10.Shared.DataStructures.TransponderInfo[]>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Quanedex.UniC10.Shared.Results.UnicResult<global::Quanedex.UniC10.Shared.DataStructures.TransponderInfo[]>> jsonTypeInfo))
            {
                // Bundles the creator, property and parameter initializers, and the fast writer
                // that CreateObjectInfo turns into the final type info.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Quanedex.UniC10.Shared.Results.UnicResult<global::Quanedex.UniC10.Shared.DataStructures.TransponderInfo[]>>
                {
                    // ObjectCreator is null, so no parameterless path exists and every instance
                    // comes from the args creator. For example, args[0] holding a boxed 200
                    // becomes StatusCode = 200. A slot holding the wrong type would throw
                    // InvalidCastException at the cast.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::Quanedex.UniC10.Shared.Results.UnicResult<global::Quanedex.UniC10.Shared.DataStructures.TransponderInfo[]> { StatusCode = (int)args[0], IsSuccess = (bool)args[1], StatusMessage = (string)args[2], Command = (string)args[3], Data = (global::Quanedex.UniC10.Shared.DataStructures.TransponderInfo[])args[4] },
                    PropertyMetadataInitializer = _ => UnicResultTransponderInfoArrayPropInit(options),
                    ConstructorParameterMetadataInitializer = UnicResultTransponderInfoArrayCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<global::Quanedex.UniC10.Shared.DataStructures.TransponderInfo[]>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<Type>(), null),
                    SerializeHandler = UnicResultTransponderInfoArraySerializeHandler
                };

                // Creates the object type info from the assembled values and the options passed to
                // this method.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Quanedex.UniC10.Shared.Results.UnicResult<global::Quanedex.UniC10.Shared.DataStructures.TransponderInfo[]>>(options, objectInfo);
                // Null NumberHandling leaves number reading and writing to whatever the options
                // specify.
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs on both paths, marking the returned type info as produced by this context so
            // the options can tell which resolver supplied it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
