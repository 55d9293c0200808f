namespace Quanedex.UniC10.Shared.DataStructures;

/// <summary>
/// A struct which represents information fetched by user from external databases / OCR / human keyboard. This is
/// passed to <see cref="CodingData.UserInputs"/> member so the XML task definition can access this data
/// by the given <see cref="Name"/> and versions.
/// </summary>
public readonly struct UserInput
{
    /// <summary>
    /// Name of the element. It is used by the XML defined coding scripts to fetch the correct user input.
    /// </summary>
    public string Name { get; init; }


    /// <summary>
    /// The type of the user input. This is used to determine how the XML device scripting should access this
    /// data using the <see cref="Name"/>.
    /// </summary>
    public UserInputType Type { get; init; }


    /// <summary>
    /// The actual value of the user input.
    /// </summary>
    public string Value { get; init; }


    /// <summary>
    /// The data source where the data comes from. This is only for information purposes and has no meaning (yet).
    /// </summary>
    public UserInputSource Source { get; init; }


    /// <summary>
    /// Includes Value verbatim, so anything written with this text exposes the user input.
    /// </summary>
    public override string ToString()
    {
        return $"Name: '{Name}', Type: {Type}, Source: {Source}, Value: {Value}";
    }
}
