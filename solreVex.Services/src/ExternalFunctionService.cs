/*
 * Runs a plug-in assembly against the first row of a print job's data table. RunExternalFunction
 * builds inputs from the function's input variables, reading brace references from row 0 and
 * passing other values as literal strings, then checks that the assembly file exists. RunAssembly
 * loads the assembly, creates the first exported type implementing IExternalFunction, sets its
 * inputs and calls Exec. Unless the result status is Error, HandleOutput writes returned values
 * whose key has the form "{column}" back into row 0.
 */
using solreVex.ExternalFunctions;
using solreVex.Services.Models;
using solreVex.Shared.Models;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ExternalFunction = solreVex.Shared.Models.ExternalFunction;
using System.Text.RegularExpressions;

namespace solreVex.Services;

internal partial class ExternalFunctionService
{
    private readonly ILogger _logger;

    /// <summary>
    /// Captures the word characters inside braces, so the key "{Total}" yields group 1 "Total";
    /// Match is not anchored, so "x{Total}y" also matches.
    /// </summary>
    [GeneratedRegex("\\{(\\w+)\\}")]
    private static partial Regex ColumnNameRegex();

    public ExternalFunctionService()
    {
        _logger = Log.ForContext<ExternalFunctionService>();
    }

    public ExternalResult RunExternalFunction(ExternalFunction func, PrintJobMetadata metadata)
    {
        var vars = new Dictionary<string, object>();

        foreach (var v in func.Variables)
        {
            if (v.Type == MappingType.Input && v.Value != null)
            {
                if (v.Value.StartsWith("{"))
                {
                    // Keeps the text after the last dot and removes every closing brace, so
                    // "{Source.Price}" gives "Price".
                    string colName = v.Value.Split(".").Last().Replace("}", "");
                    // A column missing from the data source is only logged, and that variable is
                    // left out of the inputs.
                    if (metadata.DataSource.Columns.Any(p => p.ColumnName == colName))
                    {
                        // Dictionary.Add throws ArgumentException if two variables share a name.
                        vars.Add(v.Name, metadata.DataTable.Rows[0][colName]);
                    }
                    else
                    {
                        _logger.Warning("Input variable with unknown column name.");
                    }
                }
                else
                {
                    // Values not starting with a brace are passed as the string itself.
                    vars.Add(v.Name, v.Value);
                }
            }
        }

        // A missing file surfaces to the caller as FileNotFoundException before anything is
        // loaded.
        if (!File.Exists(func.Assembly))
        {
            throw new FileNotFoundException($"The external function '{func.Assembly}' could not be found.");
        }

        var ret = RunAssembly(func, vars);
        // A failed plug-in's result values are not applied to the row.
        if (ret.Status != ExternalFunctions.Status.Error)
        {
            HandleOutput(metadata, ret.ResultValues);
        }

        return ret;

    }

    private void HandleOutput(PrintJobMetadata metadata, IDictionary<string, object> outVars)
    {
        foreach (var v in outVars)
        {

            Match m = ColumnNameRegex().Match(v.Key);
            // Keys without a brace pattern, or naming an unknown column, are dropped without a log
            // entry.
            if (m.Success)
            {
                var colName = m.Groups[1].Value;
                ColumnDefinition? coldef = metadata.DataSource.Columns.FirstOrDefault(p => p.ColumnName == colName);
                if (coldef != null)
                {
                    Type? t = v.Value.GetType();
                    // Requires exact type equality with no conversion, so an int returned for a
                    // long column is logged and skipped.
                    if (coldef.ColumnType == t)
                    {
                        metadata.DataTable.Rows[0][colName] = v.Value;
                    }
                    else
                    {
                        _logger.Warning("Output variable has wrong type. Column type is '{t1}' var type is '{t2}'. Ignoring value.", coldef.ColumnType, t);
                    }
                }
            }
        }

    }

    private ExternalResult RunAssembly(ExternalFunction func, IDictionary<string, object> inputVariables)
    {
        // Assembly.LoadFile requires an absolute path and throws on a relative one.
        var assembly = Assembly.LoadFile(func.Assembly);
        var types = assembly.GetExportedTypes();
        Type? type = null;

        foreach (var item in types)
        {
            // Matches the interface by simple name, and the first such type in export order wins.
            if (item.GetInterface("IExternalFunction") != null)
            {
                type = item;
                break;
            }
        }

        if (type == null)
        {
            Log.ForContext<ExternalFunctionService>().Error("No types found in external function '{name}', which implements IExternalFunction.", func.Name);
            throw new InvalidOperationException($"No types found in external function '{func.Name}', which implements IExternalFunction.");
        }

        // The as-cast yields null when the found interface is not this IExternalFunction type;
        // Activator throws if the type lacks a public parameterless constructor.
        var exFunc = Activator.CreateInstance(type) as IExternalFunction;
        if (exFunc == null)
        {
            Log.ForContext<ExternalFunctionService>().Error("External function '{name}' could not be initialized.", func.Name);
            throw new InvalidOperationException($"External function '{func.Name}' could not be initialized.");
        }

        // Inputs must be assigned before Exec, and Result is read only after it returns.
        exFunc.InputVariables = inputVariables;
        Log.ForContext<ExternalFunctionService>().Information("Starting process '{proc}'.", func.Assembly);

        exFunc.Exec();

        return exFunc.Result;
    }

}
