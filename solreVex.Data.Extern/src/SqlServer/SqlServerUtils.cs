/*
 * Reads SQL Server catalog metadata over an open connection that the caller owns. Column
 * definitions come from INFORMATION_SCHEMA.COLUMNS, tables and views from sys.objects, and schema
 * names from INFORMATION_SCHEMA.SCHEMATA. Each method builds a SqlCommand, binds names as
 * parameters instead of splicing them into the text, and reads rows through DbCommandUtils. It
 * disposes only the command, leaving the connection open for the caller. Column rows pass through
 * an internal DTO and a type table that turns SQL Server type names into CLR types.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using solreVex.Data.Extern.Utils;
using solreVex.Shared.Entities;

using Microsoft.Data.SqlClient;

namespace solreVex.Data.Extern.SqlServer;

internal static class SqlServerUtils
{
    /// <summary>
    /// The aliases in the select list match the property names of ColDefDto. Without ORDER BY,
    /// columns come back in no guaranteed order.
    /// </summary>
    private const string CMD_GET_COLUMN_DEFINITIONS =
        """
        SELECT
            INFO.COLUMN_NAME as ColumnName,
            INFO.CHARACTER_MAXIMUM_LENGTH as MaxLength,
            INFO.IS_NULLABLE as IsNullable,
            INFO.DATA_TYPE as ColumnTypeName
        FROM INFORMATION_SCHEMA.COLUMNS AS INFO
        WHERE INFO.TABLE_NAME = @tableName AND INFO.TABLE_SCHEMA = @schemaName
        """;

    /// <summary>
    /// Type 'U' is a user table and 'V' a view. schema_id returns NULL for an unknown schema name,
    /// so no rows match and the list comes back empty.
    /// </summary>
    private const string CMD_GET_OBJECTS = """
                                           SELECT name FROM sys.objects
                                           WHERE type in ('U', 'V') AND schema_id = schema_id(@schemaName)
                                           ORDER BY name;
                                           """;

    private const string CMD_GET_SCHEMAS = """
                                           SELECT INFO.SCHEMA_NAME
                                           FROM INFORMATION_SCHEMA.SCHEMATA AS INFO
                                           ORDER BY INFO.SCHEMA_NAME ASC
                                           """;

    /// <summary>
    /// Matching is exact and case-sensitive on the DATA_TYPE text. Any type not listed, such as
    /// sql_variant, geography or hierarchyid, throws ArgumentOutOfRangeException and fails
    /// GetColumnDefinitionsAsync for the whole table. timestamp maps to byte[] because it is a row
    /// version, not a date.
    /// </summary>
    private static Type SqlTypeToSystemType( string type )
    {
        return type switch
               {
                   "bigint" => typeof(long), // 8 bytes
                   "timestamp" or "image" or "varbinary" or "binary" => typeof(byte[]),
                   "bit" => typeof(bool),
                   "xml" or "nvarchar" or "nchar" or "ntext" or "varchar" or "char" or "text" => typeof(string),
                   "time" => typeof(TimeSpan),
                   "datetimeoffset" => typeof(DateTimeOffset),
                   "date" or "datetime2" or "datetime" or "smalldatetime" => typeof(DateTime),
                   "float" => typeof(double),
                   "real" => typeof(float),
                   "money" or "smallmoney" or "numeric" or "decimal" => typeof(decimal),
                   "uniqueidentifier" => typeof(Guid),
                   "int" => typeof(int),
                   "smallint" => typeof(short),
                   "tinyint" => typeof(byte),
                   _ => throw new ArgumentOutOfRangeException( nameof(type), type, null ),
               };
    }

    /// <summary>
    /// Example: a column declared varchar(50) NOT NULL becomes ColumnTypeName "System.String",
    /// MaxLength 50 and IsRequired true. An int NULL column gets "System.Int32", a null MaxLength
    /// and IsRequired false.
    /// </summary>
    public static async Task<List<ColumnDefinition>> GetColumnDefinitionsAsync(SqlConnection connection,
                                                                                   string schemaName,
                                                                                   string tableName,
                                                                                   CancellationToken ct = default)
    {
        var cmd = new SqlCommand( CMD_GET_COLUMN_DEFINITIONS, connection );
        try
        {
            cmd.Parameters.AddWithValue( "@tableName", tableName );
            cmd.Parameters.AddWithValue( "@schemaName", schemaName );

            List<ColDefDto> data = await DbCommandUtils.ReadDataAsync<ColDefDto>( cmd, ct );
            var lst = new List<ColumnDefinition>();
            foreach ( ColDefDto colDef in data )
            {
                Type colType = SqlTypeToSystemType( colDef.ColumnTypeName );
                var col = new ColumnDefinition
                          {
                              EntityName = tableName,
                              ColumnName = colDef.ColumnName,
                              ColumnTypeName = colType.FullName,
                              MaxLength = colDef.MaxLength,
                              IsRequired = colDef.IsNullable != "YES",
                          };
                lst.Add( col );
            }

            return lst;
        }
        finally
        {
            if ( cmd != null )
            {
                await cmd.DisposeAsync();
            }
        }
    }

    public static async Task<List<string>> GetObjectsAsync(SqlConnection connection,
                                                           string schemaName,
                                                           CancellationToken ct = default)
    {
        var cmd = new SqlCommand( CMD_GET_OBJECTS, connection );
        try
        {
            cmd.Parameters.AddWithValue( "@schemaName", schemaName );
            return await DbCommandUtils.ReadStringDataAsync( cmd, ct );
        }
        finally
        {
            if ( cmd != null )
            {
                await cmd.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Unlike the other two methods, this token has no default value, so callers must pass one.
    /// </summary>
    public static async Task<List<string>> GetSchemasAsync(SqlConnection connection, CancellationToken ct)
    {
        var cmd = new SqlCommand( CMD_GET_SCHEMAS, connection );
        try
        {
            return await DbCommandUtils.ReadStringDataAsync( cmd, ct );
        }
        finally
        {
            if ( cmd != null )
            {
                await cmd.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Receives one row of the column query. The property defaults apply to anything a row does not
    /// set, and the "YES" default leaves such a column not required.
    /// </summary>
    private class ColDefDto
    {
        /// <summary>
        /// Nullable because CHARACTER_MAXIMUM_LENGTH is NULL for non-character types, while types
        /// declared with max report -1.
        /// </summary>
        public int? MaxLength { get; set; }

        public string ColumnName { get; set; } = "";

        public string IsNullable { get; set; } = "YES";

        public string ColumnTypeName { get; set; } = "";
    }
}
