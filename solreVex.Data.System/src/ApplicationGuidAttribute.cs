using System;

[assembly: solreVex.Data.System.ApplicationGuid("ca1e38f3-655d-4dea-8288-d724a9b4e8db")]

namespace solreVex.Data.System;

/// <summary>
/// The application's own identifier, from which EncryptionService derives its key together with the
/// database seed.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public sealed class ApplicationGuidAttribute : Attribute
{
    public ApplicationGuidAttribute(string value)
    {
        Value = value;
    }

    public string Value { get; }
}
