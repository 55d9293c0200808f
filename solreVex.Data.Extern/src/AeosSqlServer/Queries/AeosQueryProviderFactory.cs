/*
 * Picks the query provider subclass from an AEOS version string of the form "major.minor", and
 * throws NotSupportedException for anything it cannot map.
 */
using System;

namespace solreVex.Data.Extern.AeosSqlServer.Queries;
internal static class AeosQueryProviderFactory {
    public static AeosAbstractQueryProvider GetQueryProvider(string dataBaseVersion) {
        // Requires exactly two integer parts: "2024.1" passes, while "2023.2.1" or "?" throw.
        string[] versionParts = dataBaseVersion.Split('.');
        if(versionParts.Length != 2 
            || !int.TryParse(versionParts[0], out int major) 
            || !int.TryParse(versionParts[1], out int minor)) {
            throw new NotSupportedException($"The dataBase version '{dataBaseVersion}' is not supported.");
        }
        // 2022 and 2023.1 map to V2022, 2023.2 and 2024 map to V2024, and 2025 and 2026 map to
        // V2025; the minor part is checked only for 2023.
        return major switch {
            2022 => new AeosV2022QueryProvider(),
            2023 => minor switch {
                1 => new AeosV2022QueryProvider(),
                2 => new AeosV2024QueryProvider(),
                _ => throw new NotSupportedException($"The AEOS database version '{dataBaseVersion}' is not supported.")
            },
            2024 => new AeosV2024QueryProvider(),
            2025 or 2026 => new AeosV2025QueryProvider(),
            _ => throw new NotSupportedException($"The AEOS database version '{dataBaseVersion}' is not supported.")
        };
    }
}
