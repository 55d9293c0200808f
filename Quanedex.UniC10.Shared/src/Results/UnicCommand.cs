/*
 * Holds a function name with its arguments, and ToString renders them as "Name(1, abc)".
 */
using System.Text.Json.Serialization;

namespace Quanedex.UniC10.Shared.Results;

public class UnicCommand 
{
    public string FunctionName { get; set; } = "";
    public object[] Parameters { get; set; } = [];

    public override string ToString() => $"{FunctionName}({string.Join( ", ", Parameters )})";
}
