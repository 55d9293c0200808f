using System.Data;
using System.Data.Common;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;

namespace solreVex.Data.Extern;

/// <summary>Basic class to generate commands and quote SQL object names.</summary>
public class GenericQueryBuilder
{
    protected int ParameterIndex;

    /// <summary>
    /// Wraps the given object name in square brackets to correctly handle names that contain spaces
    /// or other special characters. This is important for Microsoft SQL Server.
    /// </summary>
    protected virtual string QuoteIdentifier(string objectName)
    {
        if (string.IsNullOrWhiteSpace(objectName))
        {
            throw new ArgumentException("Identifier cannot be null or empty.", nameof(objectName));
        }

        // 1. Escape closing brackets by doubling them: "Inventory]List" -> "Inventory]]List"
        // 2. Escape opening brackets to prevent bracket-injection attacks.
        var safeName = objectName.Replace("]", "]]").Replace("[", "[[");

        return $"[{safeName}]";
    }

    public virtual DbCommand PrepareCountCommand(TableAccessDefinition access, DbConnection connection)
    {
        var cmd = connection.CreateCommand();

        if (!access.DataSource.IsQueryBased)
        {
            // The count is taken over the whole table plus filters only; no ORDER BY or paging is
            // applied.
            cmd.CommandText = "SELECT COUNT(*) FROM ";

            if (!String.IsNullOrWhiteSpace(access.DataSource.TableSchema))
                cmd.CommandText += QuoteIdentifier(access.DataSource.TableSchema) + ".";

            cmd.CommandText += QuoteIdentifier(access.DataSource.TableName);
        }
        else
        {
            // query based data source:
            // e.g. Microsoft pubs example:
            // SELECT * FROM sales
            // ->
            // SELECT COUNT(*) FROM (SELECT * FROM sales) AS __subquery__
            cmd.CommandText = RewriteSelectQuery(access.DataSource.QueryText + Environment.NewLine, "COUNT(*)");
        }

        // The filters are applied outside the subquery, so they may only name columns that the
        // wrapped query returns.
        SetFilters(cmd, access);

        return cmd;
    }

    /// <summary>
    /// Prepares a database command to select data from a table or query using the specified access
    /// definition and connection.
    /// </summary>
    public virtual DbCommand PrepareSelectCommand(TableAccessDefinition access, DbConnection connection, bool onlyPrimaryKeys = false)
    {
        var cmd = connection.CreateCommand();

        cmd.CommandText = BuildBasicSelectQuery(access, onlyPrimaryKeys);

        SetFilters(cmd, access);

        // Ordering is added before the limits, so SetLimits can see an existing ORDER BY and does
        // not add a second one.
        SetOrder(cmd, access.OrderConditions);

        if (!onlyPrimaryKeys)
        {
            SetLimits(cmd, access);
        }

        return cmd;
    }

    /// <summary>
    /// Constructs a basic SQL SELECT query text based on the specified access definition and
    /// whether only primary key information is required.
    /// </summary>
    private string BuildBasicSelectQuery(TableAccessDefinition access, bool onlyPrimaryKeys)
    {
        string queryText;

        if (!access.DataSource.IsQueryBased)
        {
            // regular table based data source, filter for columns
            // e.g. "SELECT [action],[name],[text],[description],[learmore] FROM [GameCampaignText]"
            string selectors;

            if (!onlyPrimaryKeys)
            {
                selectors = String.Join(",", access.ColumnNames.Select(QuoteIdentifier));

                // With no columns listed, every column is selected.
                selectors = selectors.Length > 0 ? selectors : "*";
            }
            else
            {
                // select the primary key column name only
                var pColName = access.DataSource.PrimaryKeyColumnName;

                // First() throws when the key column is not in Columns, so the configured key name
                // has to match one of the listed columns exactly, case included.
                selectors = access.DataSource.Columns
                    .Where(p => p.ColumnName == pColName)
                    .Select(p => QuoteIdentifier(p.ColumnName))
                    .First();
            }

            // Like the count command, this query prefixes the table with TableSchema when one is set.
            queryText = "SELECT " + selectors + " FROM ";

            if (!String.IsNullOrWhiteSpace(access.DataSource.TableSchema))
                queryText += QuoteIdentifier(access.DataSource.TableSchema) + ".";

            queryText += QuoteIdentifier(access.DataSource.TableName);
        }
        else
        {
            // query based data source, wrapped as a subquery:
            // e.g. Microsoft pubs example:
            // SELECT * FROM sales
            // ->
            // SELECT <primary key> FROM (SELECT * FROM sales) AS __subquery__
            queryText = access.DataSource.QueryText + Environment.NewLine;

            queryText = RewriteSelectQuery(queryText, onlyPrimaryKeys ? access.DataSource.PrimaryKeyColumnName : "*");
        }

        return queryText;
    }

    /// <summary>Prepares a database command to insert new rows into a table based on the current data.</summary>
    /// <param name="changes">
    /// The changes to be applied. All fields that are considered new will be inserted.
    /// </param>
    /// <param name="connection">Database connection.</param>
    /// <returns>A command to execute, <c>null</c> if there is no data to insert.</returns>
    public virtual DbCommand? PrepareInsertCommand(
        DataTable changes,
        DbConnection connection
    )
    {
        // need new rows
        var newRows = changes.Rows
            .Cast<DataRow>()
            .Where(r => r.RowState == DataRowState.Added)
            .ToList();

        if (newRows.Count == 0)
        {
            return null;
        }

        // Auto increment columns are left out so the database assigns their values; every other
        // column, including read only ones, is inserted.
        var columnsToInsert = changes.Columns
            .Cast<DataColumn>()
            .Where(p => !p.AutoIncrement)
            .OrderBy(p => p.Ordinal)
            .ToList();

        if (columnsToInsert.Count == 0)
        {
            throw new InvalidOperationException($"No writable columns found for table '{changes.TableName}'.");
        }

        var cmd = connection.CreateCommand();

        var columnNames = string.Join(", ", columnsToInsert.Select(c => QuoteIdentifier(c.ColumnName)));

        var rowValues = new List<string>();

        int paramCounter = 0;

        // Create a unique parameter placeholder for every single row and column being inserted
        foreach (var row in newRows)
        {
            var rowParams = new List<string>();

            foreach (var column in columnsToInsert)
            {
                // Each parameter name is unique across all rows, for example 2 rows by 3 columns
                // give @p0 to @p5. Large batches can go past the provider's parameter limit (2100
                // on SQL Server).
                var paramName = $"@p{paramCounter++}";

                rowParams.Add(paramName);

                AddParameter(cmd, paramName, row[column]);
            }

            rowValues.Add($"({string.Join(", ", rowParams)})");
        }

        // All new rows go in as one multi row INSERT, so a failure on any row rejects the whole
        // statement.
        cmd.CommandText = $"INSERT INTO {QuoteIdentifier(changes.TableName)} ({columnNames}) VALUES {string.Join(", ", rowValues)}";

        return cmd;
    }

    /// <summary>Prepares a database command to update existing rows in a table based on the current data.</summary>
    /// <param name="changes">
    /// The changes to be applied. All fields that are considered updated rows will be updated.
    /// </param>
    /// <param name="connection">Database connection.</param>
    /// <returns>A command to execute, <c>null</c> if there is no data to update.</returns>
    public virtual DbCommand? PrepareUpdateCommand(
        DataTable changes,
        DbConnection connection
    )
    {
        var primaryKeys = changes.PrimaryKey;
        if (primaryKeys == null || primaryKeys.Length == 0)
        {
            throw new InvalidOperationException($"No primary key defined on table '{changes.TableName}'.");
        }

        var modifiedRows = changes.Rows
            .Cast<DataRow>()
            .Where(r => r.RowState == DataRowState.Modified)
            .ToList();

        if (modifiedRows.Count == 0)
        {
            return null;
        }

        // Only the first key column is used, so with a compound key the WHERE clause matches on a
        // single column.
        var primaryKeyName = primaryKeys[0].ColumnName;

        var quotedPrimaryKey = QuoteIdentifier(primaryKeyName);

        var table = QuoteIdentifier(changes.TableName);

        var columnsToUpdate = changes.Columns
            .Cast<DataColumn>()
            .Where(col => !col.AutoIncrement && !col.ReadOnly && col.ColumnName != primaryKeyName)
            .ToList();

        // If there is no column that can be set, nothing is updated even when there are modified
        // rows.
        if (columnsToUpdate.Count == 0) return null;

        var cmd = connection.CreateCommand();

        var sqlCommands = new List<string>(modifiedRows.Count);

        int paramCounter = 0;

        foreach (var row in modifiedRows)
        {
            var setClauses = new List<string>(columnsToUpdate.Count);

            // SET [col1] = @p0, [col2] = @p1
            foreach (var col in columnsToUpdate)
            {
                var paramName = $"@p{paramCounter++}";

                setClauses.Add($"{QuoteIdentifier(col.ColumnName)} = {paramName}");

                AddParameter(cmd, paramName, row[col]);
            }

            // WHERE [id] = @p2
            var primaryKeyParam = $"@p{paramCounter++}";

            // The Original version is used so that a row whose key value was edited still finds
            // its stored row.
            AddParameter(cmd, primaryKeyParam, row[primaryKeyName, DataRowVersion.Original]);

            sqlCommands.Add($"UPDATE {table} SET {string.Join(", ", setClauses)} WHERE {quotedPrimaryKey} = {primaryKeyParam};");
        }

        // The UPDATE statements are joined into one batch command, and each one ends with a
        // semicolon.
        cmd.CommandText = string.Join(Environment.NewLine, sqlCommands);

        return cmd;
    }

    /// <summary>Prepares a database command to delete rows from a table based on the current data.</summary>
    /// <param name="changes">
    /// The changes to be applied. All fields that are considered deletions will be deleted.
    /// </param>
    /// <param name="connection">Database connection.</param>
    /// <returns>A command to execute, <c>null</c> if there is no data to delete.</returns>
    public virtual DbCommand? PrepareDeleteCommand(
        DataTable changes,
        DbConnection connection
    )
    {
        var primaryKeys = changes.PrimaryKey;
        if (primaryKeys == null || primaryKeys.Length == 0)
        {
            throw new InvalidOperationException($"No primary key defined on table '{changes.TableName}'.");
        }

        var deletedRows = changes.Rows
            .Cast<DataRow>()
            .Where(r => r.RowState == DataRowState.Deleted)
            .ToList();

        if (deletedRows.Count == 0)
        {
            return null;
        }

        var cmd = connection.CreateCommand();

        // WHERE [id]
        var primaryKeyName = primaryKeys[0].ColumnName;

        var quotedPrimaryKey = QuoteIdentifier(primaryKeyName);

        var table = QuoteIdentifier(changes.TableName);

        var paramList = new List<string>();

        int paramCounter = 0;

        // Extract the original primary key values before the row was deleted
        foreach (var row in deletedRows)
        {
            var inParam = $"@p{paramCounter++}";

            paramList.Add(inParam);

            // Critical: Fetch 'Original' version while the row is still marked as Deleted
            AddParameter(cmd, inParam, row[primaryKeys[0], DataRowVersion.Original]);
        }

        // One IN list deletes every row at once, for example 3 rows give IN (@p0, @p1, @p2).
        cmd.CommandText = $"DELETE FROM {table} WHERE {quotedPrimaryKey} IN ({string.Join(", ", paramList)})";

        return cmd;
    }

    /// <summary>
    /// Adds a parameter to the command object. Used to have different database specific
    /// implementations.
    /// </summary>
    protected virtual void AddParameter(DbCommand cmd, string name, object value)
    {
        var p = cmd.CreateParameter();

        p.ParameterName = name;
        p.Value = value;

        cmd.Parameters.Add(p);
    }

    /// <summary>
    /// Rewrites a SQL SELECT query using a subquery wrapper to correctly apply aggregations (like
    /// Count(*)) or column filtering without execution errors.
    /// </summary>
    /// <param name="query">The original SELECT query text.</param>
    /// <param name="selectors">
    /// The columns or aggregate function to select, e.g., "*", "(*)", or "Count(*)".
    /// </param>
    /// <returns>A new SQL query string.</returns>
    /// <exception cref="ArgumentException">Thrown when the input query is null or empty.</exception>
    protected static string RewriteSelectQuery(string query, string selectors)
    {
        if (string.IsNullOrWhiteSpace(query))
        {
            throw new ArgumentException("Query cannot be null or empty.", nameof(query));
        }

        // Clean semicolons and trailing spaces before adding the closing parenthesis
        var cleanQuery = query.Trim().TrimEnd(';');

        // Both the alias and the wrapper are required by SQL Server for a derived table.
        return $"SELECT {selectors} FROM ({cleanQuery}) AS __subquery__";
    }

    /// <summary>
    /// Applies any filter conditions provided by the token callback, using the <see
    /// cref="TableAccessDefinition" />.
    /// </summary>
    /// <param name="cmd">The current SQL command.</param>
    /// <param name="access">The access definition that contains the data like columns to select.</param>
    /// <param name="wherePresent">
    /// Indicates if a WHERE token has been added already. All filters added by the token callback
    /// will change from a WHERE to an AND prefix.
    /// </param>
    protected virtual void SetFilters(
        DbCommand cmd,
        TableAccessDefinition access,
        bool wherePresent = false //  => true if WHERE has already been added.
    )
    {
        if (access.FilterCondition == null)
        {
            return;
        }

        // The WHERE or AND keyword is written before the condition is known to produce anything;
        // an empty composite writes a constant (see AppendCondition).
        cmd.CommandText += wherePresent ? " AND " : " WHERE ";

        // Resetting to zero is safe only because each command gets SetFilters once; the insert,
        // update and delete commands use a separate @p naming scheme.
        ParameterIndex = 0;

        AppendCondition(cmd, access.FilterCondition);
    }

    /// <summary>
    /// Overload method to be able to invoke <see cref="AppendCondition(DbCommand,Condition)" />
    /// with a <see cref="SimpleCondition" /> or <see cref="CompositeCondition" />.
    /// </summary>
    protected virtual bool AppendCondition(DbCommand cmd, Condition condition)
    {
        return condition switch
        {
            SimpleCondition c => AppendCondition(cmd, c),
            CompositeCondition c => AppendCondition(cmd, c),
            _ => false
        };
    }

    /// <summary>Recursively creates the SQL representation for a <see cref="SimpleCondition" />.</summary>
    protected virtual bool AppendCondition(DbCommand cmd, SimpleCondition condition)
    {
        var op = GetOperator(condition);

        // The field is quoted inline here instead of through QuoteIdentifier, so opening brackets
        // are not doubled and an empty field name is not rejected.
        var field = condition.Field?.Replace("]", "]]");

        if (condition.Value == null)
        {
            // A null value is written as a literal NULL with no parameter, together with the IS or
            // IS NOT that GetOperator picks.
            cmd.CommandText += $"[{field}] {op} NULL ";
        }
        else
        {
            var paramName = "@param" + this.ParameterIndex++;

            cmd.CommandText += $"[{field}] {op} {paramName} ";

            var parameter = cmd.CreateParameter();

            parameter.ParameterName = paramName;
            parameter.Value = condition.Value;

            cmd.Parameters.Add(parameter);
        }

        return true;
    }

    /// <summary>
    /// Maps the <see cref="SimpleCondition.Operator" /> of the condition to a SQL string
    /// representation.
    /// </summary>
    protected virtual string GetOperator(SimpleCondition condition)
    {
        return condition.Operator switch
        {
            SimpleConditionOperator.Equals =>
                condition.Value != null ? "=" :
                condition.Value == null ? "IS" :
                throw new ArgumentOutOfRangeException(nameof(condition)),
            SimpleConditionOperator.NotEquals =>
                condition.Value != null ? "!=" :
                condition.Value == null ? "IS NOT" :
                throw new ArgumentOutOfRangeException(nameof(condition)),
            SimpleConditionOperator.GreaterThan => ">",
            SimpleConditionOperator.GreaterEqualsThan => ">=",
            SimpleConditionOperator.LessThan => "<",
            SimpleConditionOperator.LessEqualsThan => "<=",
            SimpleConditionOperator.Like => "LIKE",
            _ => throw new ArgumentOutOfRangeException(nameof(condition)),
        };
    }

    /// <summary>
    /// Recursively creates the SQL representation for a <see cref="CompositeCondition" />, dealing
    /// with grouping in parentheses as well as the combination of multiple conditions.
    /// </summary>
    /// <returns>Always true: a group is always written.</returns>
    protected virtual bool AppendCondition(DbCommand cmd, CompositeCondition condition)
    {
        cmd.CommandText += " ( ";

        int conditions = 0;

        for (var i = 0; i < condition.Count(); i++)
        {
            // The combinator is added only after a condition that counted, so a leading
            // non-matching condition does not leave a stray AND or OR.
            if (conditions > 0)
            {
                cmd.CommandText += $" {condition.Combinator} ";
            }

            if (AppendCondition(cmd, condition[i]))
            {
                conditions++;
            }
        }

        // An empty group writes a constant, so no "(  )" reaches the SQL: an empty Or matches
        // nothing, an empty And matches everything.
        if (conditions == 0)
        {
            cmd.CommandText += condition.Combinator == CombinatorOperator.Or ? " 1 = 0 " : " 1 = 1 ";
        }

        cmd.CommandText += " ) ";

        return true;
    }

    /// <summary>
    /// Applies all sort conditions, i.e. sorting by a specific field, depending on the sort order
    /// (ascending or descending).
    /// </summary>
    protected virtual void SetOrder(
        DbCommand cmd,
        Dictionary<string, SortOrder> orders)
    {
        // create sort <Column Name> <order> sections
        var sortOrder = "";

        foreach (var column in orders)
        {
            sortOrder += QuoteIdentifier(column.Key) + " " + GetOrder(column.Value) + ", ";
        }

        // if any sort columns are defined, append the ORDER BY clause
        if (sortOrder.Length > 0)
        {
            // The [..^2] slice cuts off the trailing ", " after the last column.
            cmd.CommandText += " ORDER BY " + sortOrder[..^2];
        }
    }

    /// <summary>
    /// Applies paging with the given <see cref="TableAccessDefinition.Take" /> and <see
    /// cref="TableAccessDefinition.Skip" />.
    /// </summary>
    protected virtual void SetLimits(DbCommand cmd, TableAccessDefinition access)
    {
        // Paging is skipped only when both values are zero or less; Take 0 with Skip above 0 skips
        // rows and returns all the rest.
        if (access is {Take: <= 0, Skip: <= 0})
        {
            return;
        }

        // With no columns listed there is no column to build a default ORDER BY from, so a
        // constant sort expression is used instead.
        if (!access.ColumnNames.Any() && !cmd.CommandText.Contains("ORDER BY"))
        {
            cmd.CommandText += " ORDER BY (SELECT NULL)";
        }

        if (!cmd.CommandText.Contains("ORDER BY"))
        {
            // OFFSET/FETCH needs an ORDER BY, so the first selected column becomes the fallback
            // sort key.
            cmd.CommandText += " ORDER BY [" + access.ColumnNames.First()?.Replace("]", "]]") + "]";
        }

        cmd.CommandText += $" OFFSET {access.Skip} ROWS" + (access.Take > 0 ? $" FETCH NEXT {access.Take} ROWS ONLY" : "");
    }

    /// <summary>Maps the <see cref="SortOrder" /> to a(n) (DB) engine specific string.</summary>
    protected virtual string GetOrder(SortOrder sort)
    {
        // Database engines such as postgresql, MS SQL and SQLite all support the "ASC" and "DESC" notation.
        // If there are database engines that do not, this method must be extended to return the correct
        // sort order.
        return sort switch
        {
            SortOrder.Ascending => "ASC",
            SortOrder.Descending => "DESC",
            _ => throw new ArgumentOutOfRangeException(nameof(sort), sort, null)
        };
    }
}
