/*
 * Version-specific providers: V2022 replaces only the picture join, while V2024 and V2025 use the
 * base SQL unchanged.
 */
namespace solreVex.Data.Extern.AeosSqlServer.Queries;

internal class AeosV2022QueryProvider : AeosAbstractQueryProvider {

    /// <summary>
    /// For these versions the picture table is matched by its id and type columns instead of
    /// carrierobjectid and picturetype.
    /// </summary>
    public override string GetPictureJoin() {
        return $"""
            LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[{AeosConstants.TBL_PICTURE}] AS [{AeosConstants.TBL_ALIAS_PICTURE}] ON
                [{AeosConstants.TBL_ALIAS_PICTURE}].[id] = [{AeosConstants.TBL_CARRIER}].[{AeosConstants.PRIMARY_KEY}] AND
                [{AeosConstants.TBL_ALIAS_PICTURE}].[type] = 1

            """;
    }
}

internal class AeosV2024QueryProvider : AeosAbstractQueryProvider {
}

internal class AeosV2025QueryProvider : AeosAbstractQueryProvider {
}
