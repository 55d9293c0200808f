/*
 * Builds SQL text fragments for an access-control database: joins, a key query, an insert header
 * and a row filter. Most joins hang off the [carrier] table and add columns under fixed aliases,
 * so any query that uses them must already name that table [carrier]. Every member is virtual, so
 * a subclass can replace any single fragment and keep the rest.
 */
using System;

namespace solreVex.Data.Aeos.Queries
{
    /// <summary>
    /// SQL fragments for the access-control database; each join defines the alias the builder
    /// refers to.
    /// </summary>
    internal abstract class AbstractQueryProvider
    {
        /// <summary>
        /// Both branches define the same three aliases, so text that follows can refer to them
        /// either way. With the latest option, MAX keeps the highest identifier id per type: active
        /// ids 5 and 9 of one type leave only 9.
        /// </summary>
        public virtual string GetBadgeNumberJoin(bool returnOnlyLatest = true)
        {
            if (returnOnlyLatest)
            {
                // One assignment per carrier and identifier type, using the highest identifier id
                // among active, unblocked tokens.
                return "LEFT JOIN (\r\n    SELECT MAX([tokenassignment].[identifierobjectid]) AS [identifierobjectid], [tokenassignment].[carrierobjectid]\r\n    FROM [dbo].[identifiertype]\r\n    JOIN [dbo].[token] ON [token].[identifiertype_objectid] = [identifiertype].[objectid]\r\n    JOIN [dbo].[tokenassignment] ON [tokenassignment].[identifierobjectid] = [token].[objectid]\r\n    WHERE [tokenassignment].[withdrawn] = 0 AND [token].[status] = 1 AND [token].[blocked] = 0\r\n    GROUP BY [tokenassignment].[carrierobjectid], [identifiertype].[objectid]\r\n    ) AS [ext_tokenassignment] \r\n      ON [ext_tokenassignment].[carrierobjectid] = [carrier].[objectid]\r\nLEFT JOIN [dbo].[token] AS [ext_badge] ON\r\n    [ext_badge].[objectid] = [ext_tokenassignment].[identifierobjectid]\r\nLEFT JOIN [dbo].[identifiertype] AS [ext_identifiertype] ON\r\n    [ext_identifiertype].[objectid] = [ext_badge].[identifiertype_objectid]";
            }
            // Returns every non-withdrawn assignment, so a carrier can appear on several rows.
            return "LEFT JOIN [dbo].[tokenassignment] AS [ext_tokenassignment] ON\r\n    [ext_tokenassignment].[carrierobjectid] = [carrier].[objectid] AND \r\n    [ext_tokenassignment].[withdrawn] = 0\r\nLEFT JOIN [dbo].[token] AS [ext_badge] ON\r\n    [ext_badge].[objectid] = [ext_tokenassignment].[identifierobjectid] AND\r\n    [ext_badge].[status] = 1 AND\r\n    [ext_badge].[blocked] = 0\r\nLEFT JOIN [dbo].[identifiertype] AS [ext_identifiertype] ON\r\n    [ext_identifiertype].[objectid] = [ext_badge].[identifiertype_objectid]\r\n";
        }

        /// <summary>
        /// Nothing groups this join, so a carrier with two contact persons appears on two rows.
        /// </summary>
        public virtual string GetContactPersonJoin()
        {
            // Contact persons are carriers linked through an assignment of type 'C'.
            return "LEFT JOIN [dbo].[carrier_personassignment] AS [contact_assignment] ON\r\n    [contact_assignment].[carrierobjectid] = [carrier].[objectid] AND\r\n    [contact_assignment].[ptype] = 'C'\r\nLEFT JOIN [dbo].[carrier] AS [ext_contact] ON\r\n    [contact_assignment].[relatedpersonid] = [ext_contact].[objectid]\r\n";
        }

        public virtual string GetDepartmentJoin()
        {
            // Carriers with no department keep their row, with null department columns.
            return "LEFT JOIN [dbo].[department] AS [ext_department] ON\r\n    [carrier].[departmentobjectid] = [ext_department].[objectid]\r\n";
        }

        /// <summary>
        /// Yields field names of the kind GetFreeFieldDataJoin takes.
        /// </summary>
        public virtual string GetFreeFieldNameQuery()
        {
            return "SELECT [Name] FROM [dbo].[freefielddefinition]";
        }

        /// <summary>
        /// The name is also used in a bracketed alias with ] doubled, so "a]b" gives the alias
        /// [ff_a]]b]. A null name throws at the first Replace.
        /// </summary>
        public virtual string GetFreeFieldDataJoin(string fieldName)
        {
            // The name is placed in a string literal with quotes doubled; a carrier with several
            // values for one field yields several rows.
            return $"LEFT JOIN (SELECT fa.carrierobjectid as objectid, fa.value FROM dbo.freefieldassignment AS fa \r\n    WHERE fa.freefieldobjectid IN \r\n    (SELECT [objectId] from dbo.freefielddefinition WHERE [name] = '{fieldName.Replace("'", "''")}')) \r\n    AS [ff_{fieldName.Replace("]", "]]")}] ON [ff_{fieldName.Replace("]", "]]")}].[objectid] = [carrier].[objectid]\r\n";
        }

        /// <summary>
        /// Ends at VALUES, so the caller appends value tuples in the eight listed column orders.
        /// </summary>
        public virtual string GetImportInsert()
        {
            return "INSERT INTO [dbo].[import] \r\n    ([import_function], [carriertype], [personnelnr], [identification], [licensenumber],\r\n     [freefieldid], [freefielddata], [badgenumber]) \r\nVALUES ";
        }

        /// <summary>
        /// Carriers with no type 1 picture keep their row, with null picture columns.
        /// </summary>
        public virtual string GetPictureJoin()
        {
            // Only picture type 1 is joined.
            return "LEFT JOIN [dbo].[picture] AS [ext_picture] ON\r\n    [ext_picture].[carrierobjectid] = [carrier].[objectid] AND\r\n    [ext_picture].[picturetype] = 1\r\n";
        }
        
        /// <summary>
        /// DISTINCT gives one row per carrier however many free-field values it has. The WHERE 1=1
        /// lets conditions on [f] and [d] be added, each starting with AND.
        /// </summary>
        public virtual string GetSelectKeysQuery()
        {
            return "SELECT DISTINCT [f].[carrierobjectid] AS [objectid]\r\nFROM [dbo].[freefieldassignment] AS [f]\r\nINNER JOIN [dbo].[freefielddefinition] AS [d] ON [f].[freefieldobjectid] = [d].[objectid]\r\nWHERE 1=1";
        }

        /// <summary>
        /// A bare condition with no WHERE or AND, valid only where the [carrier] alias is in scope.
        /// </summary>
        public virtual string GetRemovalFilter()
        {
            return "[carrier].[removalstatus] = 0";
        }
    }
}
