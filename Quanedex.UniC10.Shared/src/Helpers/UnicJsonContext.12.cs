/*
 * Supplies System.Text.Json metadata and direct writers to the UnicJsonContext resolver for
 * UnicResult objects with string or string[] payloads and for sequences of UserInput, VarData and
 * strings. Each public typed property resolves its JsonTypeInfo once through Options.GetTypeInfo
 * and caches it in a backing field. A Create_ method builds that info. It defers to a converter
 * registered at runtime when one exists; otherwise it assembles object or collection metadata from
 * the creator, property and parameter initializers below, then tags the result with this context
 * as its originating resolver. Writing can go through the handlers, which emit JSON directly with
 * Utf8JsonWriter, while reading gathers the five result values by position and builds the object
 * through its init members.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Quanedex.UniC10.Shared.Results;
using Quanedex.UniC10.Shared.DataStructures;
using System.IO.Ports;

namespace Quanedex.UniC10.Shared.Helpers
{
    public partial class UnicJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a UnicResult&lt;string[]&gt; as one JSON object with keys in a fixed order:
        /// StatusCode, IsSuccess, StatusMessage, Command, then Data. The four scalar fields are
        /// written inline under the PropName_ keys, while Data goes to StringArraySerializeHandler
        /// because an array needs its own start and end tokens. value is read without a null check,
        /// so a null result fails at the first member access.
        /// </summary>
        private void UnicResultStringArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Quanedex.UniC10.Shared.Results.UnicResult<string[]> value)
        {
            writer.WriteStartObject();
            writer.WriteNumber(PropName_StatusCode, value.StatusCode);
            writer.WriteBoolean(PropName_IsSuccess, value.IsSuccess);
            writer.WriteString(PropName_StatusMessage, value.StatusMessage);
            writer.WriteString(PropName_Command, value.Command);
            // The key is written on its own first so that the nested handler's output becomes that
            // key's value; swapping these two lines would put a value with no property name inside
            // an object, which Utf8JsonWriter rejects.
            writer.WritePropertyName(PropName_Data);
            StringArraySerializeHandler(writer, value.Data);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the five values gathered when reading a UnicResult&lt;string[]&gt;. Position
        /// is the index into the args array handed to the parameterized creator, so the Data array
        /// lands in slot 4. IsMemberInitializer true means each value is applied through an init
        /// member rather than a real constructor parameter. Only Data is marked nullable, so a null
        /// Data array is the one null this metadata declares acceptable.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] UnicResultStringArrayCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                // Name ties this slot to the StatusCode member, so the incoming StatusCode value
                // is stored at args[0].
                Name = "StatusCode",
                ParameterType = typeof(int),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "IsSuccess",
                ParameterType = typeof(bool),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "StatusMessage",
                ParameterType = typeof(string),
                Position = 2,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "Command",
                ParameterType = typeof(string),
                Position = 3,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "Data",
                ParameterType = typeof(string[]),
                Position = 4,
                IsNullable = true,
                IsMemberInitializer = true,
            }
        };
        /// <summary>
        /// Resolves the UnicResult&lt;string&gt; metadata through Options.GetTypeInfo on first
        /// access and stores it in _UnicResultString; later reads return the stored instance
        /// without another lookup. The cast is needed because GetTypeInfo returns the untyped
        /// JsonTypeInfo.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Quanedex.UniC10.Shared.Results.UnicResult<string>> UnicResultString
        {
            get => _UnicResultString ?? (_UnicResultString = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Quanedex.UniC10.Shared.Results.UnicResult<string>>)Options.GetTypeInfo(typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>)));
        }

        /// <summary>
        /// Builds the UnicResult&lt;string&gt; metadata for the given options. If
        /// TryGetTypeInfoForRuntimeCustomConverter finds a converter registered at runtime for the
        /// type, that info is kept and none of the object metadata below is built. Otherwise the
        /// info is assembled from the creator, the property and parameter initializers and the
        /// serialize handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Quanedex.UniC10.Shared.Results.UnicResult<string>> Create_UnicResultString(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Quanedex.UniC10.Shared.Results.UnicResult<string>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Quanedex.UniC10.Shared.Results.UnicResult<string>> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Quanedex.UniC10.Shared.Results.UnicResult<string>>
                {
                    // With no parameterless creator, reading JSON always goes through
                    // ObjectWithParameterizedConstructorCreator. The deserializer fills args using
                    // the positions from UnicResultStringCtorParamInit, and the object is then
                    // built in one step through its init members. For example,
                    // {"StatusCode":3,"IsSuccess":false,...} yields args[0]=3 and args[1]=false
                    // before any object exists.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::Quanedex.UniC10.Shared.Results.UnicResult<string>
                    {
                        // The casts require args to hold boxed values of exactly the declared
                        // types in this order. Data is cast to string? because its slot may hold
                        // null, unlike the other four.
                        StatusCode = (int)args[0],
                        IsSuccess = (bool)args[1],
                        StatusMessage = (string)args[2],
                        Command = (string)args[3],
                        Data = (string?)args[4]
                    },
                    PropertyMetadataInitializer = _ => UnicResultStringPropInit(options),
                    ConstructorParameterMetadataInitializer = UnicResultStringCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = UnicResultStringSerializeHandler
                };

                // CreateObjectInfo turns the collected delegates and initializers into the typed
                // JsonTypeInfo for these options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Quanedex.UniC10.Shared.Results.UnicResult<string>>(options, objectInfo);
                // A null NumberHandling sets no per-type override, so the number handling
                // configured on the options applies to StatusCode.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both paths, including when a runtime converter's info was found, so
            // every info this method returns reports this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds the five property descriptors for UnicResult&lt;string&gt; in the same order as
        /// the constructor parameters: StatusCode, IsSuccess, StatusMessage, Command, Data. The
        /// array length 5 must equal the number of descriptors assigned below. Adding a member
        /// means growing the array and adding both a descriptor here and a parameter in
        /// UnicResultStringCtorParamInit.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] UnicResultStringPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                // Each descriptor's Getter casts the boxed object back to UnicResult<string> to
                // read the member. Its Setter throws InvalidOperationException because the members
                // are init-only, so values reach a new object only through the parameterized
                // creator. AttributeProviderFactory finds the property by name, type and binding
                // flags via reflection so that its attributes can be read.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>),
                Converter = null,
                Getter = static obj => ((global::Quanedex.UniC10.Shared.Results.UnicResult<string>)obj).StatusCode,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StatusCode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>).GetProperty("StatusCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo turns the descriptor into a JsonPropertyInfo bound to these
            // options.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // The IsSuccess descriptor is typed bool, so, like StatusCode, it gets no nullability
            // flags, unlike the string members that follow.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>),
                Converter = null,
                Getter = static obj => ((global::Quanedex.UniC10.Shared.Results.UnicResult<string>)obj).IsSuccess,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "IsSuccess",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>).GetProperty("IsSuccess", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // The StatusMessage descriptor is typed string; its nullability is adjusted on the
            // created info right after.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>),
                Converter = null,
                Getter = static obj => ((global::Quanedex.UniC10.Shared.Results.UnicResult<string>)obj).StatusMessage,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StatusMessage",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>).GetProperty("StatusMessage", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Declares StatusMessage non-nullable for both reading and writing. When the options
            // enforce nullable annotations, a null StatusMessage on either side raises an error
            // instead of passing through as JSON null.
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // Command gets the same treatment as StatusMessage: a string descriptor followed by
            // IsGetNullable and IsSetNullable set to false.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>),
                Converter = null,
                Getter = static obj => ((global::Quanedex.UniC10.Shared.Results.UnicResult<string>)obj).Command,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "Command",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>).GetProperty("Command", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            // The same non-null rule applies to Command. Data below keeps the default flags, which
            // is what allows it to be null.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // The Data descriptor is typed string to match UnicResult<string>. It is the only
            // string member whose nullability flags are left untouched.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>),
                Converter = null,
                Getter = static obj => ((global::Quanedex.UniC10.Shared.Results.UnicResult<string>)obj).Data,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "Data",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Quanedex.UniC10.Shared.Results.UnicResult<string>).GetProperty("Data", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            return properties;
        }
        /// <summary>
        /// Direct writer for UnicResult&lt;string&gt;. It uses the same key order as the string[]
        /// handler, but Data is a plain string written with WriteString rather than through a
        /// nested handler. value itself is dereferenced without a null check.
        /// </summary>
        private void UnicResultStringSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Quanedex.UniC10.Shared.Results.UnicResult<string> value)
        {
            writer.WriteStartObject();
            writer.WriteNumber(PropName_StatusCode, value.StatusCode);
            writer.WriteBoolean(PropName_IsSuccess, value.IsSuccess);
            writer.WriteString(PropName_StatusMessage, value.StatusMessage);
            writer.WriteString(PropName_Command, value.Command);
            // WriteString writes a null Data string as a JSON null, giving "Data":null, so the key
            // is always present in the output.
            writer.WriteString(PropName_Data, value.Data);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Parameter slots for UnicResult&lt;string&gt;. They are identical to
        /// UnicResultStringArrayCtorParamInit except that Data is typed string. Positions 0 to 4
        /// must keep matching the args indices read by the creator in Create_UnicResultString, and
        /// Data stays the only nullable slot.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] UnicResultStringCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "StatusCode",
                ParameterType = typeof(int),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "IsSuccess",
                ParameterType = typeof(bool),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "StatusMessage",
                ParameterType = typeof(string),
                Position = 2,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "Command",
                ParameterType = typeof(string),
                Position = 3,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "Data",
                ParameterType = typeof(string),
                Position = 4,
                IsNullable = true,
                IsMemberInitializer = true,
            }
        };
        /// <summary>
        /// Cached metadata for IEnumerable&lt;UserInput&gt;, resolved once through the options in
        /// the same way as UnicResultString.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput>> IEnumerableUserInput
        {
            get => _IEnumerableUserInput ?? (_IEnumerableUserInput = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput>)));
        }

        /// <summary>
        /// Builds collection metadata for IEnumerable&lt;UserInput&gt;. It defers to a runtime
        /// converter when one is registered; otherwise it pairs CreateIEnumerableInfo with
        /// IEnumerableUserInputSerializeHandler for writing.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput>> Create_IEnumerableUserInput(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput>>? jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput>>
                {
                    // No creator is given for this interface type; the serialize handler is the
                    // only delegate supplied.
                    ObjectCreator = null,
                    SerializeHandler = IEnumerableUserInputSerializeHandler
                };

                // The second type argument names UserInput as the element type of the collection
                // metadata.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput>, global::Quanedex.UniC10.Shared.DataStructures.UserInput>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // The context is attached on both paths, matching the object case above.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes a UserInput sequence as a JSON array, passing each element to
        /// UserInputSerializeHandler. A null sequence becomes the literal null and an empty one
        /// becomes []. The foreach enumerates the sequence once, so a lazy query runs once per
        /// write.
        /// </summary>
        private void IEnumerableUserInputSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.UserInput> value)
        {
            // The null check comes before WriteStartArray, so a null sequence produces null rather
            // than an opened array.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (global::Quanedex.UniC10.Shared.DataStructures.UserInput element in value)
            {
                UserInputSerializeHandler(writer, element);
            }

            writer.WriteEndArray();
        }
        /// <summary>
        /// Cached metadata for IEnumerable&lt;VarData&gt;, using the same lazy pattern.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>> IEnumerableVarData
        {
            get => _IEnumerableVarData ?? (_IEnumerableVarData = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>)));
        }

        /// <summary>
        /// Has the same shape as Create_IEnumerableUserInput, with VarData as the element type and
        /// IEnumerableVarDataSerializeHandler as the writer.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>> Create_IEnumerableVarData(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>>? jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>>
                {
                    ObjectCreator = null,
                    SerializeHandler = IEnumerableVarDataSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData>, global::Quanedex.UniC10.Shared.DataStructures.VarData>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// A null sequence is written as null; otherwise the output is an array whose elements are
        /// written by VarDataSerializeHandler in enumeration order.
        /// </summary>
        private void IEnumerableVarDataSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<global::Quanedex.UniC10.Shared.DataStructures.VarData> value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (global::Quanedex.UniC10.Shared.DataStructures.VarData element in value)
            {
                VarDataSerializeHandler(writer, element);
            }

            writer.WriteEndArray();
        }
        /// <summary>
        /// Cached metadata for IEnumerable&lt;string&gt;.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::System.String>> IEnumerableString
        {
            get => _IEnumerableString ?? (_IEnumerableString = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::System.String>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::System.String>)));
        }

        /// <summary>
        /// Follows the same collection pattern. There is no per-element handler because the writer
        /// emits strings itself.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::System.String>> Create_IEnumerableString(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<global::System.String>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::System.String>>? jsonTypeInfo))
            {
                var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<global::System.String>>
                {
                    ObjectCreator = null,
                    SerializeHandler = IEnumerableStringSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<global::System.String>, global::System.String>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes one array element per string with WriteStringValue. A null element becomes a JSON
        /// null in place, so ["a", null] is written as ["a",null], and a null sequence becomes
        /// null.
        /// </summary>
        private void IEnumerableStringSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<global::System.String> value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            foreach (global::System.String element in value)
            {
                writer.WriteStringValue(element);
            }

            writer.WriteEndArray();
        }
        /// <summary>
        /// Cached metadata for List&lt;UidConverter&gt;, resolved through Options.GetTypeInfo on
        /// first access and kept in _ListUidConverter.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::Quanedex.UniC10.Shared.DataStructures.UidConverter>> ListUidConverter
        {
            get => _ListUidConverter ?? (_ListUidConverter = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.List<global::Quanedex.UniC10.Shared.DataStructures.UidConverter>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::Quanedex.UniC10.Shared.DataStructures.UidConverter>)));
        }
    }
}
