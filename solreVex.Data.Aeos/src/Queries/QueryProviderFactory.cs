namespace solreVex.Data.Aeos.Queries;

/// <summary>
///     Factory to select the appropriate `AbstractQueryProvider` by dbVersion.
///     Expects an AEOS dbVersion string of the form "year.minor" like "2025.1" and selects by year + minor.
/// </summary>
internal static class QueryProviderFactory
{
    /// <summary>
    /// Throws NotSupportedException for any version string that isn't exactly two dot-separated
    /// integers, so "2025.1.3" and "2025" are both rejected.
    /// </summary>
    public static AbstractQueryProvider GetQueryProvider(string dataBaseVersion)
    {
        var parts = dataBaseVersion.Split('.');
        if (parts.Length != 2 ||
            !int.TryParse(parts[0], out var year) ||
            !int.TryParse(parts[1], out var minor))
        {
            throw new NotSupportedException($"The dataBase version '{dataBaseVersion}' is not supported.");
        }

        // Minor only matters for 2023: 2023.1 uses the 2022 queries, 2023.2 the 2024 ones, and any
        // other 2023 minor falls through to the unsupported branch.
        return year switch
        {
            2022 => new V2022QueryProvider(),
            2023 when minor == 1 => new V2022QueryProvider(),
            2023 when minor == 2 => new V2024QueryProvider(),
            2024 => new V2024QueryProvider(),
            2025 => new V2025QueryProvider(),
            _ => throw new NotSupportedException(
                $"The AEOS database version '{dataBaseVersion}' is not supported.")
        };
    }
}
