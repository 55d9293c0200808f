namespace solreVex.Data.Aeos
{
    /// <summary>
    /// AEOS 2023 queries.
    /// This class contains the queries specific to AEOS 2023 edition.
    /// These implementations are used instead of the default.
    /// </summary>
    class V2023Queries : Queries
    {
        /// <summary>
        /// This edition matches pictures on [id] and [type] instead of the default
        /// [carrierobjectid] and [picturetype] columns.
        /// </summary>
        public override string GetPictureJoin()
        {
            return @"LEFT JOIN [dbo].[picture] AS [ext_picture] ON
    [ext_picture].[id] = [carrier].[objectid] AND
    [ext_picture].[type] = 1
";
        }
    }
}
