/*
 * Names of the AEOS schema, tables, columns and table aliases that the query providers and import
 * helpers put into their SQL text. Keeping them here keeps the SQL fragments in step with one
 * another.
 */
namespace solreVex.Data.Extern.AeosSqlServer;
internal static class AeosConstants {
    internal const string SCHEMA_NAME = "dbo";
    internal const string TBL_CARRIER = "carrier";
    internal const string TBL_PICTURE = "picture";
    internal const string TBL_DEPARTMENT = "department";
    /// <summary>
    /// Key column of carrier, department, token and identifiertype in the join conditions; the keys
    /// query also returns carrier ids under this name.
    /// </summary>
    internal const string PRIMARY_KEY = "objectid";

    //fields
    internal const string COL_DEPARTEMENT = "departement";
    internal const string COL_PICTURE = "picture";
    internal const string COL_CONTACT_TITLE = "contact_title";
    internal const string COL_CONTACT_INITIALS = "contact_initials";
    internal const string COL_CONTACT_LASTNAME = "contact_lastname";
    internal const string COL_CONTACT_PHONE = "contact_phonenumber";
    internal const string COL_CONTACT_EMAIL = "contact_email";
    /// <summary>
    /// GetBadgeNumberColValue compares DataSource column names against this value to find the badge
    /// column.
    /// </summary>
    internal const string COL_TOKEN_VALUE = "badgenumber";
    internal const string COL_TOKEN_TYPE = "identifiertype";
    internal const string COL_TOKEN_ASSIGNMENT = "identifierobjectid";

    // import fields
    internal const string COL_PERSONNEL_NO = "personnelnr";
    internal const string COL_IDENTIFICATION = "identification";
    /// <summary>
    /// Source row column read by BuildImportDataRow; the import table's matching column is spelled
    /// licensenumber in GetImportInsert.
    /// </summary>
    internal const string COL_LICENSE_NO = "licencenumber";
    internal const string COL_CARRIER_TYPE = "carriertype";
    internal const string COL_C_TYPE = "ctype";

    //aliases
    internal const string TBL_ALIAS_TOKEN = "ext_badge";
    internal const string TBL_ALIAS_TOKEN_ASSIGNMENT = "ext_tokenassignment";
    internal const string TBL_ALIAS_IDENTIFIER_TYPE = "ext_identifiertype";
    internal const string TBL_ALIAS_CONTACT = "ext_contact";
    internal const string TBL_ALIAS_DEPARTMENT = "ext_department";
    internal const string TBL_ALIAS_FREE_FIELD = "ext_freefield";
    internal const string TBL_ALIAS_PICTURE = "ext_picture";
    /// <summary>
    /// Key looked up in systemproperty to read the database version string.
    /// </summary>
    internal const string SP_AEOS_VERSION = "aeos_version";
    /// <summary>
    /// Row columns whose names start with this prefix are sent as free fields, with the prefix
    /// removed to get the field name.
    /// </summary>
    internal const string FREE_FIELD_PREFIX = "_FF_";
}
