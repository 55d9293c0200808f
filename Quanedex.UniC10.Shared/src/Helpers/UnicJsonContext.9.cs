/*
 * Supplies System.Text.Json metadata for two result shapes, UnicResult<MasterInfo[]> and
 * UnicResult<Commission>, so they can be read and written without reflection-driven member
 * discovery. Each shape has three parts that must agree. A list of property descriptors is used
 * for reading and for general writing. A constructor-parameter list with a creator delegate builds
 * instances, because every property setter throws. A direct writer emits the five members in a
 * fixed order. Type info is built once per options instance and then cached by the typed accessor
 * property.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Shared.Helpers
{
    /// <summary>
    /// Source-generated JSON serializer context for UniC10 native AOT support.
    /// Enables serialization of library types without reflection.
    /// </summary>
    [JsonSourceGenerationOptions(
        WriteIndented = false,
        PropertyNameCaseInsensitive = true,
        IncludeFields = true)]

    // Unic results
    [JsonSerializable(typeof(UnicCommand))]
    [JsonSerializable(typeof(UnicResult))]
    [JsonSerializable(typeof(UnicResult<string>))]
    [JsonSerializable(typeof(UnicResult<byte>))]
    [JsonSerializable(typeof(UnicResult<string[]>))]
    [JsonSerializable(typeof(UnicResult<TransponderInfo[]>))]
    [JsonSerializable(typeof(UnicResult<Commission>))]
    [JsonSerializable(typeof(UnicResult<MasterInfo[]>))]
    [JsonSerializable(typeof(UnicResult<CodingData>))]
    [JsonSerializable(typeof(UnicResult<List<UidConverter>>))]
    [JsonSerializable(typeof(UnicResult<UidConverter[]>))]
    
    // Primitives + arrays
    [JsonSerializable(typeof(string))]
    [JsonSerializable(typeof(string[]))]
    [JsonSerializable(typeof(bool))]
    [JsonSerializable(typeof(int))]
    [JsonSerializable(typeof(byte))]
    [JsonSerializable(typeof(uint))]

    // Data structures
    [JsonSerializable(typeof(ReaderConnection))]
    [JsonSerializable(typeof(IEnumerable<string>))]
    [JsonSerializable(typeof(List<string>))]
    [JsonSerializable(typeof(Commission))]
    [JsonSerializable(typeof(CodingData))]
    [JsonSerializable(typeof(TransponderInfo))]
    [JsonSerializable(typeof(TransponderInfo[]))]
    [JsonSerializable(typeof(MasterInfo))]
    [JsonSerializable(typeof(MasterInfo[]))]
    [JsonSerializable(typeof(UserInput))]
    [JsonSerializable(typeof(UserInput[]))]
    [JsonSerializable(typeof(StopBits))]
    [JsonSerializable(typeof(Parity))]
    [JsonSerializable(typeof(UidConverter))]
    [JsonSerializable(typeof(UidConverter[]))]
    [JsonSerializable(typeof(List<UidConverter>))]
    [JsonSerializable(typeof(VarData))]
    [JsonSerializable(typeof(VarData[]))]
    [JsonSerializable(typeof(object[]))]

    public partial class UnicJsonContext : JsonSerializerContext
    {
        // The first read asks Options for the metadata, which ends up in
        // Create_UnicResultMasterInfoArray, and stores it in the backing field; later reads return
        // the stored instance. The cast relies on the options resolving this exact closed generic
        // type.
        public JsonTypeInfo<UnicResult<MasterInfo[]>> UnicResultMasterInfoArray => _UnicResultMasterInfoArray ??= (JsonTypeInfo<UnicResult<MasterInfo[]>>)Options.GetTypeInfo(typeof(UnicResult<MasterInfo[]>));
        
        // Builds the metadata in one of two ways. If a custom converter registered at run time
        // claims the type, the converter's info is used as is. Otherwise object metadata is
        // assembled from delegates. In both cases the result is stamped with this context before
        // it is returned.
        private JsonTypeInfo<UnicResult<MasterInfo[]>> Create_UnicResultMasterInfoArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<UnicResult<MasterInfo[]>>(options, out JsonTypeInfo<UnicResult<MasterInfo[]>> jsonTypeInfo))
            {
                // ObjectCreator is null, so there is no parameterless creation path.
                // Deserialization collects the five values into args, then builds the object with
                // an initializer. For example, args = [200, true, "OK", "read", masters] yields
                // StatusCode 200 and IsSuccess true. The index order must match the positions in
                // the constructor-parameter list.
                JsonObjectInfoValues<UnicResult<MasterInfo[]>> objectInfo = new JsonObjectInfoValues<UnicResult<MasterInfo[]>>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = new System.Func<object?[], UnicResult<MasterInfo[]>>(static args => new UnicResult<MasterInfo[]>{StatusCode = (int)args[0], IsSuccess = (bool)args[1], StatusMessage = (string)args[2], Command = (string)args[3], Data = (MasterInfo[])args[4]}),
                    PropertyMetadataInitializer = new System.Func<JsonSerializerContext, JsonPropertyInfo[]>(_ => UnicResultMasterInfoArrayPropInit(options)),
                    ConstructorParameterMetadataInitializer = UnicResultMasterInfoArrayCtorParamInit,
                    ConstructorAttributeProviderFactory = new System.Func<ICustomAttributeProvider?>(() => typeof(UnicResult<MasterInfo[]>).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null)),
                    SerializeHandler = UnicResultMasterInfoArraySerializeHandler
                };
                // Merges the creator, the property initializer, the parameter initializer and the
                // serialize handler into one typed JsonTypeInfo bound to these options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<UnicResult<MasterInfo[]>>(options, objectInfo);
                // NumberHandling is nullable on JsonTypeInfo, so default leaves the type without
                // its own setting and the options-level number handling applies.
                jsonTypeInfo.NumberHandling = default;
            }

            // Set on both branches, so even converter-supplied metadata reports this context as
            // its source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // Describes the five members of UnicResult<Commission> in a fixed order: StatusCode,
        // IsSuccess, StatusMessage, Command, Data. Each getter casts the boxed object back and
        // reads the property. Each setter throws, because the properties are init-only. Values
        // read from JSON reach the object only through the parameterized creator and the matching
        // constructor-parameter entries marked as member initializers.
        private static JsonPropertyInfo[] UnicResultCommissionPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array length of 5 must match the five descriptors filled below and the five
            // constructor parameters.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];
            // The AttributeProviderFactory on each descriptor looks up the property by name and
            // declared type, public or not. It only runs when attributes on the member are
            // actually requested.
            JsonPropertyInfoValues<int> propertyInfo = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(UnicResult<Commission>),
                Converter = null,
                Getter = static obj => ((UnicResult<Commission>)obj).StatusCode,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StatusCode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(UnicResult<Commission>).GetProperty("StatusCode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Slot 0 holds StatusCode; CreatePropertyInfo binds the descriptor to the options so
            // the converter for the property type is resolved from them.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, propertyInfo);
            JsonPropertyInfoValues<bool> propertyInfo2 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(UnicResult<Commission>),
                Converter = null,
                Getter = static obj => ((UnicResult<Commission>)obj).IsSuccess,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsSuccess",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(UnicResult<Commission>).GetProperty("IsSuccess", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Slot 1 holds IsSuccess, a non-nullable bool, so no nullability flags are needed.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propertyInfo2);
            JsonPropertyInfoValues<string> propertyInfo3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(UnicResult<Commission>),
                Converter = null,
                Getter = static obj => ((UnicResult<Commission>)obj).StatusMessage,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StatusMessage",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(UnicResult<Commission>).GetProperty("StatusMessage", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Slot 2 holds StatusMessage, declared as a non-nullable string.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, propertyInfo3);
            // These two flags record that null is not expected when reading the value out or
            // assigning it. The serializer checks them only when the options ask it to respect
            // nullable annotations.
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;
            JsonPropertyInfoValues<string> propertyInfo4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(UnicResult<Commission>),
                Converter = null,
                Getter = static obj => ((UnicResult<Commission>)obj).Command,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Command",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(UnicResult<Commission>).GetProperty("Command", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };
            // Slot 3 holds Command, which carries the same non-nullable string rules as
            // StatusMessage.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, propertyInfo4);
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;
            // Data keeps the default nullability and its constructor parameter is marked nullable,
            // so a result without a Commission payload is allowed to read and write null.
            JsonPropertyInfoValues<Commission> propertyInfo5 = new JsonPropertyInfoValues<Commission>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(UnicResult<Commission>),
                Converter = null,
                Getter = static obj => ((UnicResult<Commission>)obj).Data,
                Setter = static (obj, value) => throw new System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Data",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(UnicResult<Commission>).GetProperty("Data", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Commission), global::System.Array.Empty<global::System.Type>(), null)
            };
            // The nested Commission value is handled by whatever metadata the options resolve for
            // Commission.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<Commission>(options, propertyInfo5);
            return properties;
        }

        // Fast writing path that skips the property descriptors and writes one JSON object with
        // the members in the same order as the descriptor list. The property names come from
        // precomputed encoded fields. The casts are no-ops because value already has the target
        // type.
        private void UnicResultCommissionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, UnicResult<Commission> value)
        {
            writer.WriteStartObject();
            writer.WriteNumber(PropName_StatusCode, ((UnicResult<Commission>)value).StatusCode);
            writer.WriteBoolean(PropName_IsSuccess, ((UnicResult<Commission>)value).IsSuccess);
            writer.WriteString(PropName_StatusMessage, ((UnicResult<Commission>)value).StatusMessage);
            writer.WriteString(PropName_Command, ((UnicResult<Commission>)value).Command);
            // The name is written here, but the value is left to CommissionSerializeHandler, which
            // must write exactly one JSON value so the object stays well formed before
            // WriteEndObject.
            writer.WritePropertyName(PropName_Data);
            CommissionSerializeHandler(writer, ((UnicResult<Commission>)value).Data);
            writer.WriteEndObject();
        }

        // Position n in this list corresponds to args[n] in the creator delegate. JSON properties
        // are matched to these names, case-insensitively, because the context options enable
        // PropertyNameCaseInsensitive.
        private static JsonParameterInfoValues[] UnicResultCommissionCtorParamInit() => new JsonParameterInfoValues[5]
        {
            new JsonParameterInfoValues
            {
                // IsMemberInitializer marks each entry as an initializer-set property rather than
                // a real constructor argument. A value missing from the JSON therefore falls back
                // to the type default instead of failing construction.
                Name = "StatusCode",
                ParameterType = typeof(int),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new JsonParameterInfoValues
            {
                Name = "IsSuccess",
                ParameterType = typeof(bool),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new JsonParameterInfoValues
            {
                Name = "StatusMessage",
                ParameterType = typeof(string),
                Position = 2,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new JsonParameterInfoValues
            {
                Name = "Command",
                ParameterType = typeof(string),
                Position = 3,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new JsonParameterInfoValues
            {
                Name = "Data",
                ParameterType = typeof(Commission),
                Position = 4,
                IsNullable = true,
                IsMemberInitializer = true
            }
        };
    }
}
