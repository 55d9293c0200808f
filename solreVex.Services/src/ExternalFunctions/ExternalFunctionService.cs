/*
 * Runs an external function from a DLL against the first data row of a print job. Input mappings
 * are resolved into a dictionary: a value in braces names a column and is read from row 0, and any
 * other value is passed through as is. The assembly is then loaded, the first exported type
 * implementing IExternalFunction is created, its inputs are set and Exec is called. Unless the
 * result status is Error, outputs whose keys name a column in braces are written back into row 0.
 */
using solreVex.ExternalFunctions;
using solreVex.Services.Print;
using solreVex.Shared.Entities;
using Serilog;
using System.Reflection;
using System.Text.RegularExpressions;

namespace solreVex.Services.ExternalFunctions
{
    internal partial class ExternalFunctionService
    {
        private readonly ILogger _logger;

        public ExternalFunctionService()
        {
            _logger = Log.ForContext<ExternalFunctionService>();
        }

        public ExternalResult RunExternalFunction(ExternalFunction func, PrintJobMetadata metadata)
        {
            Dictionary<string, object> inVars = [];

            // resolve any variables for the function
            foreach (ExternalFunctionMapping variable in func.Variables)
            {
                // Only InputData mappings with a non-null value are resolved. Two mappings with
                // the same Name make Dictionary.Add throw.
                if (variable.Type == MappingType.InputData
                    && variable.Value != null)
                {
                    // A brace value is treated as a column reference, e.g. "{PrintData.Price}"
                    // gives "Price}" after Split('.').Last() and "Price" after removing the brace.
                    if (variable.Value.StartsWith('{'))
                    {
                        // is column
                        string colName = variable.Value.Split('.').Last().Replace("}", "");
                        if (metadata.DataSource.Columns.Any(p => p.ColumnName == colName))
                        {
                            // Inputs come only from row 0, so the table needs at least one row
                            // here.
                            inVars.Add(variable.Name, metadata.DataTable.Rows[0][colName]);
                        }
                        else
                        {
                            _logger.Warning("Input variable with unknown column name.");
                        }
                    }
                    else
                    {
                        // static input
                        inVars.Add(variable.Name, variable.Value);
                    }
                }
            }

            // The path is checked before loading so a missing DLL surfaces as
            // FileNotFoundException rather than a load error.
            if (!File.Exists(func.Assembly))
            {
                throw new FileNotFoundException($"The external function '{func.Assembly}' could not be found.");
            }

            // start the dll and run the code
            var result = RunAssembly(func, inVars);

            // Handle outputs
            if (result.Status != Status.Error)
            {
                // Outputs are applied for any status other than Error.
                HandleOutput(metadata, result.ResultValues);
            }

            return result;
        }

        /// <summary>
        /// outVars is expected to be non-null; the null-forgiving operator only silences the
        /// compiler.
        /// </summary>
        private void HandleOutput(PrintJobMetadata metadata, IDictionary<string, object>? outVars)
        {
            // set new value in datarow
            foreach (var p in outVars!)
            {
                // Only keys containing a braced word are applied, e.g. "{Total}" gives group 1
                // "Total"; keys without braces are skipped silently.
                var match = ColumnNameRegex().Match(p.Key);
                if (match.Success)
                {
                    var colName = match.Groups[1].Value;
                    var col = metadata.DataSource.Columns.FirstOrDefault(p => p.ColumnName == colName);
                    if (col != null)
                    {
                        var type = p.Value.GetType();
                        // The runtime type must equal the column type exactly, so an int value for
                        // a long column is ignored with a warning.
                        if (col.ColumnType == type)
                        {
                            metadata.DataTable.Rows[0][colName] = p.Value;
                        }
                        else
                        {
                            _logger.Warning("Output variable has wrong type. Column type is '{t1}' var type is '{t2}'. Ignoring value.", col.ColumnType, type);
                        }
                    }
                }
            }
        }

        private ExternalResult RunAssembly(ExternalFunction func, IDictionary<string, object> inputVariables)
        {
            // load assembly and inspect its types first
            Type[] types = Assembly.LoadFile(func.Assembly).GetExportedTypes();
            Type? functionType = null;
            foreach (Type type in types)
            {
                // GetInterface matches by the interface's simple name, and the loop stops at the
                // first matching exported type.
                if (type.GetInterface(nameof(IExternalFunction)) == null)
                {
                    continue;
                }

                functionType = type;
                break;
            }

            if (functionType == null)
            {
                Log.ForContext<ExternalFunctionService>().Error("No types found in external function '{name}', which implements IExternalFunction.", func.Name);
                throw new InvalidOperationException($"No types found in external function '{func.Name}', which implements IExternalFunction.");
            }

            // CreateInstance needs a public parameterless constructor; the as-cast gives null if
            // the instance is not an IExternalFunction.
            IExternalFunction? instance = Activator.CreateInstance(functionType) as IExternalFunction;
            if (instance == null)
            {
                Log.ForContext<ExternalFunctionService>().Error("External function '{name}' could not be initialized.", func.Name);
                throw new InvalidOperationException($"External function '{func.Name}' could not be initialized.");
            }

            // Inputs must be assigned before Exec, and Result is only read after Exec returns.
            instance.InputVariables = inputVariables;

#pragma warning disable CA1873 // Avoid potentially expensive logging
            Log.ForContext<ExternalFunctionService>().Information("Starting process '{proc}'.", func.Assembly);
#pragma warning restore CA1873 // Avoid potentially expensive logging

            instance.Exec();

            return instance.Result;
        }

        private static Regex ColumnNameRegex() => new(@"{(\w+)}");
    }
}
