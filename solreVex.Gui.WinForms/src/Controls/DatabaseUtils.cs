using System.Data.Common;

namespace solreVex.Gui.WinForms.Controls;

static class DatabaseUtils
{
    /// <summary>
    /// Überprüft die Verbindung zur Datenbank.
    /// </summary>
    /// <exception cref="System.Data.Common.DbException">Wenn die Verbindung fehlschlägt.</exception>
    public static void TestConnection(DbConnection conn)
    {
        try {
            var cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT 1";

            // Open or the query may throw. The exception still reaches the caller.
            conn.Open();
            cmd.ExecuteScalar();
        }
        finally {
            // Runs even when Open fails, so the connection is never left open.
            conn.Close();
        }
    }
}
