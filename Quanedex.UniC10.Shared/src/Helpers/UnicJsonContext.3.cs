/*
 * Supplies System.Text.Json source-generation metadata and fast-path writers for Commission,
 * MasterInfo, MasterInfo arrays, the ReaderConnection enum and TransponderInfo. Each public
 * property fetches its type info through Options.GetTypeInfo and keeps the first result in a
 * backing field. Each Create_ method defers to a runtime custom converter registered in the
 * options when there is one. Otherwise it builds object, array or value metadata through
 * JsonMetadataServices and stamps this context as the originating resolver. Property descriptors
 * are built lazily through initializer callbacks, while the SerializeHandler methods write JSON
 * directly using the PropName_ encoded names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Shared.Helpers;

/// <summary>Provides a strongly-typed <see cref="JsonTypeInfo{T}"/> for &quot;<see cref="Commission"/>&quot;.</summary>
public partial class UnicJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds the five property descriptors for Commission in a fixed index order that matches the
    /// order CommissionSerializeHandler writes them. Every getter and setter casts its object
    /// argument to Commission, so these descriptors are only valid for Commission instances.
    /// </summary>
    private static JsonPropertyInfo[] CommissionPropInit(JsonSerializerOptions options)
    {
        // The array length must equal the number of descriptors assigned below; adding a property
        // to Commission means growing this array and adding another index.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[5];

        // Because HasCardId is a bool value type, no nullability flags are set on this descriptor,
        // unlike the reference-typed properties further down.
        var info0 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Commission),
            Converter = null,
            Getter = static obj => ((Commission)obj).HasCardId,
            Setter = static (obj, value) => ((Commission)obj).HasCardId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "HasCardId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Commission).GetProperty("HasCardId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };
        // A null JsonPropertyName means no explicit name attribute, so the JSON name comes from
        // PropertyName after any naming policy in the given options is applied.
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Commission),
            Converter = null,
            Getter = static obj => ((Commission)obj).MaxCardId,
            Setter = static (obj, value) => ((Commission)obj).MaxCardId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "MaxCardId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Commission).GetProperty("MaxCardId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        // Marking both directions non-nullable lets the serializer reject a null MaxCardId when
        // the options enforce nullable annotations; with default options it has no effect.
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        var info2 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Commission),
            Converter = null,
            Getter = static obj => ((Commission)obj).EstimatedCodingSteps,
            Setter = static (obj, value) => ((Commission)obj).EstimatedCodingSteps = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "EstimatedCodingSteps",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Commission).GetProperty("EstimatedCodingSteps", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

        // TransponderTypes is declared as IEnumerable<string>, so whatever collection
        // deserialization produces is assigned through this setter.
        var info3 = new JsonPropertyInfoValues<global::System.Collections.Generic.IEnumerable<string>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Commission),
            Converter = null,
            Getter = static obj => ((Commission)obj).TransponderTypes,
            Setter = static (obj, value) => ((Commission)obj).TransponderTypes = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "TransponderTypes",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Commission).GetProperty("TransponderTypes", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Collections.Generic.IEnumerable<string>), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
        properties[3].IsGetNullable = false;
        properties[3].IsSetNullable = false;

        // The property VarData and its element type share the name VarData; the type here is the
        // fully qualified DataStructures type.
        var info4 = new JsonPropertyInfoValues<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Commission),
            Converter = null,
            Getter = static obj => ((Commission)obj).VarData,
            Setter = static (obj, value) => ((Commission)obj).VarData = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "VarData",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Commission).GetProperty("VarData", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
        properties[4].IsGetNullable = false;
        properties[4].IsSetNullable = false;
        return properties;
    }
    /// <summary>
    /// Fast-path writer that emits all five Commission properties unconditionally, in the same
    /// order as CommissionPropInit. For example, {HasCardId=true, MaxCardId="A",
    /// EstimatedCodingSteps=3} begins {"HasCardId":true,"MaxCardId":"A","EstimatedCodingSteps":3,
    /// before the two collections are written.
    /// </summary>
    void CommissionSerializeHandler(Utf8JsonWriter writer, Commission value)
    {
        // A null Commission becomes the JSON literal null instead of an object, so the handler can
        // be called with nested or absent values.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteBoolean(PropName_HasCardId, value.HasCardId);
        // Utf8JsonWriter.WriteString writes JSON null when the string is null, so a null MaxCardId
        // still produces the property, with a null value.
        writer.WriteString(PropName_MaxCardId, value.MaxCardId);
        writer.WriteNumber(PropName_EstimatedCodingSteps, value.EstimatedCodingSteps);
        // The property name is written separately because the collection value is produced by its
        // own handler, which must start the array at the writer's current position.
        writer.WritePropertyName(PropName_TransponderTypes);
        IEnumerableStringSerializeHandler(writer, value.TransponderTypes);
        writer.WritePropertyName(PropName_VarData);
        IEnumerableVarDataSerializeHandler(writer, value.VarData);

        writer.WriteEndObject();
    }
}
/// <summary>Provides a strongly-typed <see cref="JsonTypeInfo{T}"/> for &quot;<see cref="MasterInfo"/>&quot;.</summary>
public partial class UnicJsonContext
{
    /// <remarks>
    /// Defines the source-generated JsonTypeInfo for <see cref="MasterInfo"/>.
    /// </remarks>
    public JsonTypeInfo<MasterInfo> MasterInfo => _MasterInfo ?? (_MasterInfo = (JsonTypeInfo<MasterInfo>)Options.GetTypeInfo(typeof(MasterInfo)));

    /// <summary>
    /// Builds MasterInfo metadata around a parameterized creator, because Stamp and Type are
    /// init-only and cannot be assigned after construction through property setters.
    /// </summary>
    private JsonTypeInfo<MasterInfo> Create_MasterInfo(JsonSerializerOptions options)
    {
        // If the options carry a custom converter for MasterInfo, that converter's type info is
        // used and all generated metadata below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<MasterInfo>(options, out JsonTypeInfo<MasterInfo> jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<MasterInfo>
            {
                ObjectCreator = null!,
                ObjectWithParameterizedConstructorCreator = (args) => new MasterInfo()
                {
                  Stamp = ((string)args[0]),
                  Type = ((string)args[1])
                },
PropertyMetadataInitializer = (_) => MasterInfoPropInit(options),
ConstructorParameterMetadataInitializer = MasterInfoCtorParamInit,
ConstructorAttributeProviderFactory = static () => typeof(MasterInfo).GetConstructor( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = MasterInfoSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<MasterInfo>(options, objectInfo);
            // A null NumberHandling leaves number handling to whatever the options specify.
            jsonTypeInfo.NumberHandling = null;
        }

        // This runs on both branches, so even converter-backed type info reports this context as
        // its resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Describes Stamp and Type for reading during serialization and for name matching; values are
    /// populated only through the constructor path.
    /// </summary>
    private static JsonPropertyInfo[] MasterInfoPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(MasterInfo),
            Converter = null,
            Getter = static obj => ((MasterInfo)obj).Stamp,
            Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Stamp",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(MasterInfo).GetProperty("Stamp", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(MasterInfo),
            Converter = null,
            Getter = static obj => ((MasterInfo)obj).Type,
            Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Type",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(MasterInfo).GetProperty("Type", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;
        return properties;
    }

    /// <summary>
    /// Writes Stamp then Type as strings, with WriteString emitting JSON null for either one if it
    /// is null.
    /// </summary>
    void MasterInfoSerializeHandler(Utf8JsonWriter writer, MasterInfo value)
    {
        writer.WriteStartObject();
        writer.WriteString(PropName_Stamp, value.Stamp);
        writer.WriteString(PropName_Type, value.Type);

        writer.WriteEndObject();
    }

    /// <summary>
    /// Parameter metadata whose Position values must line up with the args indexes used by the
    /// MasterInfo creator; swapping them would put Stamp into Type.
    /// </summary>
    private static JsonParameterInfoValues[] MasterInfoCtorParamInit() => new JsonParameterInfoValues[]
    {
        new()
        {
            // IsMemberInitializer marks these as init-only members set in an object initializer
            // rather than real constructor parameters, and the names must match the property names
            // for JSON values to bind.
            Name = "Stamp",
            ParameterType = typeof(string),
            Position = 0,
            IsNullable = false,
            IsMemberInitializer = true,
        },
        new()
        {
            Name = "Type",
            ParameterType = typeof(string),
            Position = 1,
            IsNullable = false,
            IsMemberInitializer = true,
        },
    };
}
/// <summary>Provides a strongly-typed <see cref="JsonTypeInfo{T}"/> for &quot;<see cref="MasterInfo[]"/>&quot;.</summary>
public partial class UnicJsonContext
{
    /// <remarks>
    /// Defines the source-generated JsonTypeInfo for <see cref="MasterInfo[]"/>.
    /// </remarks>
    public JsonTypeInfo<MasterInfo[]> MasterInfoArray => _MasterInfoArray ?? (_MasterInfoArray = (JsonTypeInfo<MasterInfo[]>)Options.GetTypeInfo(typeof(MasterInfo[])));

    /// <summary>
    /// Builds array metadata for MasterInfo[] with the same converter check and resolver stamping
    /// as the single-object case.
    /// </summary>
    private JsonTypeInfo<MasterInfo[]> Create_MasterInfoArray(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<MasterInfo[]>(options, out JsonTypeInfo<MasterInfo[]> jsonTypeInfo))
        {
            // No ObjectCreator is needed because CreateArrayInfo lets the serializer build the
            // array itself from the elements it reads.
            var arrayInfo = new JsonCollectionInfoValues<MasterInfo[]>
            {
                ObjectCreator = null,
                SerializeHandler = MasterInfoArraySerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateArrayInfo<MasterInfo>(options, arrayInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Writes a null array as JSON null, an empty array as [], and otherwise each element through
    /// MasterInfoSerializeHandler in index order.
    /// </summary>
    void MasterInfoArraySerializeHandler(Utf8JsonWriter writer, MasterInfo[] value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();
        for (int i = 0; i < value.Length; i++)
        {
            MasterInfoSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }
}
/// <summary>Provides a strongly-typed <see cref="JsonTypeInfo{T}"/> for &quot;<see cref="ReaderConnection"/>&quot;.</summary>
public partial class UnicJsonContext
{
    /// <remarks>
    /// Defines the source-generated JsonTypeInfo for <see cref="ReaderConnection"/>.
    /// </remarks>
    public JsonTypeInfo<ReaderConnection> ReaderConnection => _ReaderConnection ?? (_ReaderConnection = (JsonTypeInfo<ReaderConnection>)Options.GetTypeInfo(typeof(ReaderConnection)));

    /// <summary>
    /// ReaderConnection is an enum, so it gets value metadata backed by the enum converter from
    /// JsonMetadataServices instead of object metadata.
    /// </summary>
    private JsonTypeInfo<ReaderConnection> Create_ReaderConnection(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<ReaderConnection>(options, out JsonTypeInfo<ReaderConnection> jsonTypeInfo))
        {
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<ReaderConnection>(options, JsonMetadataServices.GetEnumConverter<ReaderConnection>(options));
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
/// <summary>Provides a strongly-typed <see cref="JsonTypeInfo{T}"/> for &quot;<see cref="TransponderInfo"/>&quot;.</summary>
public partial class UnicJsonContext
{
    /// <remarks>
    /// Defines the source-generated JsonTypeInfo for <see cref="TransponderInfo"/>.
    /// </remarks>
    public JsonTypeInfo<TransponderInfo> TransponderInfo => _TransponderInfo ?? (_TransponderInfo = (JsonTypeInfo<TransponderInfo>)Options.GetTypeInfo(typeof(TransponderInfo)));

    /// <summary>
    /// Follows the MasterInfo pattern with five init-only strings: the creator maps args[0] through
    /// args[4] to Uid, TransponderType, Description, Chip and ChipVersion, so its parameter
    /// metadata must use those same positions.
    /// </summary>
    private JsonTypeInfo<TransponderInfo> Create_TransponderInfo(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<TransponderInfo>(options, out JsonTypeInfo<TransponderInfo> jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<TransponderInfo>
            {
                ObjectCreator = null!,
                ObjectWithParameterizedConstructorCreator = (args) => new TransponderInfo()
                {
                  Uid = ((string)args[0]),
                  TransponderType = ((string)args[1]),
                  Description = ((string)args[2]),
                  Chip = ((string)args[3]),
                  ChipVersion = ((string)args[4])
                },
PropertyMetadataInitializer = (_) => TransponderInfoPropInit(options),
ConstructorParameterMetadataInitializer = TransponderInfoCtorParamInit,
ConstructorAttributeProviderFactory = static () => typeof(TransponderInfo).GetConstructor( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = TransponderInfoSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<TransponderInfo>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // The resolver is stamped whether the type info came from a custom converter or was built
        // here.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
