/*
 * Holds the schema, table, alias, column, stored procedure and prefix names that query providers
 * splice into SQL text; the 2022 picture join, for example, wraps several of them in square
 * brackets to form names such as [dbo].[picture].
 */
namespace solreVex.Data.Aeos
{
    /// <summary>
    ///     Provides all relevant constants for database operations.
    /// </summary>
    internal static class Const
    {

        #region Tables, columns and primary keys

        /// <summary>
        /// Serves as the schema half of two-part table names, so changing it moves table references
        /// built from it, such as the picture join's table.
        /// </summary>
        internal const string SCHEMA_NAME = "dbo";


        // Tables
        internal const string TBL_CARRIER = "carrier";
        /// <summary>
        /// The 2022 picture join selects from this table and matches its id column to the carrier
        /// table's objectid, keeping only rows whose type is 1.
        /// </summary>
        internal const string TBL_PICTURE = "picture";
        internal const string TBL_DEPARTMENT = "department";


        // Primary keys
        internal const string PRIMARY_KEY = "objectid";


        // Main columns
        internal const string COL_DEPARTEMENT = "departement";
        internal const string COL_PICTURE = "picture";
        internal const string COL_CONTACT_TITLE = "contact_title";
        internal const string COL_CONTACT_INITIALS = "contact_initials";
        internal const string COL_CONTACT_LASTNAME = "contact_lastname";
        internal const string COL_CONTACT_PHONE = "contact_phonenumber";
        internal const string COL_CONTACT_EMAIL = "contact_email";
        internal const string COL_TOKEN_VALUE = "badgenumber";
        internal const string COL_TOKEN_TYPE = "identifiertype";
        internal const string COL_TOKEN_ASSIGNMENT = "identifierobjectid";
        internal const string COL_PERSONNEL_NO = "personnelnr";
        internal const string COL_IDENTIFICATION = "identification";
        internal const string COL_LICENSE_NO = "licencenumber";
        internal const string COL_CARRIER_TYPE = "carriertype";
        internal const string COL_C_TYPE = "ctype";


        // Table Aliases
        internal const string TBL_ALIAS_TOKEN = "ext_badge";
        internal const string TBL_ALIAS_TOKEN_ASSIGNMENT = "ext_tokenassignment";
        internal const string TBL_ALIAS_IDENTIFIER_TYPE = "ext_identifiertype";
        internal const string TBL_ALIAS_CONTACT = "ext_contact";
        internal const string TBL_ALIAS_DEPARTMENT = "ext_department";
        internal const string TBL_ALIAS_FREE_FIELD = "ext_freefield";
        /// <summary>
        /// The picture join names its table only through this alias, so one edit here changes both
        /// the AS clause and the ON conditions together.
        /// </summary>
        internal const string TBL_ALIAS_PICTURE = "ext_picture";
        

        // Stored procedure names
        internal const string SP_AEOS_VERSION = "aeos_version";


        // Free field name prefix
        internal const string FREE_FIELD_PREFIX = "_FF_";

        #endregion

    }
}
