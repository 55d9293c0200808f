namespace solreVex.Data.Aeos
{
    /// <summary>
    /// AEOS 2025 queries.
    /// This class contains the queries specific to AEOS 2025 edition.
    /// </summary>
    class V2025Queries : Queries
    {
    }
}
