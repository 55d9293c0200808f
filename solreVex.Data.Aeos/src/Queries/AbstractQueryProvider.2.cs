namespace solreVex.Data.Aeos.Queries;

/// <summary>
/// Implementation of `AbstractQueryProvider` for AEOS client dbVersion 2022.x
/// </summary>
internal class V2022QueryProvider : AbstractQueryProvider
{
    /// <summary>
    /// Joins the picture row whose id equals the carrier's objectid and whose type is 1; LEFT JOIN
    /// keeps carriers that have no such picture.
    /// </summary>
    public override string GetPictureJoin() =>
        "LEFT JOIN [" + Const.SCHEMA_NAME + "].[" + Const.TBL_PICTURE + "] AS [" + Const.TBL_ALIAS_PICTURE + "] ON\r\n" +
        "    [" + Const.TBL_ALIAS_PICTURE + "].[id] = [" + Const.TBL_CARRIER + "].[" + Const.PRIMARY_KEY + "] AND\r\n" +
        "    [" + Const.TBL_ALIAS_PICTURE + "].[type] = 1\r\n";
}

/// <summary>
/// Implementation of `AbstractQueryProvider` for AEOS client dbVersion 2023.2.x and 2024.1.x
/// </summary>
internal class V2024QueryProvider : AbstractQueryProvider
{
}

/// <summary>
/// Implementation of `AbstractQueryProvider` for AEOS client dbVersion 2025.1.x
/// </summary>
internal class V2025QueryProvider : AbstractQueryProvider
{
}
