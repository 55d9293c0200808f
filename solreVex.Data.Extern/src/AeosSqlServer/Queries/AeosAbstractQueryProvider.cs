/*
 * Base class that builds the SQL text pieces for reading AEOS carriers: LEFT JOINs hung off the
 * carrier table's objectid, plus several standalone queries and filters. Because the joins are
 * LEFT, a carrier with no related row still appears, with NULL columns. Each JOIN ends with a
 * blank line so that pieces can be joined one after another. Every member is virtual so that a
 * version-specific subclass can replace a single piece.
 */
namespace solreVex.Data.Extern.AeosSqlServer.Queries;
internal abstract class AeosAbstractQueryProvider {
    /// <summary>
    /// With returnOnlyLatest false, the query keeps every non-withdrawn assignment, so a carrier
    /// with several assignments yields several rows. The token filters sit in the ON clause, so a
    /// blocked or inactive token gives NULL token columns and does not remove the row.
    /// </summary>
    public virtual string GetBadgeNumberJoin(bool returnOnlyLatest = true) {
        if(!returnOnlyLatest) {
            return $"""
                LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[tokenassignment] AS [{AeosConstants.TBL_ALIAS_TOKEN_ASSIGNMENT}] ON
                    [{AeosConstants.TBL_ALIAS_TOKEN_ASSIGNMENT}].[carrierobjectid] = [{AeosConstants.TBL_CARRIER}].[{AeosConstants.PRIMARY_KEY}] AND 
                    [{AeosConstants.TBL_ALIAS_TOKEN_ASSIGNMENT}].[withdrawn] = 0
                LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[token] AS [{AeosConstants.TBL_ALIAS_TOKEN}] ON
                    [{AeosConstants.TBL_ALIAS_TOKEN}].[{AeosConstants.PRIMARY_KEY}] = [{AeosConstants.TBL_ALIAS_TOKEN_ASSIGNMENT}].[identifierobjectid] AND
                    [{AeosConstants.TBL_ALIAS_TOKEN}].[status] = 1 AND
                    [{AeosConstants.TBL_ALIAS_TOKEN}].[blocked] = 0
                LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[identifiertype] AS [{AeosConstants.TBL_ALIAS_IDENTIFIER_TYPE}] ON
                    [{AeosConstants.TBL_ALIAS_IDENTIFIER_TYPE}].[{AeosConstants.PRIMARY_KEY}] = [{AeosConstants.TBL_ALIAS_TOKEN}].[identifiertype_objectid]

                """;
        }
        // The subquery keeps only active, unblocked, non-withdrawn tokens and takes the highest
        // identifierobjectid per carrier and identifier type. Example: carrier 10 with tokens 5
        // and 8 of type A and token 9 of type B yields two rows, for tokens 8 and 9.
        return $"""
            LEFT JOIN (
                SELECT MAX([tokenassignment].[identifierobjectid]) AS [identifierobjectid], [tokenassignment].[carrierobjectid]
                FROM [{AeosConstants.SCHEMA_NAME}].[identifiertype]
                JOIN [{AeosConstants.SCHEMA_NAME}].[token] ON [token].[identifiertype_objectid] = [identifiertype].[objectid]
                JOIN [{AeosConstants.SCHEMA_NAME}].[tokenassignment] ON [tokenassignment].[identifierobjectid] = [token].[objectid]
                WHERE [tokenassignment].[withdrawn] = 0 AND [token].[status] = 1 AND [token].[blocked] = 0
                GROUP BY [tokenassignment].[carrierobjectid], [identifiertype].[objectid]
                ) AS [{AeosConstants.TBL_ALIAS_TOKEN_ASSIGNMENT}] 
                  ON [{AeosConstants.TBL_ALIAS_TOKEN_ASSIGNMENT}].[carrierobjectid] = [{AeosConstants.TBL_CARRIER}].[{AeosConstants.PRIMARY_KEY}]
            LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[token] AS [{AeosConstants.TBL_ALIAS_TOKEN}] ON
                [{AeosConstants.TBL_ALIAS_TOKEN}].[{AeosConstants.PRIMARY_KEY}] = [{AeosConstants.TBL_ALIAS_TOKEN_ASSIGNMENT}].[{AeosConstants.COL_TOKEN_ASSIGNMENT}]
            LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[identifiertype] AS [{AeosConstants.TBL_ALIAS_IDENTIFIER_TYPE}] ON
                [{AeosConstants.TBL_ALIAS_IDENTIFIER_TYPE}].[{AeosConstants.PRIMARY_KEY}] = [{AeosConstants.TBL_ALIAS_TOKEN}].[identifiertype_objectid]
            """;
    }

    /// <summary>
    /// Contacts are other carrier rows linked through assignments with ptype 'C'; a carrier with
    /// several contacts yields several rows.
    /// </summary>
    public virtual string GetContactPersonJoin() {
        return $"""
            LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[carrier_personassignment] AS [contact_assignment] ON
                [contact_assignment].[carrierobjectid] = [{AeosConstants.TBL_CARRIER}].[{AeosConstants.PRIMARY_KEY}] AND
                [contact_assignment].[ptype] = 'C'
            LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[carrier] AS [{AeosConstants.TBL_ALIAS_CONTACT}] ON
                [contact_assignment].[relatedpersonid] = [{AeosConstants.TBL_ALIAS_CONTACT}].[{AeosConstants.PRIMARY_KEY}]

            """;
    }
    public virtual string GetDepartmentJoin() {
        return $"""
            LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[{AeosConstants.TBL_DEPARTMENT}] AS [{AeosConstants.TBL_ALIAS_DEPARTMENT}] ON
                [{AeosConstants.TBL_CARRIER}].[departmentobjectid] = [{AeosConstants.TBL_ALIAS_DEPARTMENT}].[{AeosConstants.PRIMARY_KEY}]

            """;
    }

    /// <summary>
    /// Returns every free-field definition name, with no filter.
    /// </summary>
    public virtual string GetFreeFieldNameQuery() {
        return $"""
            SELECT [Name] FROM [{AeosConstants.SCHEMA_NAME}].[freefielddefinition]
            """;
    }

    /// <summary>
    /// The name is quote-doubled for the string literal and ']'-doubled for the bracketed alias
    /// ff_&lt;name&gt;. For example, O'Neil]x gives literal 'O''Neil]x' and alias [ff_O'Neil]]x].
    /// Several assignments of the same field to one carrier multiply rows.
    /// </summary>
    public virtual string GetFreeFieldDataJoin(string fieldName) {
        string? nameLiteral = fieldName?.Replace("'", "''");
        string? nameAlias = fieldName?.Replace("]", "]]");
        return $"""
            LEFT JOIN (SELECT fa.carrierobjectid as objectid, fa.value FROM {AeosConstants.SCHEMA_NAME}.freefieldassignment AS fa 
                WHERE fa.freefieldobjectid IN 
                (SELECT [objectId] from {AeosConstants.SCHEMA_NAME}.freefielddefinition WHERE [name] = '{nameLiteral}')) 
                AS [ff_{nameAlias}] ON [ff_{nameAlias}].[objectid] = [{AeosConstants.TBL_CARRIER}].[{AeosConstants.PRIMARY_KEY}]

            """;
    }

    /// <summary>
    /// The column order matches the tuple order of BuildImportDataRow, and the text ends at VALUES
    /// so that tuples can follow.
    /// </summary>
    public virtual string GetImportInsert() {
        return """
            INSERT INTO [dbo].[import] 
                ([import_function], [carriertype], [personnelnr], [identification], [licensenumber],
                 [freefieldid], [freefielddata], [badgenumber]) 
            VALUES 
            """;
    }

    /// <summary>
    /// Takes the picture with picturetype 1 by carrierobjectid; AeosV2022QueryProvider overrides
    /// this with different column names.
    /// </summary>
    public virtual string GetPictureJoin() {
        return $"""
            LEFT JOIN [{AeosConstants.SCHEMA_NAME}].[{AeosConstants.TBL_PICTURE}] AS [{AeosConstants.TBL_ALIAS_PICTURE}] ON
                [{AeosConstants.TBL_ALIAS_PICTURE}].[carrierobjectid] = [{AeosConstants.TBL_CARRIER}].[{AeosConstants.PRIMARY_KEY}] AND
                [{AeosConstants.TBL_ALIAS_PICTURE}].[picturetype] = 1

            """;
    }

    /// <summary>
    /// Distinct ids of carriers that have at least one free-field assignment; WHERE 1=1 lets
    /// appended conditions each start with AND.
    /// </summary>
    public virtual string GetSelectKeysQuery() {
        return $"""
            SELECT DISTINCT [f].[carrierobjectid] AS [{AeosConstants.PRIMARY_KEY}]
            FROM [{AeosConstants.SCHEMA_NAME}].[freefieldassignment] AS [f]
            INNER JOIN [{AeosConstants.SCHEMA_NAME}].[freefielddefinition] AS [d] ON [f].[freefieldobjectid] = [d].[objectid]
            WHERE 1=1
            """;
    }

    /// <summary>
    /// A bare condition with no WHERE or AND that keeps carriers whose removalstatus is 0.
    /// </summary>
    public virtual string GetRemovalFilter() {
        return $"[{AeosConstants.TBL_CARRIER}].[removalstatus] = 0";
    }
}
