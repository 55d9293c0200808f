/*
 * Checks that dummy rows built from column definitions follow the column order and types, skip
 * hidden columns, and that a column type is reported as nullable.
 */
using solreVex.Shared.Entities;
using solreVex.Shared.Utils;
using Xunit;

namespace solreVex.Tests.Shared;

public class DataSourceTests
{
    [Fact]
    public void DummyDataFollowsColumnTypesAndOrder()
    {
        var dataSource = new DataSource
        {
            Columns =
            [
                new() { ColumnName = "Name", ColumnTypeName = "System.String", MaxLength = 10, ColIndex = 2 },
                new() { ColumnName = "Id", ColumnTypeName = "System.Int32", IsRequired = true, ColIndex = 0 },
                new() { ColumnName = "Born", ColumnTypeName = "System.DateTime", ColIndex = 1 },
                new() { ColumnName = "Photo", ColumnTypeName = "System.Byte[]", ColIndex = 3 },
                new() { ColumnName = "Note", ColumnTypeName = "System.String", IsHidden = true, ColIndex = 4 },
            ]
        };

        // Two rows are generated; only the second is checked.
        var table = dataSource.GetDataTableWithDummyData(2);

        // Columns come out ordered by ColIndex, not by list position, and the hidden Note column
        // is absent.
        Assert.Equal(["Id:Int32", "Born:DateTime", "Name:String", "Photo:Byte[]"], table.Columns.Cast<System.Data.DataColumn>().Select(c => $"{c.ColumnName}:{c.DataType.Name}"));
        // The Byte[] column gets DBNull rather than a generated value.
        Assert.Equal([43, new DateTime(2000, 1, 2), "<Name>", DBNull.Value], table.Rows[1].ItemArray);
        // Columns[2] is Born, which is not marked required, and it reports DateTime? as its type.
        Assert.Equal(typeof(DateTime?), dataSource.Columns[2].ColumnType);
    }
}
