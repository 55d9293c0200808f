/*
 * Holds whether encoding is possible, the names of missing masters, any errors and the expected
 * user data; these can be set only within the assembly.
 */
namespace solreVex.Services.Rfid;

public class EncodingStatus
{
    public bool EncodingPossible { get; internal set; } = false;

    public string[] MissingLegicMasters { get; internal set; } = [];

    public string[] Errors { get; internal set; } = [];

    public Dictionary<string, object> ExpectedUserData { get; internal set; } = [];
}
