/*
 * Builds the SQL Server command text for reading and updating rows of the [dbo].[carrier] table.
 * Select and count text is put together in a fixed order: the column list or COUNT, joins picked
 * from the visible columns, free-field joins, a WHERE clause that starts with the removal filter,
 * then ORDER BY and paging, and SqlQueryValidator checks the result. Join and insert fragments
 * come from a version-specific query provider that is chosen once, when the builder is
 * constructed. Updates go out as one multi-row insert with eight parameters per modified row, and
 * insert and delete requests throw. Free-field columns carry a "_FF_" marker, which is removed to
 * form the join alias ff_<name>.
 */
using System.Data;
using System.Data.Common;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Data.Extern.AeosSqlServer.Queries;
using solreVex.Data.Extern.SqlServer;
using solreVex.Shared.Utils;

namespace solreVex.Data.Extern.AeosSqlServer;

internal sealed class AeosCommandBuilder(DataSource dataSource, string databaseVersion) : GenericQueryBuilder
{
    /// <summary>
    /// Sent as the first value of every row tuple in the update insert.
    /// </summary>
    private const int IMPORT_FUNCTION = 10;

    private readonly DataSource _dataSource = dataSource;
    /// <summary>
    /// The factory picks the provider from the version string, so every join and insert fragment
    /// below follows that database version.
    /// </summary>
    private readonly AeosAbstractQueryProvider _queryProvider = AeosQueryProviderFactory.GetQueryProvider(databaseVersion);

    /// <summary>
    /// Returns names that still carry the "_FF_" marker, leaving out hidden and ignored free
    /// fields. The data source is read again on each call.
    /// </summary>
    private List<string> GetFreeFieldNames() => _dataSource.Columns
        .Where(p => p.EntityName == "ext_freefield" && !p.IsHidden && !p.Ignore)
        .Select(p => p.ColumnName)
        .ToList();

    public override DbCommand PrepareInsertCommand(DataTable changes, DbConnection connection) => throw new NotSupportedException("AEOS Connections dont support insert instructions.");

    /// <summary>
    /// Joins every listed free field whether or not it is visible, so a filter on any of them has
    /// its ff_ alias available.
    /// </summary>
    public override DbCommand PrepareCountCommand(TableAccessDefinition access, DbConnection connection)
    {
        var cmd = connection.CreateCommand();

        cmd.CommandText = "SELECT COUNT(*) FROM ";
        // The schema prefix is optional; a blank schema gives just the quoted table name.
        if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
            cmd.CommandText += QuoteIdentifier(access.DataSource.TableSchema) + ".";
        cmd.CommandText += QuoteIdentifier(access.DataSource.TableName);

        // onlyPrimaryKeys keeps its default of false here, so a visible picture column still adds
        // its join to the count.
        AddOptionalIncludes(cmd, access);
        foreach (var freeField in GetFreeFieldNames())
        {
            // Replace removes every "_FF_" in the name, so "_FF_Shift" joins as "Shift".
            cmd.CommandText += _queryProvider.GetFreeFieldDataJoin(freeField.Replace("_FF_", ""));
        }

        // Must run after all joins, because it appends the WHERE clause and anything added after
        // it would be read as part of the filter.
        SetFilters(cmd, access);
        SqlQueryValidator.ValidateSqlCommand(cmd.CommandText, true, false, true);

        return cmd;
    }

    /// <summary>
    /// With onlyPrimaryKeys set, only [carrier].[objectid] is selected and the picture join is
    /// skipped.
    /// </summary>
    public override DbCommand PrepareSelectCommand(TableAccessDefinition access, DbConnection connection, bool onlyPrimaryKeys = false)
    {
        var cmd = connection.CreateCommand();

        cmd.CommandText = BuildColumnSelector(access, onlyPrimaryKeys);

        AddOptionalIncludes(cmd, access, onlyPrimaryKeys);
        foreach (var freeField in GetFreeFieldNames())
        {
            // A free field is joined only when it is shown or filtered on. The column selector
            // reads ff_<name> only for visible fields, and AppendCondition reads it for filtered
            // ones, so this test has to cover both cases.
            if (access.IsColumnVisible(freeField) || access.IsColumnInFilter(freeField))
            {
                var freeFieldName = freeField.Replace("_FF_", "");
                cmd.CommandText += _queryProvider.GetFreeFieldDataJoin(freeFieldName);
            }
        }

        SetFilters(cmd, access);
        // SetOrder always writes an ORDER BY (objectid by default). SQL Server needs that clause
        // before the OFFSET added below.
        SetOrder(cmd, access.OrderConditions);

        // Skip=20 and Take=10 give "OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY". If only Skip is set,
        // Take is 0 and the FETCH NEXT part is left out. Key-only queries are never paged, so every
        // matching key is returned.
        if (!onlyPrimaryKeys && (access.Take > 0 || access.Skip > 0))
            cmd.CommandText += $" OFFSET {access.Skip} ROWS" + (access.Take > 0 ? $" FETCH NEXT {access.Take} ROWS ONLY" : "");

        SqlQueryValidator.ValidateSqlCommand(cmd.CommandText, true, false, true);

        return cmd;
    }

    /// <summary>
    /// Returns null when there are no modified rows. Added and deleted rows are ignored.
    /// </summary>
    public override DbCommand? PrepareUpdateCommand(DataTable changes, DbConnection connection)
    {
        // Only modified rows
        var modifiedRows = changes.Rows.Cast<DataRow>()
                                       .Where(r => r.RowState == DataRowState.Modified)
                                       .ToList();

        if (modifiedRows.Count == 0) return null;

        var cmd = connection.CreateCommand();

        // This list will store the "(param1, param2), (param3, param4)" strings
        var valuesList = new List<string>(modifiedRows.Count);
        // Keeps counting across rows so parameter names stay unique. Row 0 uses @p0 to @p7 and row
        // 1 uses @p8 to @p15.
        var globalParamIndex = 0;

        foreach (var row in modifiedRows)
        {
            // Convert.ToInt32 throws on DBNull, so carriertype must hold a value. The
            // Convert.ToString calls below turn DBNull into "".
            int carrierType = Convert.ToInt32(row["carriertype"]);
            string personnelNr = Convert.ToString(row["personnelnr"]) ?? "";
            string identification = Convert.ToString(row["identification"]) ?? "";
            string licenceNumber = Convert.ToString(row["licencenumber"]) ?? "";

            // Collect FF_ column names and their values
            var ffNames = new List<string>();
            var ffValues = new List<string>();
            // Every "_FF_" column of the row's table is sent, whether or not the data source lists
            // it as a free field.
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                var column = row.Table.Columns[i];
                if (column.ColumnName.StartsWith("_FF_"))
                {
                    ffNames.Add(column.ColumnName.Substring("_FF_".Length));
                    object? val = row[column.ColumnName];
                    if (val is DBNull || val == null)
                    {
                        // Null, DBNull and empty strings are all sent as the literal marker
                        // "<null>".
                        ffValues.Add("<null>");
                    }
                    else
                    {
                        var strVal = val.ToString() ?? "";
                        ffValues.Add(string.IsNullOrEmpty(strVal) ? "<null>" : strVal);
                    }
                }
            }
            // Names and values are joined in the same column order, so their positions line up.
            // For example, names "Shift|Floor" go with values "Early|<null>".
            string freeFieldNames = ffNames.Count > 0 ? string.Join("|", ffNames) : "";
            string freeFieldValues = ffValues.Count > 0 ? string.Join("|", ffValues) : "";

            // Optional parameters
            string? badgeNumber = AeosUtils.GetBadgeNumberColValue(row, _dataSource);

            string p1 = $"@p{globalParamIndex++}";
            string p2 = $"@p{globalParamIndex++}";
            string p3 = $"@p{globalParamIndex++}";
            string p4 = $"@p{globalParamIndex++}";
            string p5 = $"@p{globalParamIndex++}";
            string p6 = $"@p{globalParamIndex++}";
            string p7 = $"@p{globalParamIndex++}";
            string p8 = $"@p{globalParamIndex++}";

            AddParameter(cmd, p1, IMPORT_FUNCTION);
            AddParameter(cmd, p2, carrierType);
            AddParameter(cmd, p3, personnelNr);
            AddParameter(cmd, p4, identification);
            AddParameter(cmd, p5, licenceNumber);
            AddParameter(cmd, p6, freeFieldNames);
            AddParameter(cmd, p7, freeFieldValues);
            // A missing badge number is sent as a database NULL rather than an empty string.
            AddParameter(cmd, p8, badgeNumber ?? (object)DBNull.Value);

            // The tuple order must match the column order of the provider's import insert
            // statement.
            valuesList.Add($"({p1}, {p2}, {p3}, {p4}, {p5}, {p6}, {p7}, {p8})");
        }

        // The import prefix is followed by the tuples, separated by a comma and a newline, so all
        // modified rows go out in one statement.
        cmd.CommandText = _queryProvider.GetImportInsert() + string.Join("," + Environment.NewLine, valuesList);

        return cmd;
    }

    public override DbCommand PrepareDeleteCommand(DataTable changes, DbConnection connection) => throw new NotSupportedException("AEOS Connections dont support delete instructions.");

    /// <summary>
    /// Appends a join only when one of its columns is visible. The column selector adds its aliased
    /// columns under the same visibility checks, so the joins and selected columns stay in step.
    /// </summary>
    private void AddOptionalIncludes(DbCommand cmd, TableAccessDefinition access, bool onlyPrimaryKeys = false)
    {
        if (access.IsColumnVisible("departement"))
        {
            cmd.CommandText += _queryProvider.GetDepartmentJoin();
        }

        if (!onlyPrimaryKeys && access.IsColumnVisible("picture"))
        {
            cmd.CommandText += _queryProvider.GetPictureJoin();
        }

        if (access.IsColumnVisible("badgenumber"))
        {
            // Tells the provider whether the filter mentions identifiertype. With no filter this
            // is false.
            var hasPhysicalTokenFilter = access.FilterCondition?.HasConditionForField("identifiertype") ?? false;
            cmd.CommandText += _queryProvider.GetBadgeNumberJoin(hasPhysicalTokenFilter);
        }

        // The contact join is added once if any of the five contact columns is visible.
        if (access.IsColumnVisible("contact_title")
            || access.IsColumnVisible("contact_lastname")
            || access.IsColumnVisible("contact_initials")
            || access.IsColumnVisible("contact_phonenumber")
            || access.IsColumnVisible("contact_email"))
        {
            cmd.CommandText += _queryProvider.GetContactPersonJoin();
        }
    }

    private string BuildColumnSelector(TableAccessDefinition access, bool onlyPrimaryKeys = false)
    {
        string columns;

        if (onlyPrimaryKeys)
        {
            columns = "[carrier].[objectid]";
        }
        else
        {
            var columnNamesList = new List<string>();
            // Columns come out in ColIndex order, which sets the order of the result columns.
            foreach (var column in _dataSource.Columns.OrderBy(c => c.ColIndex))
            {
                // Since && binds tighter than ||, a column is skipped when it is ignored, or
                // hidden while hidden columns are not requested. Required columns are never
                // skipped.
                if (!AeosDataProvider.RequiredColumns.Contains(column.ColumnName)
                    && (column.IsHidden && !access.IncludeHiddenColumns || column.Ignore)) continue;

                // Carrier columns keep their own names. Columns from joined tables are aliased
                // back to their data-source names, so result columns match DataSource.Columns.
                if (column.EntityName == "carrier")
                {
                    columnNamesList.Add(QuoteIdentifier(column.EntityName) + "." + QuoteIdentifier(column.ColumnName));
                }
                else if (column.EntityName == "ext_department")
                {
                    if (access.IsColumnVisible("departement"))
                        columnNamesList.Add(QuoteIdentifier("ext_department") + ".[name] AS " + QuoteIdentifier("departement"));
                }
                else if (column.EntityName == "ext_picture")
                {
                    if (access.IsColumnVisible("picture"))
                        columnNamesList.Add("[ext_picture].[picture] AS [picture]");
                }
                else if (column.EntityName == "ext_badge")
                {
                    if (access.IsColumnVisible("badgenumber"))
                        columnNamesList.Add("[ext_badge].[badgenumber] AS [badgenumber]");
                }
                else if (column.EntityName == "ext_tokenassignment")
                {
                    if (access.IsColumnVisible("identifierobjectid"))
                        columnNamesList.Add("[ext_tokenassignment].[identifierobjectid] AS [identifierobjectid]");
                }
                else if (column.EntityName == "ext_identifiertype")
                {
                    if (access.IsColumnVisible("identifiertype"))
                        columnNamesList.Add("[ext_identifiertype].[name] AS [identifiertype]");
                }
                else if (column.EntityName == "ext_contact")
                {
                    if (!access.IsColumnVisible(column.ColumnName)) continue;

                    switch (column.ColumnName)
                    {
                        case "contact_title":
                            columnNamesList.Add("[ext_contact].[title] AS [contact_title]");
                            break;
                        case "contact_email":
                            columnNamesList.Add("[ext_contact].[email] AS [contact_email]");
                            break;
                        case "contact_initials":
                            columnNamesList.Add("[ext_contact].[initials] AS [contact_initials]");
                            break;
                        case "contact_lastname":
                            columnNamesList.Add("[ext_contact].[lastname] AS [contact_lastname]");
                            break;
                        case "contact_phonenumber":
                            columnNamesList.Add("[ext_contact].[phonenumber] AS [contact_phonenumber]");
                            break;
                    }
                }
                else if (column.EntityName == "ext_freefield")
                {
                    if (access.IsColumnVisible(column.ColumnName))
                        columnNamesList.Add($"[ff_{column.ColumnName.Replace("_FF_", "")}].[value] AS [{column.ColumnName}]");
                }
            }

            columns = string.Join(",\n", columnNamesList);
        }

        // The source table is fixed here rather than read from the data source.
        var query = "SELECT " + columns + "\n FROM [dbo].[carrier]\n";

        SqlQueryValidator.ValidateSqlCommand(query, false, true, true);

        return query;
    }

    /// <summary>
    /// With no sort requested, ordering by objectid gives paging a stable order and a valid ORDER
    /// BY.
    /// </summary>
    protected override void SetOrder(DbCommand cmd, Dictionary<string, SortOrder> orders)
    {
        if (orders.Count == 0)
        {
            cmd.CommandText += " ORDER BY [objectid] ";
            return;
        }

        var order = "";
        foreach (var o in orders)
        {
            // Only names listed in the data source can be sorted on. This also keeps arbitrary
            // text out of the ORDER BY.
            var column = _dataSource.Columns.FirstOrDefault(p => p.ColumnName == o.Key);
            if (column == null)
                throw new InvalidOperationException("Column '" + o.Key + "' does not exists and cannot be used to sort.");
            order += $"{QuoteIdentifier(column.ColumnName)} {GetOrder(o.Value)}, ";
        }
        if (order.Length > 0)
            cmd.CommandText += " ORDER BY " + order[..^2];
    }

    protected override void SetFilters(DbCommand cmd, TableAccessDefinition access, bool wherePresent = false)
    {
        // The removal filter always comes first, so the WHERE clause is never empty. A user filter
        // is ANDed after it.
        cmd.CommandText += wherePresent ? " AND " : " WHERE ";

        cmd.CommandText += _queryProvider.GetRemovalFilter();

        if (access.FilterCondition is null) return;

        cmd.CommandText += " AND ";

        // Resetting the index makes each command's parameters start at @param0.
        ParameterIndex = 0;
        AppendCondition(cmd, access.FilterCondition);
    }

    protected override bool AppendCondition(DbCommand cmd, SimpleCondition condition)
    {
        var columnOperator = GetOperator(condition);

        // An unknown field throws instead of reaching the SQL text.
        var column = _dataSource.Columns.FirstOrDefault(p => p.ColumnName == condition.Field);
        if (column == null)
            throw new InvalidOperationException("Column '" + condition.Field + "' does not exists and cannot be used to filter.");
        string entityName = column.EntityName;
        string columnName = column.ColumnName;
        if (entityName == "ext_freefield")
        {
            // A free field is filtered through its join alias. For example, "_FF_Shift" becomes
            // [ff_Shift].[value].
            entityName = "ff_" + columnName.Replace("_FF_", "");
            columnName = "value";
        }
        else if (entityName == "ext_contact")
        {
            // Drops the first 8 characters, "contact_", so "contact_email" becomes
            // [ext_contact].[email].
            columnName = columnName[8..];
        }
        else if (entityName == "ext_department" || entityName == "ext_identifiertype")
        {
            // Both joined tables expose the shown text as their name column.
            columnName = "name";
        }

        cmd.CommandText += QuoteIdentifier(entityName) + "." + QuoteIdentifier(columnName);

        // A null value is written as "<operator> NULL" and adds no parameter.
        if (condition.Value is null)
        {
            cmd.CommandText += " " + columnOperator + " NULL ";
        }
        else
        {
            var paramName = "@param" + ParameterIndex++;
            cmd.CommandText += $" {columnOperator} {paramName} ";
            var param = cmd.CreateParameter();
            param.ParameterName = paramName;
            param.Value = condition.Value;
            cmd.Parameters.Add(param);
        }

        return true;
    }
}
