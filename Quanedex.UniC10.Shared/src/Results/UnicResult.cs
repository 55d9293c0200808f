/*
 * Immutable untyped result holding a status code, message and command. A status of 0 means
 * success, and the bool conversion lets callers test the result directly.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Quanedex.UniC10.Shared.Results;

public readonly struct UnicResult
{
    private readonly int _statusCode;
    public int StatusCode
    {
        get => _statusCode;
        // Setting StatusCode also sets IsSuccess, but default(UnicResult) skips init and reads
        // StatusCode 0 with IsSuccess false.
        init
        {
            _statusCode = value;
             IsSuccess = value == 0;
        }
    }
    [IgnoreDataMember]
    public bool IsSuccess { get; init; }
    public string? StatusMessage { get; init; }
    public string? Command { get; init; }

    public static implicit operator bool( UnicResult result ) => result.IsSuccess;
    public override string ToString() => StatusMessage;
}
