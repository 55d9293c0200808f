using System;
using System.Linq;

namespace solreVex.Data.Aeos
{
    /// <summary>
    /// Default implementations for all AEOS queries.
    /// This class contains the default implementations of each query
    /// that will be used when no specific version implementation is available.
    /// </summary>
    abstract class Queries
    {
        /// <summary>
        /// Gets the default query for the Badge Number.
        /// </summary>
        /// <returns>Default Badge Number query.</returns>
        public virtual string GetBadgeNumberJoin()
        {
            // Only non-withdrawn assignments to badges with status 1 that are not blocked are
            // joined; a carrier with several such badges yields one row per badge.
            return @"LEFT JOIN [dbo].[tokenassignment] AS [token_assignment] ON
    [token_assignment].[carrierobjectid] = [carrier].[objectid] AND 
    [token_assignment].[withdrawn] = 0
LEFT JOIN [dbo].[token] AS [ext_badge] ON
    [token_assignment].[identifierobjectid] = [ext_badge].[objectid] AND
    [ext_badge].[status] = 1 AND
    [ext_badge].[blocked] = 0
";
        }

        /// <summary>
        /// Gets the default query for the Contact Person.
        /// </summary>
        /// <returns>Default Contact Person query.</returns>
        public virtual string GetContactPersonJoin()
        {
            // Only assignments of type 'C' count as contact persons, and several contacts multiply
            // the carrier rows.
            return @"LEFT JOIN [dbo].[carrier_personassignment] AS [contact_assignment] ON
    [contact_assignment].[carrierobjectid] = [carrier].[objectid] AND
    [contact_assignment].[ptype] = 'C'
LEFT JOIN [dbo].[carrier] AS [ext_contact] ON
    [contact_assignment].[relatedpersonid] = [ext_contact].[objectid]
";
        }

        /// <summary>
        /// Gets the default query for the Department.
        /// </summary>
        /// <returns>Default Department query.</returns>
        public virtual string GetDepartmentJoin()
        {
            return @"LEFT JOIN [dbo].[department] AS [ext_department] ON
    [carrier].[departmentobjectid] = [ext_department].[objectid]
";
        }

        /// <summary>
        /// Gets the default query for the Name of the Free Fields.
        /// </summary>
        /// <returns>Default Name of the Free Fields query.</returns>
        public virtual string GetFreeFieldNameQuery()
        {
            return "SELECT [Name] FROM [dbo].[freefielddefinition]";
        }

        /// <summary>
        /// Gets the default query for the Free Field Data.
        /// </summary>
        /// <param name="fieldName">Free field name.</param>
        /// <returns>Default Free Field Data query.</returns>
        public virtual string GetFreeFieldDataJoin(string fieldName)
        {
            // Single quotes are doubled so the name stays inside the SQL string literal; a null
            // name gives an empty comparison value.
            string literalName = fieldName?.Replace("'", "''");
            // Closing brackets are doubled so the alias stays a valid bracketed identifier even
            // when the name contains "]".
            string aliasName = fieldName?.Replace("]", "]]");
            // The alias is "ff_" plus the field name, so calling this twice with the same name in
            // one statement produces a duplicate alias.
            return $@"LEFT JOIN (SELECT fa.carrierobjectid as objectid, fa.value FROM dbo.freefieldassignment AS fa 
    WHERE fa.freefieldobjectid IN 
    (SELECT [objectId] from dbo.freefielddefinition WHERE [name] = '{literalName}')) 
    AS [ff_{aliasName}] ON [ff_{aliasName}].[objectid] = [carrier].[objectid]
";
        }

        /// <summary>
        /// Gets the default query for the Import Create.
        /// </summary>
        /// <returns>Default Import Create query.</returns>
        public virtual string GetImportInsert()
        {
            // The text ends at VALUES, so callers must append at least one tuple with the six
            // columns in this order.
            return @"INSERT INTO [dbo].[import] 
    ([import_function], [carriertype], [personnelnr], [freefieldid], [freefielddata], [badgenumber]) 
VALUES ";
        }

        /// <summary>
        /// Gets the default query for the Picture.
        /// </summary>
        /// <returns>Default Picture query.</returns>
        public virtual string GetPictureJoin()
        {
            return @"LEFT JOIN [dbo].[picture] AS [ext_picture] ON
    [ext_picture].[carrierobjectid] = [carrier].[objectid] AND
    [ext_picture].[picturetype] = 1
";
        }

        /// <summary>
        /// Gets the default query for the Select Keys.
        /// </summary>
        /// <returns>Default Select Keys query.</returns>
        public virtual string GetSelectKeysQuery()
        {
            // "WHERE 1=1" lets callers append each filter with a leading AND without checking
            // whether it is the first. DISTINCT removes repeats when a carrier matches several
            // free fields.
            return @"SELECT DISTINCT [f].[carrierobjectid] AS [objectid]
FROM [dbo].[freefieldassignment] AS [f]
INNER JOIN [dbo].[freefielddefinition] AS [d] ON [f].[freefieldobjectid] = [d].[objectid]
WHERE 1=1";
        }

        /// <summary>
        /// Gets the default Removal filter.
        /// </summary>
        /// <returns>Default Removal filter query.</returns>
        public virtual string GetRemovalFilter()
        {
            // This is a bare condition with no WHERE or AND, and it expects the carrier table
            // aliased as [carrier].
            return "[carrier].[removalstatus] = 0";
        }
    }
}
