/*
 * Reads SQL Server catalog metadata (column definitions, table and view names, schema names and
 * identity flags) and checks SQL text with the SqlParser before it is run. Each query method opens
 * the given connection if it is not already open, binds names as parameters and hands the command
 * to DbCommandUtils to read the rows. GetColumnDefinitions passes each column's SQL type name
 * through SqlTypeToSystemType and stores the CLR type name it gets back. IsColumnAutoIncrement
 * closes the connection in its finally block, even when it arrived open. ValidateSqlCommand throws
 * on parse errors and, depending on its flags, on multiple batches, DELETE/DROP tokens or ORDER
 * tokens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.SqlParser.Parser;
using Microsoft.SqlServer.Management.SqlParser.SqlCodeDom;
using solreVex.Shared.Models;
using solreVex.Data.Shared.Utils;

namespace solreVex.Data.SqlServer.Shared;

public static class Utils
{
    /// <summary>
    /// Matching is exact and case-sensitive. Any name not listed here, such as "numeric" or
    /// "smallmoney", throws, which aborts GetColumnDefinitions for the whole table. Every date and
    /// time type, including time and datetimeoffset, maps to DateTime.
    /// </summary>
    private static Type SqlTypeToSystemType(string type)
    {
        return type switch
        {
            "bigint" => typeof(long),
            "binary" or "image" or "timestamp" or "varbinary" => typeof(byte[]),
            "bit" => typeof(bool),
            "nchar" or "ntext" or "xml" or "varchar" or "text" or "char" or "nvarchar" => typeof(string),
            "datetime2" or "time" or "date" or "datetime" or "smalldatetime" or "datetimeoffset" => typeof(DateTime),
            "money" or "decimal" => typeof(decimal),
            "real" => typeof(float),
            "float" => typeof(double),
            "uniqueidentifier" => typeof(Guid),
            "int" => typeof(int),
            "smallint" => typeof(Int16),
            "tinyint" => typeof(byte),
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null),
        };
    }

    /// <summary>
    /// Returns one entry per INFORMATION_SCHEMA.COLUMNS row for the table and schema, so an unknown
    /// table yields an empty list rather than an error. The query has no ORDER BY, so the order is
    /// whatever the server returns.
    /// </summary>
    public static List<ColumnDefinition> GetColumnDefinitions(SqlConnection connection, string schemaName, string tableName)
    {
        // Open the database connection, if not already open.
        if (connection.State != ConnectionState.Open)
        {
            connection.Open();
        }

        if (connection.State != ConnectionState.Open)
        {
            // Ensure the connection is open.
            connection.Open();
        }

        // Create a new SQL command for retrieving column definitions.
        using var cmd = new SqlCommand(@"SELECT 
    INFO.COLUMN_NAME as ColumnName, 
    INFO.CHARACTER_MAXIMUM_LENGTH as MaxLength, 
    INFO.IS_NULLABLE as IsNullable, 
    INFO.DATA_TYPE as ColumnTypeName
FROM INFORMATION_SCHEMA.COLUMNS AS INFO
WHERE INFO.TABLE_NAME = @tableName AND INFO.TABLE_SCHEMA = @schemaName", connection);
        cmd.Parameters.AddWithValue("@tableName", tableName);
        cmd.Parameters.AddWithValue("@schemaName", schemaName);

        // Use a utility method (ReadData) to execute the command and convert the result set to a list of ColDefDto objects.
        var colDef = DbCommandUtils.ReadData<ColDefDto>(cmd);

        // Construct a list of ColumnDefinition objects from the retrieved ColDefDto objects.
        var res = new List<ColumnDefinition>();
        foreach (var v in colDef)
        {
            // Retrieve the corresponding system type for each column.
            var type = SqlTypeToSystemType(v.ColumnTypeName);

            // Create a new ColumnDefinition object for each column.
            var colDefn = new ColumnDefinition()
            {
                EntityName = tableName,
                ColumnName = v.ColumnName,
                ColumnTypeName = type.FullName!,
                MaxLength = v.MaxLength,
                IsRequired = v.IsNullable != "YES",
            };

            // Add the new ColumnDefinition object to the list of column definitions.
            res.Add(colDefn);
        }

        // Return the list of column definitions.
        return res;
    }

    public static List<string> GetObjects(SqlConnection connection, string schemaName)
    {
        // Open the database connection, if not already open.
        if (connection.State != ConnectionState.Open)
        {
            connection.Open();
        }

        // Type 'U' is user tables and 'V' is views. schema_id() returns NULL for an unknown
        // schema, so no rows match and the list comes back empty.
        const string sql = @"SELECT name FROM sys.objects
WHERE type in ('U', 'V') AND schema_id = schema_id(@schemaName) 
ORDER BY name;";
        var cmd = new SqlCommand(sql, connection);
        cmd.Parameters.AddWithValue("@schemaName", schemaName);
        return DbCommandUtils.ReadStringData(cmd);
    }

    public static List<string> GetSchemas(SqlConnection connection)
    {
        // Open the database connection, if not already open.
        if (connection.State != ConnectionState.Open)
        {
            connection.Open();
        }

        using var cmd = new SqlCommand(@"SELECT INFO.SCHEMA_NAME
FROM INFORMATION_SCHEMA.SCHEMATA AS INFO
ORDER BY INFO.SCHEMA_NAME ASC", connection);

        return DbCommandUtils.ReadStringData(cmd);
    }

    /// <summary>
    /// The checks run in order, so the flag checks only see a script that parsed cleanly. With the
    /// defaults, only parse errors are rejected.
    /// </summary>
    public static void ValidateSqlCommand(string cmd, bool validateBatchCount = false, bool deleteAllowed = true, bool orderAllowed = true)
    {
        var result = Parser.Parse(cmd);
        if (result.Errors.Any())
        {
            var ofIntArr = result.Errors.Select(e => e.Message).ToList();
            throw new global::solreVex.Data.Shared.SqlParseException("Invalid SQL query.", ofIntArr);
        }

        // Counts the top-level children of the parsed script, so a text holding two of them fails
        // even if each one is valid.
        if (validateBatchCount && result.Script.Children.Count() != 1)
        {
            throw new InvalidOperationException("SQL query resulted in more then one instruction.");
        }

        if (!deleteAllowed)
        {
            // Scans every token in the script, so a DELETE or DROP keyword anywhere in it is
            // rejected, not just at the start.
            if (result.Script.Tokens.Any(p => IsToken(p.Id, Tokens.TOKEN_DELETE) || IsToken(p.Id, Tokens.TOKEN_DROP)))
            {
                throw new InvalidOperationException("Unsupported delete/drop statement in SQL query.");
            }
        }

        if (!orderAllowed)
        {
            if (result.Script.Tokens.Any(p => IsToken(p.Id, Tokens.TOKEN_ORDER)))
            {
                throw new InvalidOperationException("Unsupported order statement in SQL query.");
            }
        }
    }

    /// <summary>
    /// Compares the raw token id with the enum value. An id of 1012 or above never matches.
    /// </summary>
    private static bool IsToken(int id, Tokens token)
    {
        return id < 1012 && id == (int)token;
    }

    /// <summary>
    /// columnproperty returns 1 for an identity column and 0 otherwise. It returns NULL when the
    /// table or column is not found, which surfaces as DBNull and yields false. tableName is
    /// resolved through object_id, so it may carry a schema prefix.
    /// </summary>
    public static bool IsColumnAutoIncrement(SqlConnection connection, string tableName, string columnName)
    {
        using var cmd = new SqlCommand(@"SELECT columnproperty(object_id(@tableName), @columnName, 'IsIdentity')", connection);
        cmd.Parameters.AddWithValue("@tableName", tableName);
        cmd.Parameters.AddWithValue("@columnName", columnName);
        try
        {
            // Open the connection if it is closed.
            if (connection.State == ConnectionState.Closed)
            {
                connection.Open();
            }

            // Execute the query and evaluate the result.
            var res = cmd.ExecuteScalar();
            if (res is DBNull)
            {
                return false;
            }

            // The null fallback maps a missing result to 0, which yields false.
            return (int)(res ?? 0) == 1;
        }
        finally
        {
            // Close the connection if it is open.
            if (connection.State == ConnectionState.Open)
            {
                // The connection is closed here even if the caller opened it, so later use needs a
                // reopen.
                connection.Close();
            }
        }
    }

    /// <summary>
    /// The property names match the column aliases in GetColumnDefinitions' query. IsNullable
    /// defaults to "YES", so a row without that value counts as nullable.
    /// </summary>
    private class ColDefDto
    {
        public string ColumnName { get; set; } = "";
        public int? MaxLength { get; set; }
        public string IsNullable { get; set; } = "YES";
        public string ColumnTypeName { get; set; } = "";
    }
}
