/*
 * Reads and updates carrier records in an AEOS SQL Server database by turning a
 * TableAccessDefinition into SELECT or COUNT text. That text carries optional joins for
 * department, picture, badge, contact person and free fields, plus parameterized filters. The
 * constructor picks a version-specific query provider, with the version cached per data source
 * name, and checks that the required columns exist. Every read path calls UpdateIncludes before
 * building SQL, so the column selector and the joins are driven by the same include flags. Updates
 * append one import row per modified DataRow to the provider's import insert and run it as a
 * single batch on the one shared SqlConnection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using solreVex.Data.Aeos.Queries;
using solreVex.Data.Shared;
using solreVex.Data.SqlServer.Shared;
using solreVex.Shared.Conditions;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;
using Microsoft.Data.SqlClient;

namespace solreVex.Data.Aeos;

public class AeosProdDbContext : ProductionDbContext
{
    /// <summary>
    /// Each name must exist in the DataSource or the constructor throws. BuildColumnSelector
    /// selects every carrier column in this list even when it is hidden or ignored.
    /// </summary>
    internal static string[] RequiredColumns { get; } =
    [
        "objectid",
        "personnelnr",
        "ctype",
        "personnelnr",
        "identification",
        "licencenumber"
    ];

    /// <summary>
    /// One connection serves all sync and async calls. It is opened lazily when closed, closed
    /// again after row counts, and released by Dispose.
    /// </summary>
    private readonly SqlConnection _connection;
    /// <summary>
    /// Supplies the version-specific SQL fragments: the extension joins, the free field joins, the
    /// removal filter and the import insert header.
    /// </summary>
    private readonly AbstractQueryProvider _queryProvider;
    /// <summary>
    /// Used only for QuoteIdentifier, which wraps names in square brackets.
    /// </summary>
    private readonly SqlCommandBuilder _commandBuilder = new();
    /// <summary>
    /// The include flags describe the access last passed to UpdateIncludes. BuildColumnSelector and
    /// AddOptionalIncludes both read them, so they must be set before either runs.
    /// </summary>
    private bool _includeBadge;
    private bool _includeDepartment;
    private bool _includePicture;
    private bool _includeContactTitle;
    private bool _includeContactInitials;
    private bool _includeContactLastname;
    private bool _includeContactPhone;
    private bool _includeContactEmail;
    private int _parameterIndex;

    //Regex to valid the first starting part of a where clause.
    private static readonly Regex WhereStatementRegex =
        new(@"(([\w\d -\.]+)=([\w\d -\.]+)\n*)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    //Cache the version for each data source instances. Since we cannot compare the structure definitions or the connection strings (they are not constant between service restarts).
    //Having the version in a dictionary with distinct instances, we don't have to run the query more than once (and it is also faster for similar data sources).
    private static readonly Dictionary<string, string> DataSourceVersion = new();
    private const int IMPORT_FUNCTION = 10; //Update carrier record

    /// <summary>
    /// The version lookup runs before the column check. An unreadable or non-AEOS database
    /// therefore fails with InvalidDataException before any missing column is reported.
    /// </summary>
    public AeosProdDbContext(DataSource dataSource) :
        base(dataSource, Serilog.Log.ForContext<AeosProdDbContext>())
    {
        _connection = new SqlConnection(Connection.ConnectionString);
        var version = GetDatabaseVersion(dataSource);
        _queryProvider = QueryProviderFactory.GetQueryProvider(version);

        foreach (var columnName in RequiredColumns)
        {
            var column = DataSource.Columns.FirstOrDefault(c => c.ColumnName == columnName);
            if (column == null)
                throw new InvalidOperationException(
                    $"The mandatory column '{columnName}' was not found in the DataSource '{DataSource.Name}'.");
            // Clears Ignore on the DataSource's own column object, so later filters on !Ignore
            // keep the required columns.
            column.Ignore = false;
        }
    }

    /// <summary>
    /// Looks up the cache by data source name and queries Utils.GetDbVersion only on a miss. Any
    /// exception is logged and turned into InvalidDataException. Failures are not cached, so the
    /// next construction retries the query.
    /// </summary>
    private string GetDatabaseVersion(DataSource dataSource)
    {
        if (DataSourceVersion.TryGetValue(dataSource.Name, out var version))
        {
            return version;
        }

        try
        {
            version = Utils.GetDbVersion(dataSource.DataConnection);
            DataSourceVersion[dataSource.Name] = version;
            return version;
        }
        catch (Exception ex)
        {
            Logger.Error("Exception while reading the AEOS databse version value. Message: {msg}", ex.Message);
        }

        throw new InvalidDataException("The supplied database is not a valid AEOS database.");
    }

    /// <summary>
    /// Maps the visibility of each optional column name to a flag. These names match the aliases
    /// written in BuildColumnSelector, e.g. "departement" and "contact_email".
    /// </summary>
    private void UpdateIncludes(TableAccessDefinition access)
    {
        _includeBadge = access.IsColumnVisible("badgenumber");
        _includeDepartment = access.IsColumnVisible("departement");
        _includePicture = access.IsColumnVisible("picture");
        _includeContactTitle = access.IsColumnVisible("contact_title");
        _includeContactInitials = access.IsColumnVisible("contact_initials");
        _includeContactLastname = access.IsColumnVisible("contact_lastname");
        _includeContactPhone = access.IsColumnVisible("contact_phonenumber");
        _includeContactEmail = access.IsColumnVisible("contact_email");
    }

    /// <summary>
    /// sqlWhereStatement holds newline-separated Column=Value pairs, each turned into an Equal
    /// condition and combined with AND. For example, "personnelnr=42\nidentification=A1" gives
    /// personnelnr = 42 AND identification = 'A1'. The result replaces access.FilterCondition on
    /// the caller's object. Empty input keeps the existing filter.
    /// </summary>
    public override IReadOnlyList<PrimaryKey> GetKeyValues(TableAccessDefinition access,
        string sqlWhereStatement = "")
    {
        if (!string.IsNullOrEmpty(sqlWhereStatement))
        {
            // IsMatch succeeds if any substring fits the pattern. At least one name=value pair
            // must therefore appear somewhere in the text.
            if (!WhereStatementRegex.IsMatch(sqlWhereStatement))
                throw new InvalidOperationException("The where statement is invalid.");

            var parts = sqlWhereStatement.Split('\n', StringSplitOptions
                .RemoveEmptyEntries); //Get each column statement. Pattern is: ColumnName(string)=ColumnValue(variable)
            var filters = CompositeCondition.And();
            for (var i = 0; i < parts.Length; i++)
            {
                // TrimEntries drops spaces around '='. A part without '=' yields one element, and
                // then indexing [1] throws IndexOutOfRangeException.
                var partStatement = parts[i].Split('=', StringSplitOptions.TrimEntries);
                // The exact name is tried first, then the same name with "_FF_" in front, so a
                // free field can be named without its prefix.
                var column = DataSource.Columns.FirstOrDefault(p => p.ColumnName == partStatement[0]) ??
                             DataSource.Columns.FirstOrDefault(p => p.ColumnName == "_FF_" + partStatement[0]);
                if (column is null)
                    throw new InvalidOperationException("The column with the name '" + partStatement[0] +
                                                        "' does not exists.");

                // Converts the text to the column's CLR type, e.g. "42" becomes a long for an
                // Int64 column. Text that does not convert throws from Convert.ChangeType.
                var value = Convert.ChangeType(partStatement[1], column.ColumnType);
                filters.AddCondition(
                    new SimpleCondition(column.ColumnName, SimpleConditionOperator.Equal, value));
            }

            access.FilterCondition = filters;
        }

        //Ignore the take, skip and order on GetKeyValues. Since we need all keys and the order is completely irrelevance here.
        access.Take = 0;
        // With Take and Skip both zero, BuildSelectCommand adds neither ORDER BY nor OFFSET/FETCH,
        // so every matching key comes back. This also changes the caller's access object.
        access.Skip = 0;

        // Key mode selects only [carrier].[objectid], skips the picture join, and joins only the
        // free fields that the filter references.
        using var cmd = BuildSelectCommand(access, true);
        
        //Validate that the command is safe to execute against the database.
        cmd.CommandText.ValidateSqlCommand();
        
        cmd.Connection = _connection;
        // The connection is left open after reading so later calls can reuse it.
        if (_connection.State != ConnectionState.Open)
            _connection.Open();

        Logger.Debug("Execute SQL statement: '{sql}'", cmd.CommandText);
        using var reader = cmd.ExecuteReader();
        var keyValues = new List<PrimaryKey>();
        while (reader.Read())
        {
            // Column 0 is objectid, read as Int64 and wrapped as a key named "objectid".
            var key = reader.GetInt64(0);
            keyValues.Add(new PrimaryKey("objectid", key));
        }

        return keyValues;
    }

    /// <summary>
    /// Follows the same steps as GetKeyValues, but opens and reads asynchronously and observes ct.
    /// </summary>
    public override async Task<IReadOnlyList<PrimaryKey>> GetKeyValuesAsync(TableAccessDefinition access,
        CancellationToken ct,
        string sqlWhereStatement = "")
    {
        if (!string.IsNullOrEmpty(sqlWhereStatement))
        {
            if (!WhereStatementRegex.IsMatch(sqlWhereStatement))
                throw new InvalidOperationException("The where statement is invalid.");

            //Get each column statement. Pattern is: ColumnName(string)=ColumnValue(variable)
            var parts = sqlWhereStatement.Split('\n', StringSplitOptions.RemoveEmptyEntries);
            var filters = CompositeCondition.And();
            for (var i = 0; i < parts.Length; i++)
            {
                var partStatement = parts[i].Split('=', StringSplitOptions.TrimEntries);
                var column = DataSource.Columns.FirstOrDefault(p => p.ColumnName == partStatement[0]) ??
                             DataSource.Columns.FirstOrDefault(p => p.ColumnName == "_FF_" + partStatement[0]);
                if (column is null)
                    throw new InvalidOperationException("The column with the name '" + partStatement[0] +
                                                        "' does not exists.");

                var value = Convert.ChangeType(partStatement[1], column.ColumnType);
                filters.AddCondition(
                    new SimpleCondition(column.ColumnName, SimpleConditionOperator.Equal, value));
            }

            access.FilterCondition = filters;
        }

        //Ignore the take, skip and order on GetKeyValues. Since we need all keys and the order is completely irrelevance here.
        access.Take = 0;
        access.Skip = 0;

        await using var cmd = BuildSelectCommand(access, true);
        
        //Validate that the command is safe to execute against the database.
        cmd.CommandText.ValidateSqlCommand();
        
        cmd.Connection = _connection;
        if (_connection.State != ConnectionState.Open)
            await _connection.OpenAsync(ct);

        Logger.Debug("Execute SQL statement: '{sql}'", cmd.CommandText);
        await using var reader = await cmd.ExecuteReaderAsync(ct);
        var keyValues = new List<PrimaryKey>();
        while (await reader.ReadAsync(ct))
        {
            var key = reader.GetInt64(0);
            keyValues.Add(new PrimaryKey("objectid", key));
        }

        return keyValues;
    }

    /// <summary>
    /// Builds the full column selection, including any ordering and paging from access. Filling the
    /// DataTable is left to DbCommandUtils, which gets the DataSource and the hidden-column flag.
    /// </summary>
    public override DataTable GetViewData(TableAccessDefinition access)
    {
        using var cmd = BuildSelectCommand(access);
        cmd.Connection = _connection;
        Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
        var data =
            solreVex.Data.Shared.DbCommandUtils.GetDataTable(cmd, DataSource, access.IncludeHiddenColumns);
        var rowCount = data.Rows.Count;
        Logger.Debug("{rows} rows refreshed in DataTable for table 'carrier'.", rowCount);
        return data;
    }

    /// <summary>
    /// Async counterpart of GetViewData, passing ct through to DbCommandUtils.
    /// </summary>
    public override async Task<DataTable> GetViewDataAsync(TableAccessDefinition access, CancellationToken ct)
    {
        await using var cmd = BuildSelectCommand(access);
        cmd.Connection = _connection;
        Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
        var data = await solreVex.Data.Shared.DbCommandUtils.GetDataTableAsync(cmd, DataSource, ct,
            access.IncludeHiddenColumns);
        var rowCount = data.Rows.Count;
        Logger.Debug("{rows} rows refreshed in DataTable for table 'carrier'.", rowCount);
        return data;
    }

    /// <summary>
    /// Returns the visible, non-ignored ext_freefield columns. Callers strip "_FF_" to form the ff_
    /// join alias.
    /// </summary>
    private List<string> GetFreeFieldNames()
    {
        var names = DataSource.Columns.Where(p =>
            p.EntityName == "ext_freefield" && !p.IsHidden &&
            !p.Ignore).Select(p => p.ColumnName).ToList();
        return names;
    }

    /// <summary>
    /// Only rows in the Modified state add an import row, with function code IMPORT_FUNCTION, so
    /// Added and Deleted rows are not written. Returns the affected row count that ExecuteNonQuery
    /// reports.
    /// </summary>
    public override int UpdateData(DataTable changes)
    {
        var query = _queryProvider.GetImportInsert();
        using var cmd = _connection.CreateCommand();
        foreach (DataRow row in changes.Rows)
        {
            if (row.RowState == DataRowState.Modified)
            {
                query += Utils.BuildImportDataRow(row, IMPORT_FUNCTION, DataSource);
            }
        }

        if (_connection.State != ConnectionState.Open)
            _connection.Open();

        cmd.CommandText = query;
        return cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Async counterpart of UpdateData, observing ct when opening and executing.
    /// </summary>
    public override async Task<int> UpdateDataAsync(DataTable changes, CancellationToken ct)
    {
        var query = _queryProvider.GetImportInsert();
        await using var cmd = _connection.CreateCommand();
        foreach (DataRow row in changes.Rows)
        {
            if (row.RowState == DataRowState.Modified)
            {
                query += Utils.BuildImportDataRow(row, IMPORT_FUNCTION, DataSource);
            }
        }

        if (_connection.State != ConnectionState.Open)
            await _connection.OpenAsync(ct);

        cmd.CommandText = query;
        return await cmd.ExecuteNonQueryAsync(ct);
    }

    /// <summary>
    /// Assembles the SQL in a fixed order: SELECT…FROM [dbo].[carrier], extension joins, free field
    /// joins, WHERE, then ORDER BY and OFFSET/FETCH. SQL Server requires this order.
    /// </summary>
    private SqlCommand BuildSelectCommand(TableAccessDefinition access, bool onlyPrimaryKeys = false)
    {
        UpdateIncludes(access);
        var cmd = new SqlCommand
        {
            CommandText = BuildColumnSelector(access, onlyPrimaryKeys)
        };

        AddOptionalIncludes(cmd, onlyPrimaryKeys);

        var freefields = GetFreeFieldNames();
        foreach (var fieldName in freefields)
        {
            if (onlyPrimaryKeys)
            {
                // In key mode a free field is joined only if a CompositeCondition filter mentions
                // it. For example, a filter on _FF_Shift adds the join for "Shift". A lone
                // SimpleCondition filter adds no free field join.
                if (access.FilterCondition is not CompositeCondition condition ||
                    !condition.Any(s => s.HasConditionForField(fieldName))) continue;
            }

            // The stripped name must match the ff_{name} alias used by BuildColumnSelector and
            // AppendCondition.
            var name = fieldName.Replace("_FF_", "");
            cmd.CommandText += _queryProvider.GetFreeFieldDataJoin(name);
        }

        SetFilters(cmd, access);

        // Custom ordering applies only to full selects. Otherwise paging falls back to ORDER BY
        // [objectid], because OFFSET/FETCH is only valid after an ORDER BY.
        if (!onlyPrimaryKeys && access.OrderConditions.Count > 0)
            SetOrder(cmd, access.OrderConditions);
        else if (access.Take > 0 || access.Skip > 0)
            cmd.CommandText += " ORDER BY [objectid] ";


        // For example, Skip = 20 and Take = 10 append " OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY",
        // which gives rows 21 to 30 in the chosen order.
        if (access.Take > 0 || access.Skip > 0)
            cmd.CommandText +=
                $" OFFSET {access.Skip} ROWS FETCH NEXT {access.Take} ROWS ONLY"; //Use OFFSET + FETCH next for supporting paging

        //Validate that the command is safe to execute against the database.
        cmd.CommandText.ValidateSqlCommand();
        
        return cmd;
    }

    /// <summary>
    /// Adds joins for the flags set by UpdateIncludes. The picture join is left out in key mode
    /// because no picture column is selected. The department and badge joins stay, so filters on
    /// those columns still resolve. Any visible contact column adds the one shared contact join.
    /// </summary>
    private void AddOptionalIncludes(SqlCommand cmd, bool onlyPrimaryKeys = false)
    {
        if (_includeDepartment)
            cmd.CommandText += _queryProvider.GetDepartmentJoin();

        if (!onlyPrimaryKeys && _includePicture)
            cmd.CommandText += _queryProvider.GetPictureJoin();

        if (_includeBadge)
            cmd.CommandText += _queryProvider.GetBadgeNumberJoin();

        if (_includeContactInitials ||
            _includeContactLastname ||
            _includeContactTitle ||
            _includeContactPhone ||
            _includeContactEmail)
            cmd.CommandText += _queryProvider.GetContactPersonJoin();
    }

    /// <summary>
    /// Counts matching rows without paging or ordering. FROM uses the DataSource's schema and table
    /// name, quoted. All visible free fields are joined so free field filters resolve. The finally
    /// block closes the connection even when the query fails.
    /// </summary>
    public override int GetRowCount(TableAccessDefinition access)
    {
        UpdateIncludes(access);
        using var cmd = new SqlCommand();
        cmd.CommandText =
            "SELECT COUNT(*) FROM ";
        if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
            cmd.CommandText += _commandBuilder.QuoteIdentifier(access.DataSource.TableSchema) + ".";

        cmd.CommandText += _commandBuilder.QuoteIdentifier(access.DataSource.TableName);

        AddOptionalIncludes(cmd);

        var freeFields = GetFreeFieldNames();
        foreach (var fieldName in freeFields)
        {
            var name = fieldName.Replace("_FF_", "");
            cmd.CommandText += _queryProvider.GetFreeFieldDataJoin(name);
        }

        SetFilters(cmd, access);


        try
        {
            if (_connection.State != ConnectionState.Open)
                _connection.Open();

            cmd.Connection = _connection;
            var val = cmd.ExecuteScalar();
            // COUNT(*) returns an int in SQL Server, so unboxing to int fits. A null result counts
            // as 0.
            return (int)(val ?? 0);
        }
        finally
        {
            _connection.Close();
        }
    }

    /// <summary>
    /// Async counterpart of GetRowCount; it also closes the connection in finally.
    /// </summary>
    public override async Task<int> GetRowCountAsync(TableAccessDefinition access, CancellationToken ct)
    {
        UpdateIncludes(access);
        await using var cmd = new SqlCommand();
        cmd.CommandText = @"SELECT COUNT(*) FROM ";
        if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
            cmd.CommandText += _commandBuilder.QuoteIdentifier(access.DataSource.TableSchema) + ".";

        cmd.CommandText += _commandBuilder.QuoteIdentifier(access.DataSource.TableName);

        AddOptionalIncludes(cmd);

        var freefields = GetFreeFieldNames();
        foreach (var fieldName in freefields)
        {
            var name = fieldName.Replace("_FF_", "");
            cmd.CommandText += _queryProvider.GetFreeFieldDataJoin(name);
        }

        SetFilters(cmd, access);

        try
        {
            if (_connection.State != ConnectionState.Open)
                await _connection.OpenAsync(ct);

            cmd.Connection = _connection;
            var val = await cmd.ExecuteScalarAsync(ct);
            return (int)(val ?? 0);
        }
        finally
        {
            _connection.Close();
        }
    }

    /// <summary>
    /// Each selected carrier column is written as [carrier].[name]. If no carrier column qualifies,
    /// the selector falls back to [carrier].*. Each enabled extension then adds an aliased column,
    /// for example ", [ext_badge].[badgenumber] AS [badgenumber]". In key mode only
    /// [carrier].[objectid] is selected.
    /// </summary>
    private string BuildColumnSelector(TableAccessDefinition access, bool onlyPrimaryKeys = false)
    {
        string selectors;
        if (!onlyPrimaryKeys)
        {
            selectors =
                string.Join(",",
                    access.DataSource.Columns.Where(p =>
                        p.EntityName == "carrier" && (RequiredColumns.Contains(p.ColumnName) ||
                                                      (!p.IsHidden && !p.Ignore))).Select(p =>
                        $"[carrier].{_commandBuilder.QuoteIdentifier(p.ColumnName)}"));
            selectors = selectors.Length > 0 ? selectors : "[carrier].*";
            if (_includeDepartment)
            {
                selectors += ", [ext_department].[name] AS [departement]\n";
            }

            if (_includePicture)
            {
                selectors += ", [ext_picture].[picture] AS [picture]\n";
            }

            if (_includeBadge)
            {
                selectors += ", [ext_badge].[badgenumber] AS [badgenumber]\n";
            }

            if (_includeContactTitle)
            {
                selectors += ", [ext_contact].[title] AS [contact_title]\n";
            }

            if (_includeContactInitials)
            {
                selectors += ", [ext_contact].[initials] AS [contact_initials]\n";
            }

            if (_includeContactLastname)
            {
                selectors += ", [ext_contact].[lastname] AS [contact_lastname]\n";
            }

            if (_includeContactPhone)
            {
                selectors += ", [ext_contact].[phonenumber] AS [contact_phonenumber]\n";
            }

            if (_includeContactEmail)
            {
                selectors += ", [ext_contact].[email] AS [contact_email]\n";
            }

            foreach (var f in GetFreeFieldNames())
            {
                // A free field column "_FF_Shift" becomes ", [ff_Shift].[value] AS [_FF_Shift]",
                // so the result keeps the DataSource's column name.
                selectors += $", [ff_{f.Replace("_FF_", "")}].[value] AS [{f}]\n";
            }
        }
        else
            selectors = "[carrier].[objectid]";


        // The table is fixed to [dbo].[carrier]. The WHERE keyword check is turned off because no
        // WHERE clause exists yet at this stage.
        var cmd = $"SELECT {selectors}\n" +
                  "FROM [dbo].[carrier]\n";

        //Validate the create sql command against malicious injections
        cmd.ValidateSqlCommand(validateComplexStatements: true, validateWhereKeyword: false);

        return cmd;
    }

    /// <summary>
    /// Column names are quoted but not table-qualified. For example, {lastname: Ascending,
    /// objectid: Descending} gives " ORDER BY [lastname] ASC, [objectid] DESC". The [..^2] slice
    /// drops the trailing ", ".
    /// </summary>
    private void SetOrder(SqlCommand cmd, Dictionary<string, SortOrder> orders)
    {
        var whereStatement = "";
        foreach (var order in orders)
            whereStatement += _commandBuilder.QuoteIdentifier(order.Key) + " " + GetOrder(order.Value) + ", ";

        if (whereStatement.Length > 0)
            cmd.CommandText +=
                " ORDER BY " + whereStatement[..^2];
    }

    /// <summary>
    /// Any value other than Ascending or Descending throws.
    /// </summary>
    private static string GetOrder(SortOrder op) =>
        op switch
        {
            SortOrder.Ascending => "ASC",
            SortOrder.Descending => "DESC",
            _ => throw new ArgumentOutOfRangeException(nameof(op), op, null)
        };

    /// <summary>
    /// The provider's removal filter is always added first, so removed records stay excluded even
    /// when there is no FilterCondition. Callers here use wherePresent = false, so a fresh WHERE is
    /// started.
    /// </summary>
    private void SetFilters(SqlCommand cmd, TableAccessDefinition access, bool wherePresent = false)
    {
        cmd.CommandText += wherePresent
            ? " AND "
            : " WHERE ";
        cmd.CommandText += _queryProvider.GetRemovalFilter();

        if (access.FilterCondition is null)
            return;

        cmd.CommandText += " AND ";
        _parameterIndex = 0;
        AppendCondition(cmd, access.FilterCondition);
    }

    /// <summary>
    /// Dispatches on the runtime type to the matching overload. Any other Condition kind appends
    /// nothing.
    /// </summary>
    private void AppendCondition(SqlCommand cmd, Condition condition)
    {
        if (condition is SimpleCondition s)
            AppendCondition(cmd, s);
        else if (condition is CompositeCondition c)
            AppendCondition(cmd, c);
    }

    /// <summary>
    /// Uses the DataSource column's entity name as the table alias. An unknown field makes First
    /// throw InvalidOperationException.
    /// </summary>
    private void AppendCondition(SqlCommand cmd, SimpleCondition condition)
    {
        var op = condition.Operator switch
        {
            SimpleConditionOperator.Equal => "=",
            SimpleConditionOperator.NotEqual => "!=",
            SimpleConditionOperator.GreaterThan => ">",
            SimpleConditionOperator.GreaterThanOrEqual => ">=",
            SimpleConditionOperator.LessThan => "<",
            SimpleConditionOperator.LessThanOrEqual => "<=",
            SimpleConditionOperator.Like => "LIKE",
            _ => throw new ArgumentOutOfRangeException()
        };

        var column = DataSource.Columns.First(p => p.ColumnName == condition.Field);
        var entityName = column.EntityName;
        var columnName = column.ColumnName;
        if (entityName == "ext_freefield")
        {
            // A free field is filtered on its join alias, for example _FF_Shift becomes
            // [ff_Shift].[value].
            entityName = "ff_" + columnName.Replace("_FF_", "");
            columnName = "value";
        }
        else if (entityName == "ext_contact")
        {
            // "contact_" is 8 characters, so contact_email becomes [ext_contact].[email].
            columnName = columnName[8..]; //Remove the contact_ part from the start of the column name.
        }
        else if (entityName == "ext_department")
        {
            columnName = "name"; //Just use the name column since this is the one users would expect.
        }

        cmd.CommandText += _commandBuilder.QuoteIdentifier(entityName) + "." +
                           _commandBuilder.QuoteIdentifier(columnName);

        //Create an parameter and add it's value. This also prevent sql injection attacks.
        var parameterName = "@param" + _parameterIndex++;
        // Each value is bound as a parameter, so successive conditions read "= @param0", "=
        // @param1" and so on.
        cmd.CommandText += $" {op} {parameterName} ";

        var param = cmd.CreateParameter();
        param.ParameterName = parameterName;
        param.Value = condition.Value;
        cmd.Parameters.Add(param);
    }

    /// <summary>
    /// An empty composite appends nothing. Otherwise the children are wrapped in parentheses and
    /// separated by the Combinator text. Recursion handles nesting; for example, And(a, Or(b, c))
    /// gives ( a AND ( b OR c ) ).
    /// </summary>
    private void AppendCondition(SqlCommand cmd, CompositeCondition condition)
    {
        if (!condition.Any()) return;

        cmd.CommandText += " ( ";
        var c = 0;
        for (var i = 0; i < condition.Count(); i++)
        {
            if (c > 0)
                cmd.CommandText += " " + condition.Combinator + " ";

            AppendCondition(cmd, condition[i]);
            c++;
        }

        cmd.CommandText += " ) ";
    }

    /// <summary>
    /// Disposes the shared connection, after which this instance cannot run queries.
    /// </summary>
    public override void Dispose() => _connection.Dispose();
}
