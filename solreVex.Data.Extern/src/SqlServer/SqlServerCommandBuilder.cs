/*
 * Builds SQL Server COUNT and SELECT commands for a table access definition. The source is either
 * a named table with an optional schema or a stored query whose select list RewriteSelectQuery
 * replaces. Both public methods create the command on the caller's connection and compose the base
 * text. They then run it through the inherited SetFilters step, plus SetOrder and SetLimits for
 * selects, and SqlQueryValidator checks the finished text. Identifiers go through QuoteIdentifier
 * before they are concatenated.
 */
using System.Data.Common;
using System.Linq;

using solreVex.Shared.Entities;
using solreVex.Shared.Models;

namespace solreVex.Data.Extern.SqlServer;

internal sealed class SqlServerCommandBuilder : GenericQueryBuilder
{
    /// <summary>
    /// Counting applies only the filters, never order or paging, so the count covers every row the
    /// filters admit.
    /// </summary>
    public override DbCommand PrepareCountCommand(TableAccessDefinition access, DbConnection connection)
    {
        var command = connection.CreateCommand();
        if ( !access.DataSource.IsQueryBased )
        {
            command.CommandText = "SELECT COUNT(*) FROM ";
            // A blank or whitespace schema leaves the table unqualified: schema dbo and table
            // Orders give FROM quoted-dbo.quoted-Orders, while no schema gives just FROM
            // quoted-Orders.
            if ( !string.IsNullOrWhiteSpace( access.DataSource.TableSchema ) )
            {
                command.CommandText += QuoteIdentifier( access.DataSource.TableSchema ) + ".";
            }

            command.CommandText += QuoteIdentifier( access.DataSource.TableName );
        }
        else
        {
            command.CommandText = RewriteSelectQuery( access.DataSource.QueryText, "COUNT(*)" );
        }

        SetFilters( command, access, wherePresent: false );
        SqlQueryValidator.ValidateSqlCommand( command.CommandText );
        return command;
    }

    public override DbCommand PrepareSelectCommand( TableAccessDefinition access,
                                                    DbConnection connection,
                                                    bool onlyPrimaryKeys = false )
    {
        DbCommand command = connection.CreateCommand();
        command.CommandText = BuildBasicSelectQuery( access, onlyPrimaryKeys );

        // The steps follow SQL clause order: filters, then ordering, then paging. The SQLite
        // SetLimits override checks the text for ORDER BY, so SetOrder has to run before it.
        SetFilters( command, access, wherePresent: false );
        SetOrder( command, access.OrderConditions );
        // Key-only selects skip paging and return the key of every row that passes the filters.
        if ( !onlyPrimaryKeys )
        {
            SetLimits( command, access );
        }

        // Validation runs on the complete text, after filters, ordering and paging were appended.
        SqlQueryValidator.ValidateSqlCommand( command.CommandText );
        return command;
    }

    private string BuildBasicSelectQuery( TableAccessDefinition access, bool onlyPrimaryKeys )
    {
        string mainQuery;
        if ( !access.DataSource.IsQueryBased )
        {
            string columns;
            if ( !onlyPrimaryKeys )
            {
                string joined = string.Join( ",", access.ColumnNames.Select( QuoteIdentifier ) );
                // An empty ColumnNames list selects every column with *.
                columns = joined.Length > 0 ? joined : "*";
            }
            else
            {
                string pColName = access.DataSource.PrimaryKeyColumnName;
                // Looks the key column up in the source's column list by exact name. When no
                // column matches, it falls back to quoting the configured key name.
                columns = access.DataSource.Columns.Where( p => p.ColumnName == pColName )
                                .Select( p => QuoteIdentifier( p.ColumnName ) )
                                .FirstOrDefault() ?? QuoteIdentifier( pColName );
            }

            mainQuery = "SELECT " + columns + " FROM ";
            if ( !string.IsNullOrWhiteSpace( access.DataSource.TableSchema ) )
            {
                mainQuery += QuoteIdentifier( access.DataSource.TableSchema ) + ".";
            }

            mainQuery += QuoteIdentifier( access.DataSource.TableName );
        }
        else
        {
            string columns;
            if ( onlyPrimaryKeys )
            {
                columns = QuoteIdentifier( access.DataSource.PrimaryKeyColumnName );
            }
            else
            {
                // For query sources, the requested columns joined with ", " become the stored
                // query's new select list, or * when no columns are requested.
                columns = access.ColumnNames.Any()
                          ? string.Join( ", ", access.ColumnNames.Select( QuoteIdentifier ) )
                          : "*";
            }

            mainQuery = RewriteSelectQuery( access.DataSource.QueryText, columns );
        }

        return mainQuery;
    }
}
