/*
 * Helpers for reading and writing an AEOS database. GetDbVersion reads the version that
 * AeosDataProvider caches per source and passes on to the query provider factory.
 * BuildImportDataRow turns one modified DataRow into the value tuple that
 * AeosCommandBuilder.PrepareUpdateCommand appends after the import insert statement. Text values
 * are embedded as literals with their single quotes doubled, rather than sent as parameters.
 */
using System.Data;
using solreVex.Data.SqlServer.Shared;
using solreVex.Shared.Models;
using Microsoft.Data.SqlClient;

namespace solreVex.Data.Aeos;

public static class Utils
{
    public static string GetDbVersion(DataConnection connection)
    {
        using var cnn = new SqlConnection(connection.ConnectionString);
        using var cmd = cnn.CreateCommand();
        cmd.CommandText = "SELECT value FROM dbo.systemproperty WHERE keyname = @key";
        cmd.Parameters.AddWithValue("@key", "aeos_version");
        if (cnn.State != ConnectionState.Open)
            cnn.Open();
        // A missing row or a non-string value gives "?" instead of null.
        return (cmd.ExecuteScalar() as string) ?? "?";
    }

    public static string BuildImportDataRow(DataRow row, int importFunction, DataSource dataSource)
    {
        var carrierType = Convert.ToInt32(row["carriertype"]);
        var personnelNr = EscapeString(Convert.ToString(row["personnelnr"])) ?? "";
        var identification = EscapeString(Convert.ToString(row["identification"])) ?? "";
        var licenceNumber = EscapeString(Convert.ToString(row["licencenumber"])) ?? "";

        var ffs = "";
        var ffValue = "";
        // Free fields travel as two pipe-joined strings, one of names and one of values: columns
        // _FF_A = "x" and _FF_B = DBNull give 'A|B' and 'x|<null>' once the trailing pipe is cut.
        for (var i = 0; i < row.Table.Columns.Count; i++)
        {
            var col = row.Table.Columns[i];
            if (!col.ColumnName.StartsWith("_FF_")) continue;
            ffs += EscapeString(col.ColumnName["_FF_".Length..]) + @"|";
            var value = row[col.ColumnName];
            if (value is DBNull)
            {
                ffValue += "<null>|";
                continue;
            }

            if (value is not string s) continue;
            if (!string.IsNullOrEmpty(s))
            {
                ffValue += (EscapeString(s)) + "|";
                continue;
            }
            // An empty string is sent as <null>, the same as DBNull.
            ffValue += "<null>|";
        }

        //Do not forget the badge number.
        var badgeNumber = GetBadgeNumberColValue(row, dataSource);

        //Return this row and mark the rows as processed if the command was succesfull
        return $"({importFunction}, {carrierType}, '{personnelNr}', '{identification}', '{licenceNumber}', '{ffs[..^1]}', '{ffValue[..^1]}', {(badgeNumber == null ? "null" : "'" + badgeNumber + "'")})";
    }

    private static string? GetBadgeNumberColValue(DataRow row, DataSource dataSource)
    {
        string? badgeNumber = null;
        var badgeCol = dataSource.Columns.FirstOrDefault(c => c.ColumnName == "badgenumber");
        // The badge number is only exported when the badgenumber column is configured with
        // ReferenceToId; otherwise the tuple carries a SQL null.
        if (badgeCol is { Function: ColumnFunction.ReferenceToId })
        {
            badgeNumber = Convert.ToString(row[badgeCol.ColumnName]);
        }

        return EscapeString(badgeNumber);
    }

    private static string? EscapeString(string? value)
    {
        // Doubling quotes, e.g. O'Neil to O''Neil, keeps the value inside its quoted literal.
        return value?.Replace("'", "''");
    }
}
