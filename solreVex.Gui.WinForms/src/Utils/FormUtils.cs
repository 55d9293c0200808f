/*
 * Helpers that run create, edit, delete and duplicate flows for stored entities from the UI. Each
 * opens its own SystemDbContext, loads or creates the entity, shows a confirmation or edit dialog,
 * and saves while that same context is still open so the tracked changes are written. Outcomes
 * come back as Result values: Abort when the user declines or cancels, Error with the exception
 * message after a message box, otherwise the save result. An empty name means create a new entity
 * rather than load one.
 */
using Microsoft.EntityFrameworkCore;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms.Edit;
using solreVex.Gui.WinForms.Forms;
using solreVex.Shared;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using System.Linq.Expressions;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;

namespace solreVex.Gui.WinForms.Utils;

static class FormUtils
{
    /// <summary>
    /// Marshals the callback onto the control's UI thread and awaits it. As async void it cannot
    /// report to the caller, so any exception, including cancellation through the token, is shown
    /// in ErrorForm instead.
    /// </summary>
    public static async void SafeInvokeAsync(this Control control, Func<CancellationToken, ValueTask> callback, CancellationToken cancellationToken)
    {
        try
        {
            await control.InvokeAsync(callback, cancellationToken);
        }
        catch (Exception ex)
        {
            await ErrorForm.ShowAsync(ex);
        }
    }

    public static async Task<Result<int>> AskAndDeleteEntityAsync<T>(string name, string message, string title, CancellationToken ct)
        where T : class, INamedEntity
    {
        // Asks before deleting; any answer other than Yes returns an Abort result and leaves the
        // database untouched.
        var dr = MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (dr != DialogResult.Yes)
            return Result.Abort<int>("The operation was cancelled");

        try
        {
            await using SystemDbContext context = SystemDbContextFactory.Build();
            return await context.DeleteEntityAsync<T>(name, ct);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return Result.Error<int>(ex.Message);
        }
    }

    public static async Task<Result<DataSource>> EditDataSourceAsync(string dataSourceName, string connectionName, CancellationToken ct)
    {
        // The context lives until the method returns, so the entity loaded or added below stays
        // tracked through the dialog and the later save.
        await using SystemDbContext context = SystemDbContextFactory.Build();

        DataSource dataSource;
        // An empty name creates a new data source; the connection name is needed only in this
        // branch, to attach the new source to an existing connection.
        if (dataSourceName == "")
        {
            if (string.IsNullOrWhiteSpace(connectionName))
            {
                MessageBox.Show("Der Verbindungsname darf nicht leer sein.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return Result.Error<DataSource>("The connection name is empty.");
            }
            
            // create new datasource
            var connRes = await context.GetDataConnectionAsync(connectionName, ct);
            if (!connRes.HasValue)
            {
                MessageBox.Show($"Die Verbindung mit dem Namen '{connectionName}' konnte nicht gefunden werden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return connRes.ToValueResult<DataSource>();
            }
            // New sources start read-only with an empty Name, bound to the found connection; this
            // same instance is handed to the dialog and then saved.
            dataSource = new DataSource
            {
                Name = dataSourceName,
                IsReadOnly = true,
                DataConnection = connRes.Value,
            };
            context.Add(dataSource);
        }
        else // edit existing
        {
            try
            {
                var dsRes = await context.GetDataSourceAsync(dataSourceName, ct);
                if (!dsRes.HasValue)
                {
                    MessageBox.Show($"Die Datenquelle mit dem Namen '{dataSourceName}' konnte nicht gefunden werden.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return dsRes;
                }
                dataSource = dsRes.Value;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return Result.Error<DataSource>(ex.Message);
            }
        }
        
        // Gives sources without a filter an empty AND condition, so the dialog has a root
        // condition to work on.
        dataSource.FilterCondition ??= CompositeCondition.And();
        DataSourceForm fd = new(dataSource);
        var res = await fd.ShowDialogAsync();
        // Cancelling saves nothing; the context and its pending changes are disposed on return.
        if (res != DialogResult.OK)
            return Result.Abort<DataSource>("The operation was cancelled.");
        try
        {
            // save datasource
            var saveRes = await context.SaveDataSourceAsync(dataSource, ct);
            return saveRes.ToValueResult(dataSource);

        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return Result.Error<DataSource>(ex.Message);
        }
    }

    public static async Task<Result<ExternalFunction>> EditExternalFunctionAsync(string functionName, CancellationToken ct)
    {
        await using SystemDbContext context = SystemDbContextFactory.Build();

        ExternalFunction externalFunction;
        // An empty name adds a new function with an empty mapping list, so the dialog can add
        // mappings without a null collection.
        if (functionName == "")
        {
            // create new external function
            externalFunction = new()
            {
                Variables = new List<ExternalFunctionMapping>()
            };
            context.Add(externalFunction);
        }
        else // edit existing
        {
            try
            {
                var dsRes = await context.GetExternalFunctionAsync(functionName, ct);
                if (!dsRes.HasValue)
                {
                    MessageBox.Show($"Die externe Funktion mit dem Namen '{functionName}' konnte nicht gefunden werden.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return dsRes;
                }
                externalFunction = dsRes.Value;
                // The name lookup loads no mappings; the dialog edits them.
                await context.Entry(externalFunction).Collection(p => p.Variables!).LoadAsync(ct);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return Result.Error<ExternalFunction>(ex.Message);
            }
        }

        using ExternalFunctionForm form = new(externalFunction);
        var res = await form.ShowDialogAsync();
        if (res != DialogResult.OK)
            return Result.Abort<ExternalFunction>("The operation was canceled.");
        try
        {
            // save external function
            var saveRes = await context.SaveEntityAsync(externalFunction, ct);
            return saveRes.ToValueResult(externalFunction);

        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return Result.Error<ExternalFunction>(ex.Message);
        }
    }

    public static async Task<Result<PrintTrigger>> EditPrintTriggerAsync(string name, bool duplicate, CancellationToken ct)
    {
        await using SystemDbContext context = SystemDbContextFactory.Build();
        PrintTrigger trigger;

        // An empty name starts a new, unsaved trigger with a default name; otherwise a lookup
        // error is returned at once.
        if (name == "")
        {
            trigger = new()
            {
                Name = "Neuer Trigger",
            };
        }
        else
        {
            var getRes = await context.GetPrintTriggerAsync(name, ct);
            if (getRes.Level == ResultLevel.Error)
                return getRes
;
            trigger = getRes.Value;
        }

        // Duplicating resets Id to 0 so the trigger is added as a new entity below, and it appends
        // a suffix to the name, e.g. 'Daily' becomes 'Daily Kopie'.
        if (duplicate)
        {
            trigger.Id = 0;
            trigger.Name += " Kopie";
        }
        
            using TriggerForm form = new(trigger);
        var res = await form.ShowDialogAsync();
        if (res != DialogResult.OK)
            return Result.Abort<PrintTrigger>("The operation was canceled.");

        // A layout id of 0 is stored as null, i.e. no layout.
        if (trigger.PrintLayoutId == 0)
            trigger.PrintLayoutId = null;
        
        // not every form has option to select trigger type (so trigger might have type TimeExpiredByIntervall
        // and LastExecution is not set - need to add new trigger with LastExecution to zero 
        // workaround: do not save LastExecution in this case     
        if (trigger.Id == 0)
            context.Add(trigger);
        // Runs after Add so a new trigger's entry is included; the flag is cleared for each
        // tracked trigger entry, added or loaded.
        foreach (var entry in context.ChangeTracker.Entries<PrintTrigger>())
        {
            entry.Property(p => p.LastExecution).IsModified = false;
        }

        var result = await context.SaveEntityAsync(trigger, ct);
        // On failure the save result is passed on without a trigger; on success the edited trigger
        // is returned with an empty message.
        if (result.IsSuccess == false)
            return result.ToValueResult((PrintTrigger?)null);

        return Result.Ok("", trigger);
    }
}
