namespace solreVex.Data.Aeos
{
    /// <summary>
    /// AEOS 2024 queries.
    /// This class contains the queries specific to AEOS 2024 edition.
    /// </summary>
    class V2024Queries : Queries
    {
    }
}
