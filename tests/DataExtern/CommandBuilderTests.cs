/*
 * Pins the SQL text that the SQL Server and AEOS command builders write, and which statements
 * SqlQueryValidator accepts. Each test describes a table with Source, sets filters, ordering and
 * paging on a TableAccessDefinition, and then compares the whitespace-collapsed CommandText and
 * the parameter values in order. No command is ever executed, so the expected strings are the
 * whole check.
 */
using System.ComponentModel.DataAnnotations;
using System.Data;
using Microsoft.Data.Sqlite;
using solreVex.Data.Extern.AeosSqlServer;
using solreVex.Data.Extern.SqlServer;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using Xunit;

namespace solreVex.Tests.DataExtern;

/// <summary>
/// SQL Server and AEOS cannot run here: their builders only call CreateCommand(), so a
/// SqliteConnection hosts the commands and the SQL text is checked.
/// </summary>
public class CommandBuilderTests
{
    /// <summary>
    /// One connection is shared by the whole class, and the tests never open it.
    /// </summary>
    private static readonly SqliteConnection Host = new("Data Source=:memory:");

    /// <summary>
    /// Every column belongs to entity "carrier", is typed string and gets a ColIndex equal to its
    /// position. Only the first column is the key, so Source("id", "name") gives key "id" at 0 and
    /// "name" at 1.
    /// </summary>
    private static DataSource Source(params string[] columns) => new()
    {
        Name = "Holders", TableName = "cardholder", TableSchema = "dbo",
        Columns = columns.Select((c, i) => new ColumnDefinition { ColumnName = c, EntityName = "carrier", ColumnTypeName = "System.String", IsPrimaryKey = i == 0, ColIndex = (byte)i }).ToList(),
    };

    /// <summary>
    /// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the runs. So
    /// "SELECT\n   [id]" becomes "SELECT [id]", and the asserts ignore line breaks and indentation.
    /// </summary>
    private static string Flat(string sql) => string.Join(" ", sql.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));

    [Fact]
    public void SqlServerBuilderWritesFilterOrderAndPaging()
    {
        var builder = new SqlServerCommandBuilder();
        var access = new TableAccessDefinition(Source("id", "name"), false) { Take = 5, Skip = 10 };
        // Parameters are numbered in the order the conditions are written: "IT" becomes @param0
        // and "A%" becomes @param1.
        access.AddFilterCondition(CompositeCondition.Or(SimpleCondition.Equals("dept", "IT"), SimpleCondition.Like("name", "A%")));
        access.OrderConditions["name"] = SortOrder.Descending;

        var select = builder.PrepareSelectCommand(access, Host);
        Assert.Equal("SELECT [id],[name] FROM [dbo].[cardholder] WHERE ( [dept] = @param0 Or [name] LIKE @param1 ) ORDER BY [name] DESC OFFSET 10 ROWS FETCH NEXT 5 ROWS ONLY", Flat(select.CommandText));
        Assert.Equal(["IT", "A%"], select.Parameters.Cast<SqliteParameter>().Select(p => p.Value));
        // With true as the third argument, only the key column is selected and the paging is left
        // out, even though Take and Skip are still set.
        Assert.Equal("SELECT [id] FROM [dbo].[cardholder] WHERE ( [dept] = @param0 Or [name] LIKE @param1 ) ORDER BY [name] DESC", Flat(builder.PrepareSelectCommand(access, Host, true).CommandText));
        // Skip without Take returns the rest; an empty group matches nothing
        access.Take = 0;
        Assert.EndsWith("ORDER BY [name] DESC OFFSET 10 ROWS", Flat(builder.PrepareSelectCommand(access, Host).CommandText));
        var empty = new TableAccessDefinition(Source("id", "name"), false) { FilterCondition = CompositeCondition.Or() };
        Assert.Contains("WHERE ( 1 = 0 )", Flat(builder.PrepareSelectCommand(empty, Host).CommandText));

        var query = Source("id", "name");
        // The trailing semicolon is dropped when the query is wrapped as the count's __subquery__,
        // and the filter is applied outside the subquery.
        query.QueryText = "SELECT * FROM staff;";
        var count = builder.PrepareCountCommand(new TableAccessDefinition(query, false) { FilterCondition = SimpleCondition.Equals("id", 3) }, Host);
        Assert.Equal("SELECT COUNT(*) FROM (SELECT * FROM staff) AS __subquery__ WHERE [id] = @param0", Flat(count.CommandText));
    }

    [Fact]
    public void AeosBuilderJoinsVisibleDataAndImportsUpdates()
    {
        var dataSource = Source("objectid", "personnelnr", "carriertype", "identification", "licencenumber");
        // This BadgeNumber column of entity ext_badge is read through a join over tokenassignment,
        // as the asserts below show.
        dataSource.Columns.Add(new ColumnDefinition { ColumnName = "badgenumber", EntityName = "ext_badge", ColumnTypeName = "System.String", ColIndex = 5, Function = ColumnFunction.BadgeNumber });
        // The _FF_ prefix marks a free field. The rest of the name, "Room", names the joined
        // subquery ff_Room, and that subquery's value column replaces this column in both the
        // select list and the filter.
        dataSource.Columns.Add(new ColumnDefinition { ColumnName = "_FF_Room", EntityName = "ext_freefield", ColumnTypeName = "System.String", ColIndex = 6 });
        var builder = new AeosCommandBuilder(dataSource, "2022.1");
        var access = new TableAccessDefinition(dataSource, false) { Take = 10, Skip = 20 };
        access.AddFilterCondition(SimpleCondition.Equals("_FF_Room", "12"));

        var select = Flat(builder.PrepareSelectCommand(access, Host).CommandText);
        Assert.StartsWith("SELECT [carrier].[objectid], [carrier].[personnelnr], [carrier].[carriertype], [carrier].[identification], [carrier].[licencenumber], [ext_badge].[badgenumber] AS [badgenumber], [ff_Room].[value] AS [_FF_Room] FROM [dbo].[carrier] LEFT JOIN [dbo].[tokenassignment] AS [ext_tokenassignment]", select);
        Assert.Contains("WHERE [name] = 'Room')) AS [ff_Room] ON [ff_Room].[objectid] = [carrier].[objectid]", select);
        // The removalstatus = 0 condition comes before the user's filter. With no order condition
        // set, the rows are ordered by [objectid].
        Assert.EndsWith("WHERE [carrier].[removalstatus] = 0 AND [ff_Room].[value] = @param0 ORDER BY [objectid] OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY", select);
        Assert.Contains("[ext_badge].[objectid] = [ext_tokenassignment].[identifierobjectid] AND", select);
        var keys = Flat(builder.PrepareSelectCommand(access, Host, true).CommandText);
        Assert.StartsWith("SELECT [carrier].[objectid] FROM [dbo].[carrier] LEFT JOIN", keys);
        // key-only reads (the trigger's) are not paged
        Assert.EndsWith("[ff_Room].[value] = @param0 ORDER BY [objectid]", keys);

        // AcceptChanges marks the row as unchanged, so only the personnelnr edit below makes it
        // Modified.
        var table = new DataTable();
        foreach (var c in dataSource.Columns) table.Columns.Add(c.ColumnName);
        table.Rows.Add("7", "P-7", "1", "ID7", "L7", "B-7", "");
        table.AcceptChanges();
        table.Rows[0]["personnelnr"] = "P-8";
        var update = builder.PrepareUpdateCommand(table, Host)!;
        // The update becomes an insert into the import table. The licencenumber column is written
        // as licensenumber, and the free field is written as a name/data pair.
        Assert.Equal("INSERT INTO [dbo].[import] ([import_function], [carriertype], [personnelnr], [identification], [licensenumber], [freefieldid], [freefielddata], [badgenumber]) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", Flat(update.CommandText));
        // carriertype "1" arrives as the number 1, and the empty free-field value is sent as
        // "<null>".
        Assert.Equal([10, 1, "P-8", "ID7", "L7", "Room", "<null>", "B-7"], update.Parameters.Cast<SqliteParameter>().Select(p => p.Value));
        Assert.Throws<NotSupportedException>(() => builder.PrepareDeleteCommand(table, Host));
        Assert.Throws<NotSupportedException>(() => new AeosCommandBuilder(dataSource, "?"));
    }

    /// <summary>
    /// Keywords inside a string literal or a comment pass, and so does a name that only contains
    /// "delete". A DELETE, a second statement after a semicolon, and blank text are refused.
    /// </summary>
    [Theory]
    [InlineData("SELECT name FROM carrier WHERE note = 'DROP; DELETE' -- TRUNCATE\n;", null)]
    [InlineData("SELECT deleted_at FROM [delete]", null)]
    [InlineData("DELETE FROM carrier", typeof(ValidationException))]
    [InlineData("SELECT 1; DROP TABLE carrier", typeof(ValidationException))]
    [InlineData(" ", typeof(ArgumentException))]
    public void ValidatorAcceptsReadsAndRefusesWrites(string sql, Type? error)
    {
        // Record.Exception returns null when nothing is thrown, so a null expected type means the
        // statement must pass.
        var ex = Record.Exception(() => SqlQueryValidator.ValidateSqlCommand(sql, true, false, true));
        Assert.Equal(error, ex?.GetType());
    }
}
