using System.Data;
using System.Data.Common;
using solreVex.Data.Aeos.Queries;
using solreVex.Data.Shared;
using solreVex.Data.SqlServer.Shared;
using solreVex.Shared.Conditions;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;

namespace solreVex.Data.Aeos
{
    /// <summary>
    /// Classe die de queries voor AEOS genereerd
    /// </summary>
    internal sealed class AeosCommandBuilder : GenericQueryBuilder
    {
        /// <summary>
        /// Import function code written into every row produced by PrepareUpdateCommand; the import
        /// table interprets it, so changing it changes what the import does.
        /// </summary>
        private const int IMPORT_FUNCTION = 10;
        private readonly DataSource _dataSource;
        private readonly AbstractQueryProvider _queryProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="databaseVersion">The database version of the related source.</param>
        /// <param name="dataSource"></param>
        public AeosCommandBuilder(DataSource dataSource, string databaseVersion)
        {
            _dataSource = dataSource;
            // The query provider is chosen by database version, so every join and filter text
            // below may differ per version.
            _queryProvider = QueryProviderFactory.GetQueryProvider(databaseVersion);
        }

        private List<string> GetFreeFieldNames()
        {
            // Only visible, non-ignored free fields get a join; the same list drives both count
            // and select, so both queries see the same joined tables.
            return _dataSource.Columns
                .Where(p => p.EntityName == "ext_freefield" && !p.IsHidden && !p.Ignore)
                .Select(p => p.ColumnName)
                .ToList();
        }

        /// <summary>
        /// Prepare an instruction for a count request.
        /// </summary>
        /// <param name="access">The correct access definition.</param>
        /// <param name="connection">The correct SQL connection.</param>
        /// <returns></returns>
        public override DbCommand PrepareCountCommand(TableAccessDefinition access, DbConnection connection)
        {
            var cmd = connection.CreateCommand();

            //First create the basic request with a COUNT(*)
            cmd.CommandText = @"SELECT COUNT(*) FROM ";
            if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
            {
                cmd.CommandText += QuoteIdentifier(access.DataSource.TableSchema) + ".";
            }
            cmd.CommandText += QuoteIdentifier(access.DataSource.TableName);

            //Then add all optional includes
            AddOptionalIncludes(cmd, access);
            foreach (var ffName in GetFreeFieldNames())
            {
                // The "_FF_" prefix is stripped because the join alias is built as ff_<name>,
                // which is also the alias AppendCondition and BuildColumnSelector refer to.
                cmd.CommandText += _queryProvider.GetFreeFieldDataJoin(ffName.Replace("_FF_", ""));
            }

            //Filters
            SetFilters(cmd, access);

            //Return the prepared command
            return cmd;
        }

        /// <summary>
        /// Prepare an instruction for a select request.
        /// </summary>
        /// <param name="access">The correct access definition.</param>
        /// <param name="connection">The correct SQL connection.</param>
        /// <param name="onlyPrimaryKeys">True if only the primary keys have to be returned, false if a full query is required.</param>
        /// <returns></returns>
        public override DbCommand PrepareSelectCommand(TableAccessDefinition access, DbConnection connection,
            bool onlyPrimaryKeys = false)
        {
            var cmd = connection.CreateCommand();

            //Setup the table selects and optional joins
            cmd.CommandText = BuildColumnSelector(access, onlyPrimaryKeys);

            //Then add all optional includes
            AddOptionalIncludes(cmd, access, onlyPrimaryKeys);
            foreach (var fieldName in GetFreeFieldNames())
            {
                //If only the key columns may be returned and this free field is not a part of the search condition then skip forward
                if (onlyPrimaryKeys)
                {
                    // In key-only mode a free field is joined only when the filter targets it.
                    if (access.FilterCondition?.HasConditionForField(fieldName) != true) continue;
                }

                var ffName = fieldName.Replace("_FF_", "");
                cmd.CommandText += _queryProvider.GetFreeFieldDataJoin(ffName);
            }

            //Filters
            SetFilters(cmd, access);

            //Next add the ORDER BY
            SetOrder(cmd, access.OrderConditions);

            //And the paging bits; key-only queries are never paged, so every matching key is returned
            if (!onlyPrimaryKeys && (access.Take > 0 || access.Skip > 0))
            {
                // Runs after SetOrder because OFFSET/FETCH is only valid after an ORDER BY. With
                // Take 0 only the OFFSET is emitted.
                cmd.CommandText += $" OFFSET {access.Skip} ROWS";
                if (access.Take > 0) cmd.CommandText += $" FETCH NEXT {access.Take} ROWS ONLY";
            }

            //Validate this SQL Command
            cmd.CommandText.ValidateSqlCommand();

            //Return the prepared command
            return cmd;
        }

        /// <summary>
        /// Prepare an insert request.
        /// </summary>
        /// <param name="changes">The used DataTable with specific changes.</param>
        /// <param name="connection">The correct SQL connection.</param>
        public override DbCommand PrepareInsertCommand(DataTable changes, DbConnection connection)
        {
            throw new NotSupportedException("AEOS Connections dont support insert instructions.");
        }

        /// <summary>
        /// Prepare an update request.
        /// </summary>
        /// <param name="changes">The used DataTable with specific changes.</param>
        /// <param name="connection">The correct SQL connection.</param>
        public override DbCommand PrepareUpdateCommand(DataTable changes, DbConnection connection)
        {
            //Generate the required query
            var cmd = connection.CreateCommand();
            // Builds one multi-row INSERT ... VALUES; rows are comma-separated and each comes from
            // BuildImportDataRow.
            cmd.CommandText = _queryProvider.GetImportInsert();
            var first = true;
            foreach (DataRow row in changes.Rows)
            {
                // Only modified rows are exported; added and deleted rows are skipped. If no row
                // is modified the command ends at "VALUES " and is not valid SQL.
                if (row.RowState != DataRowState.Modified) continue;
                if (!first) cmd.CommandText += ", ";
                cmd.CommandText += Utils.BuildImportDataRow(row, IMPORT_FUNCTION, _dataSource);
                first = false;
            }
            //Return the set command
            return cmd;
        }

        /// <summary>
        /// Prepare an delete request.
        /// </summary>
        /// <param name="changes">The used DataTable with specific changes.</param>
        /// <param name="connection">The correct SQL connection.</param>
        public override DbCommand PrepareDeleteCommand(DataTable changes, DbConnection connection)
        {
            throw new NotSupportedException("AEOS Connections dont support delete instructions.");
        }

        /// <summary>
        /// Joins must be added whenever a selected or filtered column refers to the joined alias,
        /// otherwise the column names resolve to nothing.
        /// </summary>
        private void AddOptionalIncludes(DbCommand cmd, TableAccessDefinition access, bool onlyPrimaryKeys = false)
        {
            // Following columns are optional and use additional JOINS

            //Department
            if (access.IsColumnVisible("departement"))
            {
                cmd.CommandText += _queryProvider.GetDepartmentJoin();
            }

            //Picture
            if (!onlyPrimaryKeys && access.IsColumnVisible("picture"))
            {
                cmd.CommandText += _queryProvider.GetPictureJoin();
            }

            //Badge
            if (access.IsColumnVisible("badgenumber"))
            {
                // A filter on identifiertype switches to the join with every non-withdrawn
                // assignment instead of one per identifier type.
                bool returnHistoricalData = access.FilterCondition?.HasConditionForField("identifiertype") == true;
                cmd.CommandText += _queryProvider.GetBadgeNumberJoin(returnHistoricalData);
            }

            //Contact
            if (access.IsColumnVisible("contact_initials") ||
                access.IsColumnVisible("contact_lastname") ||
                access.IsColumnVisible("contact_title") ||
                access.IsColumnVisible("contact_phonenumber") ||
                access.IsColumnVisible("contact_email"))
            {
                cmd.CommandText += _queryProvider.GetContactPersonJoin();
            }
        }

        /// <summary>
        /// Column order follows ColIndex; required columns are always included, even when hidden or
        /// ignored.
        /// </summary>
        private string BuildColumnSelector(TableAccessDefinition access, bool onlyPrimaryKeys = false)
        {
            string colDbSpec;

            if (!onlyPrimaryKeys)
            {
                //Only get the selected columns if there are specified
                var cols = new List<string>();
                foreach (var col in _dataSource.Columns.OrderBy(c => c.ColIndex))
                {
                    //Check if this is a required column for the AEOS database to work
                    if (!AeosDataProvider.RequiredColumns.Contains(
                            col.ColumnName) && //It is not a required column by the source and must not always be added.
                        ((col.IsHidden && !access.IncludeHiddenColumns) || col.Ignore))
                    {
                        continue;
                    }

                    //Check if  this is a column that needs to be added or is ignored.
                    if (col.EntityName == @"carrier")
                    {
                        // Base table columns are selected directly from the carrier table.
                        cols.Add($"{QuoteIdentifier(col.EntityName)}.{QuoteIdentifier(col.ColumnName)}");
                        continue;
                    }

                    if (col.EntityName == @"ext_department")
                    {
                        //Plan the joins from here to efficiently join required data
                        if (access.IsColumnVisible("departement")) //but prevent uneccessary processing
                        {
                            // Aliases must equal the configured column name so result columns map
                            // back to the data source definition.
                            cols.Add($"{QuoteIdentifier(@"ext_department")}.[name] AS {QuoteIdentifier("departement")}");
                        }
                        continue;
                    }

                    if (col.EntityName == @"ext_picture")
                    {
                        //Plan the joins from here to efficiently join required data
                        if (access.IsColumnVisible("picture"))
                        {
                            cols.Add("[ext_picture].[picture] AS [picture]");
                        }
                        continue;
                    }

                    if (col.EntityName == @"ext_badge")
                    {
                        //Plan the joins from here to efficiently join required data
                        if (access.IsColumnVisible("badgenumber"))
                        {
                            cols.Add("[ext_badge].[badgenumber] AS [badgenumber]");
                        }

                        continue;
                    }

                    if (col.EntityName == @"ext_tokenassignment")
                    {
                        //Plan the joins from here to efficiently join required data
                        if (access.IsColumnVisible("identifierobjectid"))
                        {
                            cols.Add("[ext_tokenassignment].[identifierobjectid] AS [identifierobjectid]");
                        }

                        continue;
                    }

                    if (col.EntityName == @"ext_identifiertype")
                    {
                        //Plan the joins from here to efficiently join required data
                        if (access.IsColumnVisible("identifiertype"))
                        {
                            cols.Add("[ext_identifiertype].[name] AS [identifiertype]");
                        }

                        continue;
                    }

                    if (col.EntityName == @"ext_contact")
                    {
                        if (!access.IsColumnVisible(col.ColumnName)) continue;
                        switch (col.ColumnName)
                        {
                            case "contact_title":
                                cols.Add("[ext_contact].[title] AS [contact_title]");
                                break;
                            case "contact_email":
                                cols.Add("[ext_contact].[email] AS [contact_email]");
                                break;
                            case "contact_initials":
                                cols.Add("[ext_contact].[initials] AS [contact_initials]");
                                break;
                            case "contact_lastname":
                                cols.Add("[ext_contact].[lastname] AS [contact_lastname]");
                                break;
                            case "contact_phonenumber":
                                cols.Add("[ext_contact].[phonenumber] AS [contact_phonenumber]");
                                break;
                        }

                        continue;
                    }

                    //At last add the free field entries
                    if (col.EntityName == @"ext_freefield")
                    {
                        if (access.IsColumnVisible(col.ColumnName))
                        {
                            // Free field values come from the ff_<name> alias produced by
                            // GetFreeFieldDataJoin and are returned under the original "_FF_"
                            // name.
                            cols.Add($"[ff_{col.ColumnName.Replace("_FF_", "")}].[value] AS [{col.ColumnName}]");
                        }

                        //Otherwise skip this one
                    }
                }

                colDbSpec = string.Join(",\n", cols);
            }
            else
            {
                // Key-only mode returns just the carrier key.
                colDbSpec = "[carrier].[objectid]";
            }

            //Create the base query
            var query = $@"SELECT {colDbSpec}
 FROM [dbo].[carrier]
";
            //Validate this query
            query.ValidateSqlCommand(false, true);
            return query;
        }

        protected override void SetOrder(DbCommand cmd, Dictionary<string, SortOrder> orders)
        {
            if (orders.Count == 0)
            {
                // A fixed order is required because OFFSET/FETCH needs an ORDER BY.
                cmd.CommandText += " ORDER BY [objectid] ";
            }
            else
            {
                var odc = "";
                foreach (var orderOn in orders)
                {
                    odc += QuoteIdentifier(orderOn.Key) + " " + GetOrder(orderOn.Value) + ", ";
                }

                if (odc.Length > 0)
                {
                    // Trims the trailing ", " left by the loop.
                    cmd.CommandText += " ORDER BY " + odc[..^2];
                }
            }
        }

        protected override void SetFilters(DbCommand cmd, TableAccessDefinition access, bool wherePresent = false)
        {
            // The removal filter is always applied, so removed carriers never appear in counts or
            // selects.
            cmd.CommandText += wherePresent ? " AND " : " WHERE ";
            cmd.CommandText += _queryProvider.GetRemovalFilter();

            if (access.FilterCondition == null) return;
            cmd.CommandText += " AND ";
            // Parameter numbering restarts per command so names run @param0, @param1, ...
            ParameterIndex = 0;
            AppendCondition(cmd, access.FilterCondition);
        }

        protected override bool AppendCondition(DbCommand cmd, SimpleCondition condition)
        {
            //Retrieve a supported operator
            var swOperator = GetOperator(condition);

            //Make sure the column specification matches with the possible free fields.
            var colDef = _dataSource.Columns.FirstOrDefault(p => p.ColumnName == condition.Field);
            // Filters on unknown columns are rejected rather than passed through as SQL.
            if (colDef == null)
                throw new InvalidOperationException(
                    $"Column '{condition.Field}' does not exists and cannot be used to filter.");

            var tableName = colDef.EntityName;
            var columnName = colDef.ColumnName;
            if (tableName == "ext_freefield")
            {
                tableName = "ff_" + columnName.Replace("_FF_", "");
                columnName = "value";
            }
            else if (tableName == "ext_contact")
            {
                //Remove the 'contact_' part of the column name
                columnName = columnName[8..];
            }
            else if (tableName is "ext_department" or "ext_identifiertype")
            { //Has a special column naming
                // Department and identifier type expose their value in a column called name.
                columnName = "name";
            }

            //Build this part
            cmd.CommandText += $"{QuoteIdentifier(tableName)}.{QuoteIdentifier(columnName)}";
            if (condition.Value == null)
            {
                // A null value is written as a literal NULL with the chosen operator instead of a
                // parameter.
                cmd.CommandText += " " + swOperator + " NULL ";
            }
            else
            {
                // Values always travel as parameters, never as SQL text.
                var par = "@param" + ParameterIndex++;
                cmd.CommandText += $" {swOperator} {par} ";
                var param = cmd.CreateParameter();
                param.ParameterName = par;
                param.Value = condition.Value;
                cmd.Parameters.Add(param);
            }

            return true;
        }
    }
}
