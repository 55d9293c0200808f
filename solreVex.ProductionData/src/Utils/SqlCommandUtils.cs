using Microsoft.Data.SqlClient;

using System;
using System.Collections.Generic;
using System.Data;

namespace solreVex.ProductionData.Utils;

/// <summary>
/// Utility class to handle basic SQL commands.
/// </summary>
internal static class SqlCommandUtils
{
    private static Parser<T> GetRowParser<T>(this SqlDataReader reader) where T : new()
    {
        return new Parser<T>(reader);
    }

    /// <summary>
    /// Reads CE data for given <see cref="SqlCommand"/>. Closes and disposes background connection after all data is read.
    /// </summary>
    /// <param name="cmd">Command to read data for.</param>
    /// <returns>Read data as list of given type.</returns>
    /// <typeparam name="T">Type of class to build from reader.</typeparam>
    public static List<T> ReadData<T>(this SqlCommand cmd) where T : new()
    {
        // An already open connection is reused; either way CloseConnection closes it when the
        // reader is disposed, including when parsing throws.
        if (cmd.Connection.State == ConnectionState.Closed) cmd.Connection.Open();
        using (var reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
        {
            // One parser serves all rows, so the schema and property lookup happen once.
            var parser = reader.GetRowParser<T>();
            var data = new List<T>();
            while (reader.Read())
            {
                data.Add(parser.Parse());
            }

            return data;
        }
    }

    /// <summary>
    /// Reads CE data for given <see cref="SqlCommand"/> as a list of string data. Closes and disposes background connection after all data is read.
    /// </summary>
    /// <param name="cmd">Command to read data for.</param>
    /// <returns>Read data as list of string.</returns>
    public static List<string> ReadStringData(this SqlCommand cmd)
    {
        if (cmd.Connection.State == ConnectionState.Closed) cmd.Connection.Open();
        using (var reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
        {
            var data = new List<string>();
            while (reader.Read())
            {
                // Only the first column is read; it must be a non-null string, otherwise GetString
                // throws.
                data.Add(reader.GetString(0));
            }

            return data;
        }
    }
}
