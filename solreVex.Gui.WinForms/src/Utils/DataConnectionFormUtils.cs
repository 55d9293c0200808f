/*
 * Creates or edits a stored data connection through a modal connection dialog. Each operation
 * opens its own database context, shows the dialog on the entity, and saves only when the user
 * confirms with OK. Cancelling returns an abort result that still carries the entity. Exceptions
 * are shown in a message box and returned as an error result with no value.
 */
using System.Windows.Forms;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms.Edit;
using solreVex.Shared;
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;

namespace solreVex.Gui.WinForms.Utils;

internal sealed class DataConnectionFormUtils
{
    public static async Task<Result<DataConnection>> NewDataConnectionAsync(DataProvider provider, CancellationToken ct)  
    {
        DataConnection dataConnection = new() { Provider = provider };
        try
        {
            await using var ctx = SystemDbContextFactory.Build();
            // The new entity is tracked as added before the dialog opens, so the context already
            // holds it when the save runs.
            ctx.Add(dataConnection);

            if (!ShowConnectionEditForm(dataConnection))
                return Result.Abort("The operation was aborted", dataConnection);
       
            var saveResult = await ctx.SaveDataConnectionAsync(dataConnection, ct);
            return saveResult.ToValueResult(dataConnection);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return Result.Error<DataConnection>(ex.Message, null);
        }
    }

    public static async Task<Result<DataConnection>> EditDataConnectionAsync(string connectionName, CancellationToken ct) 
    {
        try
        {
            await using var ctx = SystemDbContextFactory.Build();
            var dcResult = await ctx.GetDataConnectionAsync(connectionName, ct);
            if (!dcResult.HasValue)
            {
                MessageBox.Show($"Die Datenverbinding mit dem Namen '{connectionName}' konnte nicht gefunden werden.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The failed lookup result is passed back to the caller unchanged.
                return dcResult;
            }

            var dc = dcResult.Value;
            // The dialog edits the entity loaded by this same context, so the context tracks those
            // changes for the save below.
            if (!ShowConnectionEditForm(dc))
                return Result.Abort("The operation was aborted", dc);

            var saveResult = await ctx.SaveDataConnectionAsync(dc, ct);
            return saveResult.ToValueResult(dc);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return Result.Error<DataConnection>(ex.Message, null);
        }
    }

    private static bool ShowConnectionEditForm(DataConnection model)
    {
        var form = new ConnectionForm(model);
        // Only an OK close counts as confirmation, and any other dialog result is treated as
        // abort.
        return form.ShowDialog() == DialogResult.OK;
    }
}
