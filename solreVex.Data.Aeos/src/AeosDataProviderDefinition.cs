/*
 * Describes the fixed shape of an AEOS source to the configuration side. The constructor accepts
 * only AEOS connections and pins the table, schema and primary key. GetColumns lists the real
 * carrier columns plus synthetic ones that AeosCommandBuilder fills through joins. Free-field
 * columns get a "_FF_" prefix and the ext_freefield entity, and that is how the command builder
 * and Utils recognise them when building joins, filters and import rows.
 */
using System.Collections.Generic;
using System.Data;
using solreVex.Data.Shared;
using solreVex.Data.SqlServer.Shared;
using solreVex.Shared.Models;
using Microsoft.Data.SqlClient;

namespace solreVex.Data.Aeos
{
    public class AeosDataProviderDefinition : DataProviderDefinition
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">The connection that has to be made</param>
        /// <exception cref="InvalidOperationException">Throws when the given connection is not supported by this provider</exception>
        public AeosDataProviderDefinition(DataConnection connection) : base("aeosmssql", connection)
        {
            // Any other provider value throws here, so the definition is never built over a
            // connection of another kind.
            if (connection.Provider != DataProvider.Aeos)
            {
                throw new InvalidOperationException("Invalid data provider.");
            }

            // Table, schema and key are fixed and locked, matching the command builder, which
            // always selects from [dbo].[carrier] and keys on objectid.
            DefaultTable = "carrier";
            LockedTable = true;
            DefaultSchema = "dbo";
            LockedSchema = true;
            DefaultPrimaryKey = "objectid";
            LockedPrimaryKey = true;
            // This is the same array as AeosDataProvider.RequiredColumns, the columns that
            // provider forces back to Ignore = false.
            ReadOnlyColumns = AeosDataProvider.RequiredColumns;
        }

        /// <summary>
        /// A failed connection surfaces as the exception thrown by Open, so the method itself only
        /// ever returns true.
        /// </summary>
        public override bool TestConnection(string connectionString)
        {
            using var connection = new SqlConnection(connectionString);
            connection.Open();
            return true;
        }

        public override List<ColumnDefinition> GetColumns(string tableName, string schemaName)
        {
            using var cnn = new SqlConnection(Connection.ConnectionString);
            cnn.Open();
            // The tableName and schemaName arguments are not used here; columns always come from
            // dbo.carrier, in line with the locked defaults.
            var defs = cnn.GetColumnDefinitions("dbo", "carrier");
            //Then add the Aeos FreeFields if applicable
            var ffs = this.GetFreeFields(cnn);
            // Each free field name, e.g. "Vehicle", becomes column "_FF_Vehicle"; the command
            // builder strips the prefix again to form its join alias ff_Vehicle.
            foreach (var col in ffs)
            {
                defs.Add(new ColumnDefinition()
                {
                    ColumnName = "_FF_" + col,
                    EntityName = "ext_freefield",
                    ColumnTypeName = typeof(string).FullName,
                    IsPrimaryKey = col == "objectid"
                });
            }

            //Add the optional collumns
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "badgenumber",
                EntityName = "ext_badge",
                ColumnTypeName = typeof(string).FullName,
                Ignore = true
            });
            // These synthetic columns, like badgenumber above, start with Ignore = true, so the
            // builder only selects and joins them once they are enabled.
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "identifiertype",
                EntityName = "ext_identifiertype",
                ColumnTypeName = typeof(string).FullName,
                Ignore = true
            });
            // identifierobjectid is the only numeric synthetic column; the others are strings,
            // except picture, which is a byte array.
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "identifierobjectid",
                EntityName = "ext_tokenassignment",
                ColumnTypeName = typeof(long).FullName,
                Ignore = true
            });
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "picture",
                EntityName = "ext_picture",
                ColumnTypeName = typeof(byte[]).FullName,
                Ignore = true
            });
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "departement",
                EntityName = "ext_department",
                ColumnTypeName = typeof(string).FullName,
                Ignore = true
            });

            //the contact information
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "contact_title",
                EntityName = "ext_contact",
                ColumnTypeName = typeof(string).FullName,
                Ignore = true
            });
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "contact_initials",
                EntityName = "ext_contact",
                ColumnTypeName = typeof(string).FullName,
                Ignore = true
            });
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "contact_lastname",
                EntityName = "ext_contact",
                ColumnTypeName = typeof(string).FullName,
                Ignore = true
            });
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "contact_phonenumber",
                EntityName = "ext_contact",
                ColumnTypeName = typeof(string).FullName,
                Ignore = true
            });
            defs.Add(new ColumnDefinition()
            {
                ColumnName = "contact_email",
                EntityName = "ext_contact",
                ColumnTypeName = typeof(string).FullName,
                Ignore = true
            });

            // The result is sorted by column name, so free fields and synthetic columns end up
            // interleaved with the carrier columns rather than appended.
            return defs.OrderBy(p => p.ColumnName).ToList();
        }

        //Haal hier de beschikbare tabellen op
        public override List<string> GetObjects(string schemaName) => ["carrier"];

        //Haal hier de beschikbare schema's op
        public override List<string> GetSchemas() => ["dbo"];

        private List<string> GetFreeFields(SqlConnection connection)
        {
            using var cmd = connection.CreateCommand();
            // Only the Name column is read, and each row becomes one free-field column in
            // GetColumns.
            cmd.CommandText = "SELECT [Name] FROM [dbo].[freefielddefinition]";
            using var rdr = cmd.ExecuteReader();
            var list = new List<string>();
            while (rdr.Read())
            {
                list.Add(rdr.GetString(0));
            }

            return list;
        }
    }
}
