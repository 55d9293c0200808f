/*
 * Exposes the parts of a SQL Server connection string as plain properties for data binding. Each
 * property reads and writes one shared SqlConnectionStringBuilder, so ConnectionString reflects
 * the latest edits.
 */
using System.Data.SqlClient;

namespace solreVex.Gui.WinForms.Models;
internal class DbConnectionModel
{
    /// <summary>
    /// The builder throws for a string it cannot parse, and ConnectionStringControl catches this.
    /// </summary>
    public DbConnectionModel(string connectionString)
    {
        Builder = new SqlConnectionStringBuilder(connectionString);
    }

    private SqlConnectionStringBuilder Builder { get; }

    public string ConnectionName { get; set; } = "";

    public string Password { get => Builder.Password; set => Builder.Password = value; }
    public string UserId { get => Builder.UserID; set => Builder.UserID = value; }
    public string InitialCatalog { get => Builder.InitialCatalog; set => Builder.InitialCatalog = value; }
    public string DataSource { get => Builder.DataSource; set => Builder.DataSource = value; }
    public bool TrustServerCertificate { get => Builder.TrustServerCertificate; set => Builder.TrustServerCertificate = value; }
    public bool IntegratedSecurity { get => Builder.IntegratedSecurity; set => Builder.IntegratedSecurity = value; }

    public string ConnectionString { get => Builder.ConnectionString; set => Builder.ConnectionString = value; }

    /// <summary>
    /// Adds pairs one at a time, so a bad key only loses itself: "Server=srv;Foo=1" keeps Server
    /// and skips Foo. Pairs without exactly one '=' are skipped.
    /// </summary>
    public void SalvageConnectionString(string connectionString)
    {
        string[] parameters = connectionString.Split(';');

        foreach (var paramter in parameters)
        {
            var c = paramter.Split('=');
            if (c.Length == 2)
            {
                try { Builder.Add(c[0], c[1]); }
                catch { }
            }
        }
    }
}
