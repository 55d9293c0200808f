/*
 * Turns a command into a call on Encoder and returns the object that is sent back to the client.
 * The command carries a function name and an untyped parameter array. Known names convert their
 * positional parameters with ConvertParam, which accepts already typed values, JsonElement
 * payloads or values that Convert can change. Unknown names fall back to reflection over Encoder's
 * public methods. Operations without a return value are wrapped in a success UnicResult, so they
 * still yield a reply.
 */
using System.Reflection;
using System.Text.Json;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Direct.Helpers;

public static class EncoderExtensions
{
	public static object? ExecCommand(this Encoder encoder, UnicCommand command)
	{
		object[] param = command.Parameters;
		string function = command.FunctionName;

		// Cases are matched by nameof, so renaming an Encoder member also changes the function
		// name clients must send. Required parameters are indexed directly, so a short array
		// throws IndexOutOfRangeException. Optional trailing values get defaults: ConnectReader
		// with two parameters uses baud 0, stop bits 0, data bits 255 and parity 0.
		// GetRegisteredReaderNames with none uses true, and SyncCode with one uses false.
		return function switch
		{
			nameof(Encoder.GetComPorts) => encoder.GetComPorts(),
			nameof(Encoder.GetPcscDevices) => encoder.GetPcscDevices(),
			nameof(Encoder.ConvertUid) => encoder.ConvertUid(
				ConvertParam<UidConverter>(param[0]),
				ConvertParam<string>(param[1])
			),
			nameof(Encoder.GetDllVersion) => encoder.GetDllVersion(),
			nameof(Encoder.ConnectReader) => encoder.ConnectReader(
				ConvertParam<string>(param[0]),
				ConvertParam<byte>(param[1]),
				(uint)(param.Length > 2 ? ConvertParam<uint>(param[2]) : 0),
				(System.IO.Ports.StopBits)(param.Length > 3 ? ConvertParam<System.IO.Ports.StopBits>(param[3]) : 0),
				param.Length > 4 ? ConvertParam<byte>(param[4]) : (byte)255,
				(System.IO.Ports.Parity)(param.Length > 5 ? ConvertParam<System.IO.Ports.Parity>(param[5]) : 0)
			),
			nameof(Encoder.IsPcscReader) => encoder.IsPcscReader(ConvertParam<string>(param[0])),
			nameof(Encoder.DisconnectReader) => Execute(() => encoder.DisconnectReader(), "DisconnectReader", "Reader disconnected."),
			nameof(Encoder.CheckReaderConnection) => encoder.CheckReaderConnection(),
			nameof(Encoder.GetConnectedComPort) => encoder.GetConnectedComPort(),
			nameof(Encoder.GetRegisteredReaderNames) => encoder.GetRegisteredReaderNames(param.Length == 0 || ConvertParam<bool>(param[0])),
			nameof(Encoder.ClearRegistration) => Execute(() => encoder.ClearRegistration(), "ClearRegistration", "Registration cleared."),
			nameof(Encoder.CheckRegistration) => encoder.CheckRegistration(),
			nameof(Encoder.SetLanguage) => Execute(() => encoder.SetLanguage(ConvertParam<string>(param[0])), "SetLanguage", "Language set."),
			nameof(Encoder.GetCustomerCode) => encoder.GetCustomerCode(),
			nameof(Encoder.SearchCards) => encoder.SearchCards(
				ConvertParam<string>(param[0]),
				ConvertParam<bool>(param[1])
			),
			nameof(Encoder.PrepareCoding) => encoder.PrepareCoding(
				ConvertParam<string[]>(param[0])
			),
			nameof(Encoder.AnalyzeCodingMask) => encoder.AnalyzeCodingMask(
				ConvertParam<string[]>(param[0])
			),
			nameof(Encoder.ReadLegicMaster) => encoder.ReadLegicMaster(),
			nameof(Encoder.ReadLegicMasterMemory) => encoder.ReadLegicMasterMemory(),
			nameof(Encoder.CheckLegicMasters) => encoder.CheckLegicMasters(),
			nameof(Encoder.ReadLegicAdvantStamp) => encoder.ReadLegicAdvantStamp(
				ConvertParam<int>(param[0])
			),
			nameof(Encoder.SyncCode) => encoder.SyncCode(
				ConvertParam<CodingData>(param[0]),
				param.Length > 1 && ConvertParam<bool>(param[1])
			),
			nameof(Encoder.AbortCoding) => encoder.AbortCoding(),
			nameof(Encoder.GetCodingState) => encoder.GetCodingState(),
			nameof(Encoder.LoadReadDefinition) => encoder.LoadReadDefinition(
				ConvertParam<string>(param[0])
			),
			nameof(Encoder.ReadCard) => encoder.ReadCard(),
			nameof(Encoder.GetReaderSn) => encoder.GetReaderSn(),
			nameof(Encoder.GetLoadedCommissionTransType) => encoder.GetLoadedCommissionTransType(),
			nameof(Encoder.LoadedCommissionFiles) => encoder.LoadedCommissionFiles,
			nameof(Encoder.EstimatedCodingSteps) => encoder.EstimatedCodingSteps,
			nameof(Encoder.ReaderConnected) => encoder.ReaderConnected,
			nameof(Encoder.ReaderComPort) => encoder.ReaderComPort,
			nameof(Encoder.LoadedTransponderTypes) => encoder.LoadedTransponderTypes,
			_ => FallbackReflectionInvoke(encoder, command)
		};
	}

	/// <summary>
	/// The checks run in order: null gives default (false, 0 or null), an exact type match is
	/// returned unchanged, and JsonElement payloads are read by target type.
	/// </summary>
	private static T? ConvertParam<T>(object? param)
	{
		if (param is null)
		{
			return default;
		}
		if (param is T tvalue)
		{
			return tvalue;
		}

		if (param is JsonElement jsonProp)
		{
			if (typeof(T) == typeof(string))
			{
				// A JSON null string becomes an empty string instead of null.
				return (T)(object)(jsonProp.GetString() ?? "");
			}
			if (typeof(T) == typeof(bool))
			{
				return (T)(object)jsonProp.GetBoolean();
			}
			if (typeof(T) == typeof(byte))
			{
				return (T)(object)jsonProp.GetByte();
			}
			if (typeof(T) == typeof(int))
			{
				return (T)(object)jsonProp.GetInt32();
			}
			if (typeof(T) == typeof(uint))
			{
				return (T)(object)jsonProp.GetUInt32();
			}
			// Enums arrive from JSON as integers, so a value of 1 becomes the enum member whose
			// numeric value is 1.
			if (typeof(T).IsEnum)
			{
				return (T)Enum.ToObject(typeof(T), jsonProp.GetInt32());
			}

			// Other types, such as CodingData or arrays, are deserialized from the element as a
			// whole.
			return JsonSerializer.Deserialize<T>(jsonProp);
		}

		if (typeof(T).IsEnum)
		{
			// Values that are not JSON are converted to an enum through Int32, so a long 2 becomes
			// the member with value 2.
			return (T)Enum.ToObject(typeof(T), Convert.ToInt32(param));
		}

		// Any enumerable can supply a string array: null items are skipped and the rest are turned
		// into strings with ToString.
		if (typeof(T) == typeof(string[]) && param is System.Collections.IEnumerable enumerable)
		{
			List<string> strings = [];
			foreach (var item in enumerable)
			{
				if (item is not null)
				{
					strings.Add(item.ToString()!);
				}
			}
			return (T)(object)strings.ToArray();
		}

		// The last case relies on IConvertible, so a long 5 becomes an int 5; types that cannot be
		// converted throw here.
		return (T?)Convert.ChangeType(param, typeof(T));
	}

	/// <summary>
	/// Resolves the public Encoder method by name alone, so overloaded names throw an ambiguity
	/// exception. The number of arguments follows the command: fewer than declared fail on Invoke,
	/// and more than declared fail on the parameter lookup.
	/// </summary>
	private static object? FallbackReflectionInvoke(Encoder encoder, UnicCommand command)
	{
		var wrapper = typeof(Encoder).GetMethod(command.FunctionName);
		if (wrapper is null)
		{
			throw new InvalidOperationException($"The function '{command.FunctionName}' does not exist.");
		}

		object?[] deserializedParams = new object?[command.Parameters.Length];
		ParameterInfo[] wrapperParams = wrapper.GetParameters();
		for (int i = 0; i < command.Parameters.Length; i++)
		{
			Type targetType = wrapperParams[i].ParameterType;
			object? param = command.Parameters[i];

			// Native pointer parameters always receive IntPtr.Zero, whatever the client sent.
			if (targetType == typeof(nint))
			{
				deserializedParams[i] = IntPtr.Zero;
			}
			else if (param is JsonElement je)
			{
				deserializedParams[i] = JsonSerializer.Deserialize(je, targetType);
			}
			else if (targetType.IsEnum)
			{
				deserializedParams[i] = Enum.ToObject(targetType, param!);
			}
			else
			{
				deserializedParams[i] = Convert.ChangeType(param, targetType);
			}
		}

		// Exceptions thrown inside the method come back wrapped in TargetInvocationException.
		object? result = wrapper.Invoke(encoder, deserializedParams);
		if (wrapper.ReturnType == typeof(void))
		{
			return new UnicResult { IsSuccess = true, Command = command.FunctionName, StatusMessage = "OK" };
		}
		return result;
	}

	/// <summary>
	/// Builds the success result only after the action returns, so an exception from the action
	/// propagates to the caller unchanged.
	/// </summary>
	private static UnicResult Execute(Action action, string commandName, string successMessage)
	{
		action();
		return new UnicResult { IsSuccess = true, Command = commandName, StatusMessage = successMessage };
	}
}
