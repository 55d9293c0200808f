using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using solreVex.Shared.Conditions;
using solreVex.Shared.Models;

namespace solreVex.Data.Shared;

public class GenericQueryBuilder
{
    protected int ParameterIndex;

    /// <summary>
    /// Brackets the name and doubles any closing bracket, so "a]b" becomes "[a]]b]"; providers with
    /// other quoting override this.
    /// </summary>
    protected virtual string QuoteIdentifier(string objectName) => $"[{objectName?.Replace("]", "]]")}]";
    
    /// <summary>
    ///     Creates a command to obtain the number of rows of the table defined in the given {TableAccessDefinition}.
    ///     Filter conditions are obeyed.
    /// </summary>
    /// <param name="access">The data access to get data for.</param>
    /// <param name="connection">The database connection to use.</param>
    /// <returns>The {DbCommand}.</returns>
    public virtual DbCommand PrepareCountCommand(TableAccessDefinition access, DbConnection connection)
    {
        var cmd = connection.CreateCommand();
        if (!access.DataSource.IsQueryBased)
        {
            cmd.CommandText = "SELECT COUNT(*) FROM ";
            if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
                cmd.CommandText += $"{QuoteIdentifier(access.DataSource.TableSchema)}.";
            cmd.CommandText += $"{QuoteIdentifier(access.DataSource.TableName)}";
        }
        else
        {
            // For query-based sources the select list is replaced by COUNT(*); see
            // RewriteSelectQuery for its limits.
            cmd.CommandText = RewriteSelectQuery($"{access.DataSource.QueryText}{Environment.NewLine}", "COUNT(*)");
        }

        SetFilters(cmd, access);

        return cmd;
    }

    /// <summary>
    ///     Creates a command to fetch all data rows of the table defined in the given {TableAccessDefinition}, paginating,
    ///     ordering and filtering as requested in the query parameters.
    /// </summary>
    /// <param name="access">The data access definition for the table to get data for.</param>
    /// <param name="connection">The database connection to use.</param>
    /// <param name="onlyPrimaryKeys">
    ///     If the resulting query only should request primary keys. Note, that ordering and filtering are still part
    ///     of the resulting query, paginating is not.
    /// </param>
    /// <returns>The {DbCommand}.</returns>
    public virtual DbCommand PrepareSelectCommand(TableAccessDefinition access, DbConnection connection,
        bool onlyPrimaryKeys = false)
    {
        var cmd = connection.CreateCommand();
        cmd.CommandText = BuildBasicSelectQuery(access, onlyPrimaryKeys);
        // Order matters: WHERE, then ORDER BY, then OFFSET/FETCH, because SetLimits checks for an
        // existing ORDER BY.
        SetFilters(cmd, access);
        SetOrder(cmd, access.OrderConditions);
        // Key-only queries are never paged, so every matching key is returned.
        if (!onlyPrimaryKeys) SetLimits(cmd, access);

        return cmd;
    }

    private string BuildBasicSelectQuery(TableAccessDefinition access, bool onlyPrimaryKeys)
    {
        string basicQuery;
        if (!access.DataSource.IsQueryBased)
        {
            string columnNames;
            if (!onlyPrimaryKeys)
            {
                // No columns requested falls back to SELECT *.
                columnNames = string.Join(",", access.ColumnNames.Select(QuoteIdentifier));
                columnNames = columnNames.Length > 0 ? columnNames : "*";
            }
            else
            {
                string pColName = access.DataSource.PrimaryKeyColumnName;
                // First() throws if the configured key column is not among the source columns.
                columnNames = access.DataSource.Columns.Where(p => p.ColumnName == pColName).Select(p => QuoteIdentifier(p.ColumnName)).First();
            }

            // As in the count query, the schema is prefixed when set.
            var schemaPrefix = string.IsNullOrWhiteSpace(access.DataSource.TableSchema)
                ? ""
                : $"{QuoteIdentifier(access.DataSource.TableSchema)}.";
            basicQuery = $"SELECT {columnNames} FROM {schemaPrefix}{QuoteIdentifier(access.DataSource.TableName)}";
        }
        else
        {
            basicQuery = $"{access.DataSource.QueryText}{Environment.NewLine}";
            // Keeps the query's FROM part and replaces only its select list with the key column
            // name, which is not quoted.
            if (onlyPrimaryKeys) basicQuery = RewriteSelectQuery(basicQuery, access.DataSource.PrimaryKeyColumnName);
        }

        return basicQuery;
    }
    
    /// <summary>
    ///     Creates a command to insert new dataset rows defined in the given {DataTable} in changes into the database
    ///     of the given connection. {changes} must have a {DataTable.TableName} set. Each new
    ///     row must hold {DataRow.RowState} = {DataRowState.Added}.
    ///     <br />
    ///     The data source provider must override this method globally because native C# writing operations (i.e.
    ///     without a database API) cannot use a DbCommand.
    /// </summary>
    /// <param name="changes">The table holding the rows to insert.</param>
    /// <param name="connection">The database connection to use.</param>
    /// <returns>The {DbCommand}.</returns>
    public virtual DbCommand PrepareInsertCommand(DataTable changes, DbConnection connection)
    {
        var cmd = connection.CreateCommand();

        // get relevant DataColumns
        var columns = changes.Columns.Cast<DataColumn>()
            .Where(p => !p.AutoIncrement)
            .OrderBy(p => p.Ordinal)
            .ToList();

        // write column names to CommandText
        var sqlColumns = string.Join(',', columns.Select(c => QuoteIdentifier(c.ColumnName)));

        // write fixed query beginning
        var sql = $"INSERT INTO {QuoteIdentifier(changes.TableName)} ({sqlColumns}) VALUES ";

        // Parameter numbers run across all rows, so two added rows with three columns use @param0
        // to @param5.
        var c = 0;
        foreach (DataRow row in changes.Rows)
            if (row.RowState == DataRowState.Added)
            {
                sql += "(";
                foreach (var column in columns)
                {
                    var paramName = $"@param{c++}";
                    sql += $"{paramName} ,";

                    // create parameter
                    AddParameter(cmd, paramName, row[column]);
                }

                // Each value is followed by " ,", so the trim leaves a trailing space before the
                // closing parenthesis, which SQL accepts.
                sql = sql.TrimEnd(','); //remove last comma of this query
                sql += "),";
            }

        // remove last comma
        sql = sql.TrimEnd(',');

        // fill in CommandText
        cmd.CommandText = sql;
        return cmd;
    }

    /// <summary>
    ///     Creates a command to update all data values of data rows defined in the given {DataTable} in changes and the
    ///     database of the given connection. {changes} must have a {DataTable.TableName} set. Each
    ///     updated row must hold {DataRow.RowState} = {DataRowState.Modified}.
    ///     <br />
    ///     The data source provider must override this method globally because native C# writing operations (i.e.
    ///     without a database API) cannot use a DbCommand.
    /// </summary>
    /// <param name="changes">The table holding the rows to update.</param>
    /// <param name="connection">The database connection to use.</param>
    /// <returns>The {DbCommand}.</returns>
    public virtual DbCommand PrepareUpdateCommand(DataTable changes, DbConnection connection)
    {
        var cmd = connection.CreateCommand();

        // get all modified rows
        var sql = "";

        var c = 0;
        var nc = changes.Columns.Count;
        // Throws IndexOutOfRangeException if the table has no primary key set.
        var primaryKeyColumnName = changes.PrimaryKey[0].ColumnName; //primary key check already made on database level
        foreach (DataRow row in changes.Rows)
            if (row.RowState == DataRowState.Modified)
            {
                sql += $"UPDATE {QuoteIdentifier(changes.TableName)} SET ";
                for (var i = 0; i < nc; i++)
                {
                    var tmp = changes.Columns[i];
                    // The key column is never written, only used in the WHERE clause; its current
                    // value identifies the row.
                    if (tmp.ColumnName == primaryKeyColumnName)
                        continue; //if statement inverted to reduce nested length

                    // write updated column with new value
                    var paramName = $"@param{c++}";
                    sql += $"{QuoteIdentifier(tmp.ColumnName)} = {paramName} ,";

                    // create parameter
                    AddParameter(cmd, paramName, row[tmp]);
                }

                sql = sql.TrimEnd(','); //remove last comma of this query

                // write where clause
                {
                    // The WHERE parameter continues the same counter so names stay unique across
                    // all statements in the batch.
                    var paramName = $"@param{c++}";
                    sql += $" WHERE {QuoteIdentifier(primaryKeyColumnName)} = {paramName}";

                    // create parameter
                    AddParameter(cmd, paramName, row[primaryKeyColumnName]);
                }

                // One UPDATE statement per modified row, all sent as a single command text.
                sql += ";\n";
            }

        // fill in CommandText
        cmd.CommandText = sql;
        return cmd;
    }

    /// <summary>
    ///     Creates a command to delete all rows defined in the given {DataTable} changes from the database
    ///     of the given connection. {changes} must have a {DataTable.TableName} set. Each deleted
    ///     row must hold {DataRow.RowState} = {DataRowState.Deleted}.
    ///     <br />
    ///     The data source provider must override this method globally because native C# writing operations (i.e.
    ///     without a database API) cannot use a DbCommand.
    /// </summary>
    /// <param name="changes">The table holding the rows to delete.</param>
    /// <param name="connection">The database connection to use.</param>
    /// <returns>The {DbCommand}.</returns>
    public virtual DbCommand PrepareDeleteCommand(DataTable changes, DbConnection connection)
    {
        var cmd = connection.CreateCommand();

        var sql = $"DELETE FROM {QuoteIdentifier(changes.TableName)} WHERE ";
        var primaryKeys = changes.PrimaryKey;
        if (primaryKeys == null || primaryKeys.Length == 0)
            throw new InvalidOperationException("No primary key defined.");

        var c = 0;
        var nr = changes.Rows.Count;
        var pkeyName = primaryKeys[0].ColumnName;
        for (var i = 0; i < nr; i++)
        {
            var row = changes.Rows[i];

            // check if row is deleted
            if (row.RowState == DataRowState.Deleted)
            {
                //different approach than in prep. update because datatable #deleted rows not necessarily equals command params
                var paramName = $"@param{c++}";
                // Key values are OR-chained into one WHERE; three deleted rows give "k = @param0
                // ORk = @param1 ORk = @param2 OR".
                sql += $"{QuoteIdentifier(pkeyName)} = {paramName} OR";

                // create parameter
                AddParameter(cmd, paramName, row[primaryKeys[0], DataRowVersion.Original]);
            }
        }

        // Drops the trailing "OR". With no deleted rows this leaves "... WHE".
        cmd.CommandText = sql[..^2];
        return cmd;
    }

    protected virtual void AddParameter(DbCommand cmd, string name, object value)
    {
        var param = cmd.CreateParameter();
        param.ParameterName = name;
        param.Value = value;
        cmd.Parameters.Add(param);
    }

    protected static string RewriteSelectQuery(string query, string selectors)
    {
        // Matches the first "select" and "from" anywhere, case-insensitive, including inside names
        // or subqueries, so only simple queries rewrite correctly.
        var selectIndex = query.IndexOf("select", StringComparison.InvariantCultureIgnoreCase);
        var fromIndex = query.IndexOf("from", StringComparison.InvariantCultureIgnoreCase);
        if (selectIndex < 0 || fromIndex < 0)
            throw new ArgumentException("Malformed SQL query.", nameof(query));
        // Moves past the six letters of "select" so the keyword itself is kept.
        selectIndex += 6;

        return query.Remove(selectIndex, fromIndex - selectIndex).Insert(selectIndex, $" {selectors} ");
    }

    protected virtual void SetFilters(DbCommand cmd, TableAccessDefinition access, bool wherePresent = false)
    {
        if (access.FilterCondition is null)
            return;
        cmd.CommandText += wherePresent ? " AND " : " WHERE ";
        // Restarts numbering per command; insert/update/delete use their own counters and never
        // reach this.
        ParameterIndex = 0;
        AppendCondition(cmd, access.FilterCondition);
    }

    protected virtual bool AppendCondition(DbCommand cmd, Condition condition)
    {
        return condition switch
        {
            SimpleCondition s => AppendCondition(cmd, s),
            CompositeCondition co => AppendCondition(cmd, co),
            _ => false
        };
    }

    protected virtual bool AppendCondition(DbCommand cmd, SimpleCondition condition)
    {
        var comparison = GetOperator(condition);

        // A null value is written as literal NULL with IS or IS NOT, because "= NULL" never
        // matches in SQL.
        if (condition.Value is null)
        {
            cmd.CommandText += $"{QuoteIdentifier(condition.Field)} {comparison} NULL ";
            return true;
        }

        // Create a named parameter
        var paramName = $"@param{ParameterIndex++}";
        cmd.CommandText += $"{QuoteIdentifier(condition.Field)} {comparison} {paramName} ";

        // Create a database parameter object and add it to command
        var param = cmd.CreateParameter();
        param.ParameterName = paramName;
        param.Value = condition.Operator == SimpleConditionOperator.StartsWith
            ? $"{condition.Value}%"
            : condition.Value;
        cmd.Parameters.Add(param);

        return true;
    }

    protected virtual string GetOperator(SimpleCondition condition)
    {
        return condition.Operator switch
        {
            SimpleConditionOperator.Equals when condition.Value is not null => "=",
            SimpleConditionOperator.Equals when condition.Value is null => "IS",
            SimpleConditionOperator.NotEquals when condition.Value is not null => "!=",
            SimpleConditionOperator.NotEquals when condition.Value is null => "IS NOT",
            SimpleConditionOperator.GreaterThan => ">",
            SimpleConditionOperator.GreaterThanEqual => ">=",
            SimpleConditionOperator.SmallerThan => "<",
            SimpleConditionOperator.SmallerThanEqual => "<=",
            SimpleConditionOperator.StartsWith => "LIKE",
            _ => throw new ArgumentOutOfRangeException(nameof(condition))
        };
    }

    protected virtual bool AppendCondition(DbCommand cmd, CompositeCondition condition)
    {
        cmd.CommandText += " ( ";
        var c = 0;

        // Separators are added only between conditions that wrote text, but a composite that wrote
        // nothing still leaves an empty "( )" behind.
        for (var i = 0; i < condition.Count(); i++)
        {
            if (c > 0) cmd.CommandText += $" {condition.Combinator} ";
            Condition cond = condition[i];
            if (AppendCondition(cmd, cond)) c++;
        }

        cmd.CommandText += " ) ";
        return c > 0;
    }

    protected virtual void SetOrder(DbCommand cmd, Dictionary<string, SortOrder> orders)
    {
        var orderBy = "";

        foreach (var pair in orders)
            orderBy += $"{QuoteIdentifier(pair.Key)} {GetOrder(pair.Value)}, ";

        if (orderBy.Length > 0)
            cmd.CommandText += $" ORDER BY {orderBy[..^2]}";
    }

    protected virtual void SetLimits(DbCommand cmd, TableAccessDefinition access)
    {
        // Paging only applies when Take or Skip is positive.
        if (access is { Take: <= 0, Skip: <= 0 })
            return;

        if (!access.ColumnNames.Any())
            return; //no columns to get values for, don't request data

        //https://msdn.microsoft.com/en-us/library/ms188385.aspx Syntax is mandatory for ORDER BY with OFFSET+FETCH NEXT statements.
        //Currently the whole logic is located inside the sql commands.

        if (!cmd.CommandText.Contains("ORDER BY"))
            cmd.CommandText += $" ORDER BY {QuoteIdentifier(access.ColumnNames.First())}";

        cmd.CommandText += $" OFFSET {access.Skip} ROWS";
        if (access.Take > 0)
            cmd.CommandText += $" FETCH NEXT {access.Take} ROWS ONLY";
    }

    protected virtual string GetOrder(SortOrder sort)
    {
        return sort switch
        {
            SortOrder.Ascending => "ASC",
            SortOrder.Descending => "DESC",
            _ => throw new ArgumentOutOfRangeException(nameof(sort), sort, null)
        };
    }
}
