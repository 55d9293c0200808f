/*
 * Holds the outcome of an encoding operation. The constructor sets the success flag and message.
 * The identifiers and missing master tokens can be set only within the assembly.
 */
using Quanedex.UniC10.Shared.DataStructures;

namespace solreVex.Services.Rfid;

public class EncodingResult
{
	public MasterInfo[] MissingMasterTokens { get; internal init; } = [];

	public string Uid { get; internal init; } = "";
	public string CardIdAfterCode { get; internal init; } = "";
	public string CardId { get; internal init; } = "";

	public EncodingResult (bool success, string message)
	{
		Success = success;
		Message = message;
	}

	public bool Success { get; }
	public string Message { get; }
}
