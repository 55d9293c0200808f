/*
 * Reads the AEOS database version string and turns a DataRow into one VALUES tuple for the import
 * INSERT. The version read opens its own connection each time. The tuple builder passes the row's
 * scalar columns through, pipe-joins the free-field columns and adds an optional badge number. It
 * escapes each value for use inside SQL single quotes.
 */
using solreVex.Shared.Entities;
using Microsoft.Data.SqlClient;
using System.Data;

namespace solreVex.Data.Extern.AeosSqlServer;
internal static class AeosUtils {
    /// <summary>
    /// The key is passed as a parameter rather than put into the text.
    /// </summary>
    private const string DB_VERSION_QUERY = "SELECT value FROM dbo.systemproperty WHERE keyname = @key";

    public static string GetDbVersion(DataConnection connection) {
        using SqlConnection conn = new(connection.ConnectionString);
        using SqlCommand cmd = conn.CreateCommand();
        cmd.CommandText = DB_VERSION_QUERY;
        cmd.Parameters.AddWithValue("@key", AeosConstants.SP_AEOS_VERSION);
        // The connection is created just above, so it is always closed here and this branch always
        // opens it.
        if (conn.State != ConnectionState.Open) {
            conn.Open();
        }
        // No row, a NULL value or a non-string value all give null from the cast, so "?" comes
        // back; GetQueryProvider rejects "?" with NotSupportedException.
        return (cmd.ExecuteScalar() as string) ?? "?";
    }

    public static async Task<string> GetDbVersionAsync(
        DataConnection connection, CancellationToken ct) {
        using SqlConnection conn = new(connection.ConnectionString);
        using SqlCommand cmd = conn.CreateCommand();
        cmd.CommandText = DB_VERSION_QUERY;
        cmd.Parameters.AddWithValue("@key", AeosConstants.SP_AEOS_VERSION);
        if (conn.State != ConnectionState.Open) {
            await conn.OpenAsync(ct);
        }
        object? result = await cmd.ExecuteScalarAsync(ct);
        return (result as string) ?? "?";
    }

    /// <summary>
    /// Builds a single VALUES tuple string for the AEOS import INSERT statement.
    /// Format: (import_function, carriertype, personnelnr, identification, licensenumber,
    ///          freefieldid, freefielddata, badgenumber)
    /// Free-field IDs and data are pipe-separated.
    /// Only columns prefixed with _FF_ are treated as free-field data.
    /// </summary>
    public static string BuildImportDataRow(
        DataRow row, int importFunction, DataSource dataSource) {
        // Convert.ToInt32 throws on DBNull, so carriertype must be filled; a missing column throws
        // as well.
        int    carrierType   = Convert.ToInt32(row["carriertype"]);
        // Convert.ToString turns DBNull into "", so these fields come out as empty quoted strings,
        // not SQL NULL.
        string personnelNr   = Convert.ToString(row["personnelnr"])   ?? "";
        string identification = Convert.ToString(row["identification"]) ?? "";
        string licenseNr     = Convert.ToString(row["licencenumber"])   ?? "";

        // Collect free-field columns (prefixed with _FF_)
        List<string> ffIds  = [];
        List<string> ffData = [];
        // Columns are visited in table order, so the nth free-field name and the nth data value
        // stay paired.
        for (int i = 0; i < row.Table.Columns.Count; i++) {
            DataColumn col = row.Table.Columns[i];
            if (col.ColumnName.StartsWith(AeosConstants.FREE_FIELD_PREFIX)) {
                // For example, column "_FF_Company" gives the field name "Company".
                string ffName = col.ColumnName[AeosConstants.FREE_FIELD_PREFIX.Length..];
                ffIds.Add(ffName);
                object val = row[col.ColumnName];
                // DBNull, null and empty strings are all sent as the literal marker "<null>".
                if (val is DBNull || val == null) {
                    ffData.Add("<null>");
                } else {
                    string? s = val as string;
                    if (s is not null) {
                        ffData.Add(string.IsNullOrEmpty(s) ? "<null>" : EscapeString(s)!);
                    } else {
                        // Non-string values use their ToString text, which for numbers and dates
                        // depends on the current culture.
                        ffData.Add(EscapeString(val.ToString()!) ?? "<null>");
                    }
                }
            }
        }

        // Example: _FF_A = "x" and _FF_B = DBNull give ids "A|B" and data "x|<null>"; with no
        // free-field columns both are "".
        string ffIdsStr  = ffIds.Count > 0  ? string.Join("|", ffIds)  : "";
        string ffDataStr = ffData.Count > 0 ? string.Join("|", ffData) : "";

        // Resolve badge number via column function lookup
        string? badgeNumberCol = GetBadgeNumberColValue(row, dataSource);

        // ffDataStr is not escaped again because each item was escaped when it was added. A null
        // badge is written as bare null. Example: (1, 3, 'P01', 'O''Brien', '', 'A|B', 'x|<null>',
        // null).
        return $"({importFunction}, {carrierType}, '{EscapeString(personnelNr)}', " +
               $"'{EscapeString(identification)}', '{EscapeString(licenseNr)}', " +
               $"'{EscapeString(ffIdsStr)}', '{ffDataStr}', {(badgeNumberCol == null ? "null" : "'" + EscapeString(badgeNumberCol) + "'")})";
    }

    /// <summary>
    /// Returns a value only if the DataSource has a column named badgenumber with Function
    /// BadgeNumber; otherwise returns null. A DBNull cell gives "", not null.
    /// </summary>
    public static string? GetBadgeNumberColValue(DataRow row, DataSource dataSource) {
        string? result = null;
        var col = dataSource.Columns
            .FirstOrDefault(c => c.ColumnName == AeosConstants.COL_TOKEN_VALUE);
        if (col?.Function == ColumnFunction.BadgeNumber) {
            result = Convert.ToString(row[col.ColumnName]);
        }
        return result;
    }

    /// <summary>
    /// Doubles single quotes so the value fits inside a '...' SQL literal; null stays null.
    /// </summary>
    private static string? EscapeString(string? value) =>
        value?.Replace("'", "''");
}
