/*
 * Describes a fixed, locked source: one table, [dbo].[carrier], with a locked schema and primary
 * key, and the required columns marked read-only. Column discovery reads that table's columns. It
 * then adds one string column, "_FF_<name>", for each free-field definition, plus a fixed set of
 * extension columns that start ignored. The whole list is returned sorted by column name.
 */
using solreVex.Data.Extern.SqlServer;
using Microsoft.Data.SqlClient;
using solreVex.Shared.Entities;

namespace solreVex.Data.Extern.AeosSqlServer;

internal class AeosDataProviderDefinition : DataProviderDefinition
{
    public AeosDataProviderDefinition(string connectionString)
        : base("aeosmssql", connectionString)
    {
        IsReadOnlySource = true;
        DefaultTable = "carrier";
        LockedTable = true;
        DefaultSchema = "dbo";
        LockedSchema = true;
        DefaultPrimaryKey = "objectid";
        LockedPrimaryKey = true;
        ReadOnlyColumns = AeosDataProvider.RequiredColumns;
    }

    public override async Task<List<ColumnDefinition>> GetColumnsAsync(string tableName, string schemaName, CancellationToken ct = default)
    {
        using var conn = new SqlConnection(ConnectionString);

        await conn.OpenAsync(ct);

        // Always reads [dbo].[carrier], whatever table and schema are passed in.
        var columnDefinitions = await SqlServerUtils.GetColumnDefinitionsAsync(conn, "dbo", "carrier", ct);
        var freeFields = await GetFreeFieldsAsync(conn, ct);

        foreach (var freeField in freeFields)
        {
            columnDefinitions.Add(new ColumnDefinition
            {
                ColumnName = $"_FF_{freeField}",
                EntityName = "ext_freefield",
                ColumnTypeName = "System.String",
                IsPrimaryKey = freeField == "objectid"
            });
        }

        // These columns start ignored, so nothing is selected or joined for them until they are
        // enabled. The command builder maps each one to its joined table through EntityName.
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "badgenumber", EntityName = "ext_badge", ColumnTypeName = "System.String", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "identifiertype", EntityName = "ext_identifiertype", ColumnTypeName = "System.String", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "identifierobjectid", EntityName = "ext_tokenassignment", ColumnTypeName = "System.Int64", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "picture", EntityName = "ext_picture", ColumnTypeName = "System.Byte[]", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "departement", EntityName = "ext_department", ColumnTypeName = "System.String", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "contact_title", EntityName = "ext_contact", ColumnTypeName = "System.String", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "contact_initials", EntityName = "ext_contact", ColumnTypeName = "System.String", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "contact_lastname", EntityName = "ext_contact", ColumnTypeName = "System.String", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "contact_phonenumber", EntityName = "ext_contact", ColumnTypeName = "System.String", Ignore = true });
        columnDefinitions.Add(new ColumnDefinition { ColumnName = "contact_email", EntityName = "ext_contact", ColumnTypeName = "System.String", Ignore = true });

        // Sorting by name mixes the free-field and extension columns in with the table's own
        // columns.
        return [.. columnDefinitions.OrderBy(p => p.ColumnName)];
    }

    /// <summary>
    /// Only the carrier table is offered, matching the locked table setting.
    /// </summary>
    public override Task<List<string>> GetObjectsAsync(string schemaName, CancellationToken ct = default) => Task.FromResult<List<string>>(["carrier"]);
        
    public override Task<List<string>> GetSchemasAsync(CancellationToken ct = default) => Task.FromResult<List<string>>(["dbo"]);

    /// <summary>
    /// Each row's Name becomes one free-field column. GetString would throw on a NULL name.
    /// </summary>
    private static async Task<List<string>> GetFreeFieldsAsync(SqlConnection connection, CancellationToken ct)
    {
        using var command = connection.CreateCommand();
        command.CommandText = "SELECT [Name] FROM [dbo].[freefielddefinition]";
        using var reader = await command.ExecuteReaderAsync(ct);
        var list = new List<string>();
        while (await reader.ReadAsync(ct))
        {
            list.Add(reader.GetString(0));
        }
        return list;
    }
}
