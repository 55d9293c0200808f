using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using solreVex.Shared.Entities;

using Microsoft.Data.Sqlite;

namespace solreVex.Data.Extern.Sqlite;

internal class SqliteDataProviderDefinition : DataProviderDefinition
{
    private readonly SqliteCommandBuilder _cmdBuilder = new();

    public SqliteDataProviderDefinition( string connectionString )
        : base( "sqlite", connectionString )
    {
        DefaultSchema = "main";
        // The schema is fixed to main and marked locked, and the source is flagged as file-based.
        LockedSchema = true;
        IsFileBased = true;
        SupportsCustomQueries = true;
    }

    public override async Task<List<ColumnDefinition>> GetColumnsAsync(string tableName,
                                                                    string schemaName,
                                                                    CancellationToken ct = default)
    {
        var columns = new List<ColumnDefinition>();
        var connection = new SqliteConnection( ConnectionString );
        try
        {
            SqliteCommand cmd = _cmdBuilder.BuildGetColumnsCommand( connection, tableName );
            try
            {
                await connection.OpenAsync( ct );
                SqliteDataReader reader = await cmd.ExecuteReaderAsync( ct );
                while ( await reader.ReadAsync( ct ) )
                {
                    // table_info returns one row per column with name, type, notnull and pk
                    // fields, and the ordinals are looked up by name on every row.
                    int nameOrd = reader.GetOrdinal( "name" );
                    int typeOrd = reader.GetOrdinal( "type" );
                    int notNullOrd = reader.GetOrdinal( "notnull" );
                    int keyOrd = reader.GetOrdinal( "pk" );

                    string? colName = await reader.IsDBNullAsync( nameOrd, ct )
                                          ? null
                                          : reader.GetString( nameOrd );
                    string? colType = await reader.IsDBNullAsync( typeOrd, ct )
                                          ? null
                                          : reader.GetString( typeOrd );
                    bool notNull = reader.GetInt32( notNullOrd) == 1;
                    // pk holds the column's 1-based position in the primary key, or 0, so with a
                    // composite key only the column at position 1 gets IsPrimaryKey.
                    bool key = reader.GetInt32(keyOrd) == 1;
                    if ( string.IsNullOrEmpty( colName ) )
                    {
                        throw new InvalidOperationException( "The sqlite database did not return a column name for the object '" + tableName + "'" );
                    }
                    // SQLite allows a column declared without a type, which table_info reports as
                    // an empty string. Such a column makes the whole call fail here.
                    if ( string.IsNullOrEmpty( colType ) )
                    {
                        throw new InvalidOperationException( "The sqlite database did not return a column type for the object '" + tableName + "'" );
                    }

                    // ColumnTypeName stores a CLR full name: a column declared VARCHAR(20) NOT
                    // NULL gets "System.String" and IsRequired true. GetLocalType throws for type
                    // names it cannot map.
                    var dbCol = new ColumnDefinition
                                {
                                    ColumnName = colName,
                                    ColumnTypeName = GetLocalType( colType ).FullName,
                                    IsPrimaryKey = key,
                                    IsRequired = notNull,
                                    EntityName = tableName
                                };
                    columns.Add( dbCol );
                }

                return columns;
            }
            finally
            {
                if ( cmd != null )
                {
                    await cmd.DisposeAsync();
                }
            }
        }
        finally
        {
            if ( connection != null )
            {
                await connection.DisposeAsync();
            }
        }
    }

    public override async Task<List<string>> GetObjectsAsync(string schemaName, CancellationToken ct = default)
    {
        var objects = new List<string>();
        var connection = new SqliteConnection( ConnectionString );
        try
        {
            SqliteCommand cmd = _cmdBuilder.BuildGetObjectsCommand( connection );
            try
            {
                await connection.OpenAsync( ct );
                // sqlite_master lists every table and view, SQLite's own tables such as
                // sqlite_sequence included, in no set order. Rows with a NULL name are skipped.
                SqliteDataReader reader = await cmd.ExecuteReaderAsync( ct );
                try
                {
                    while ( await reader.ReadAsync( ct ) )
                    {
                        if ( !await reader.IsDBNullAsync( 0, ct ) )
                        {
                            objects.Add( reader.GetString( 0 ) );
                        }
                    }

                    return objects;
                }
                finally
                {
                    if ( reader != null )
                    {
                        await reader.DisposeAsync();
                    }
                }
            }
            finally
            {
                if ( cmd != null )
                {
                    await cmd.DisposeAsync();
                }
            }
        }
        finally
        {
            if ( connection != null )
            {
                await connection.DisposeAsync();
            }
        }
    }

    public override Task<List<string>> GetSchemasAsync(CancellationToken ct = default)
    {
        // Returns the fixed list without opening a connection, matching the default schema set in
        // the constructor.
        return Task.FromResult( new List<string>( 1 ) { "main" } );
    }

    /// <summary>
    /// Uppercases the declared type, drops any "(...)" size part and trims, then matches. For
    /// example, "varchar(255)" becomes VARCHAR and hits the CHAR guard, giving string. "UNSIGNED
    /// BIG INT" contains INT, giving long. "NUMERIC(10,2)" becomes NUMERIC, passes every guard and
    /// reaches the decimal arm. BOOL or TIMESTAMP match nothing and throw
    /// ArgumentOutOfRangeException, which aborts GetColumnsAsync.
    /// </summary>
    private static Type GetLocalType( string dbType )
    {
        // Exact names are tried first, then SQLite's type affinity rules.
        var typeName = dbType.Split( '(' )[0].Trim().ToUpperInvariant();
        return typeName switch
               {
                   "TEXT" => typeof(string),
                   "INTEGER" => typeof(long),
                   "REAL" => typeof(double),
                   "BLOB" => typeof(byte[]),
                   "BOOLEAN" => typeof(bool),
                   "DATE" => typeof(DateTime),
                   "TIME" => typeof(TimeSpan),
                   "DATETIME" => typeof(DateTime),
                   _ when typeName.Contains( "INT" ) => typeof(long),
                   _ when typeName.Contains( "CHAR" ) || typeName.Contains( "CLOB" ) || typeName.Contains( "TEXT" ) => typeof(string),
                   _ when typeName.Contains( "REAL" ) || typeName.Contains( "FLOA" ) || typeName.Contains( "DOUB" ) => typeof(double),
                   "NUMERIC" or "DECIMAL" => typeof(decimal),
                   _ => throw new ArgumentOutOfRangeException( nameof(dbType), dbType, null ),
               };
    }
}
