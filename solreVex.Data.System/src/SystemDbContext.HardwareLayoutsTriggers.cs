/*
 * Data-access members for hardware definitions, print layouts, the print log, print triggers,
 * service workers and a key-value settings table, as one part of a partial EF Core context.
 * Hardware definitions keep their configuration as a JSON string: saving serializes it into
 * Settings and parsing deserializes it back. Print layouts are linked to encode definitions
 * through a separate PrintLayoutEncode table, which the save method reconciles by hand. Read
 * methods mostly use no-tracking projections, while the save methods rely on the shared change
 * tracker and adjust entry states before calling SaveChangesAsync.
 */
using System.Text.Json;

using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.ViewModels;
using solreVex.Shared.Conditions;
using solreVex.Data.System.Utils;

using Microsoft.EntityFrameworkCore;

using Serilog;

namespace solreVex.Data.System;

public abstract partial class SystemDbContext : DbContext
{
    #region Settings

    /// <summary>
    /// Fills entity.HardwareConfiguration from the JSON in entity.Settings and returns the same,
    /// mutated instance. A JSON literal null deserializes to null and yields an error result, and
    /// malformed JSON throws, which is logged and returned as an error carrying the exception
    /// message.
    /// </summary>
    private Result<HardwareDefinition> ParseHardwareDefinition(HardwareDefinition entity)
    {
        try
        {
            var config = JsonSerializer.Deserialize<HardwareConfiguration>(entity.Settings, JsonUtils.DefaultJsonOptions);
            if (config == null)
                return Result.Error<HardwareDefinition>("Could not parse HardwareConfiguration Json value from Database.");

            entity.HardwareConfiguration = config;
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Exception while parsing HardwareConfiguration Json value from Database.");
            return Result.Error<HardwareDefinition>(ex.Message);
        }

        return Result.Ok($"Successfully retrieved entity HardwareSettings with Id = '{entity.Id}'.", entity);
    }

    public async Task<Result<int>> SaveHardwareDefinitionAsync(HardwareDefinition value, CancellationToken ct)
    {
        try
        {
            // The configuration object is written back into the Settings column first, so the
            // stored JSON always matches HardwareConfiguration at save time; a serialization
            // failure returns before anything touches the database.
            value.Settings = JsonSerializer.Serialize(value.HardwareConfiguration, JsonUtils.DefaultJsonOptions);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Exception while serializing HardwareSettings to JSON.");
            return Result.Error<int>(ex.Message);
        }

        // If the current setting is marked as default, we need to check if there's already a default setting for this machine and if yes, mark it as non-default
        if (value.IsDefault)
        {
            // Only Id and IsDefault are loaded, as lightweight stubs. Attaching a stub and then
            // setting IsDefault to false lets the change tracker mark just that one property as
            // modified, so only the flag is updated for those rows.
            var existingDefaults = await HardwareDefinitions
                                         .Where(p => p.Machine == value.Machine && p.IsDefault && p.Id != value.Id)
                                         .Select(p => new HardwareDefinition {Id = p.Id, IsDefault = p.IsDefault})
                                         .ToListAsync(ct);

            // Example: machine M already has default definitions 3 and 5, and definition 7 for M
            // is saved as default; 3 and 5 are attached and cleared, leaving 7 as the only default
            // for M once the save succeeds.
            if (existingDefaults.Count > 0)
            {
                _logger.Warning("Trying to set HardwareDefinition with Id = '{id}' as default, but a default definition already exists. The default will be overridden.", value.Id);

                foreach (var existingDefault in existingDefaults)
                {
                    this.Attach(existingDefault);
                    existingDefault.IsDefault = false;
                }
            }
        }

        // Check that there is actually a value to save; in fact setting a property value in the protocol will not fire the event that marks the data as changed, unless there's an actual change in the property value.
        var count = ChangeTracker.Entries<HardwareDefinition>().Count();
        // The count covers every tracked HardwareDefinition entry, including the stubs attached
        // above, so the check passes whenever any of them is tracked; value itself is not attached
        // in this method.
        if (count > 0)
        {
            _logger.Information("Updating {c} entities of type HardwareDefinition.", count);
        }
        else
        {
            // Something is weird here, no entities are tracked ...
            _logger.Error("No entities of type HardwareDefinition are tracked!");
            return Result.Error<int>("No entities of type HardwareDefinition are tracked!");
        }

        var rows = await SaveChangesAsync(ct);
        // Zero affected rows is reported as a warning rather than an error, so callers can tell a
        // save with no changes apart from a failure.
        if(rows == 0)
        {
            _logger.Warning("No changes were made to the Database, while trying to save HardwareSettings with name '{name}'.", value.Name);
            return Result.Warning<int>($"No changes were made to the Database, while trying to save HardwareSettings with name '{value.Name}'.");
        }
        else
        {
            _logger.Debug("Successfully saved HardwareSettings with name '{name}', {rows} rows affected in Database.", value.Name, rows);
            return Result.Ok("", rows);
        }
    }

    public async Task<Result<int>> SetHardwareDefinitionEnabledStateAsync(int id, bool enabled, CancellationToken ct)
    {
        // ExecuteUpdateAsync runs a single UPDATE directly in the database and bypasses the change
        // tracker. Tracked HardwareDefinition instances keep their old IsDeactivated value, and an
        // unknown id gives rows = 0 while still returning Ok, so callers must inspect the row
        // count.
        var rows = await HardwareDefinitions
                         .Where(p => p.Id == id)
                         .ExecuteUpdateAsync(
                             p => p.SetProperty(a => a.IsDeactivated, !enabled),
                             ct
                         );

        return Result.Ok($"Set enabled flag to '{enabled}' of HardwareDefinition with Id = {id}.", rows);
    }

    /// <summary>
    /// Retrieves an array of HardwareViewModels, optionally filtered by name.
    /// </summary>
    public async Task<HardwareViewModel[]> GetHardwareDefinitionListAsync(string? filter = null, CancellationToken ct = default)
    {
        var queryable = HardwareDefinitions.AsNoTracking();
        if (!String.IsNullOrEmpty(filter))
        {
            // The filter is wrapped in % on both sides, giving a substring match on Name; any % or
            // _ characters inside the filter keep their LIKE wildcard meaning.
            queryable = queryable.Where(p => EF.Functions.Like(p.Name, $"%{filter}%"));
        }
        return await queryable.OrderBy(p => p.Name).Select(p => new HardwareViewModel(p.Id, p.Name, p.Machine, p.IsDefault, p.IsDeactivated)).ToArrayAsync(ct);
    }

    #endregion

    #region PrintLayouts

    /// <summary>
    /// Returns each non-null category once; there is no OrderBy, so the order of the array is
    /// whatever the database returns.
    /// </summary>
    public async ValueTask<string[]> GetPrintLayoutCategoriesAsync(CancellationToken ct)
    {
        return await PrintLayouts.AsNoTracking()
                                 .Where(p => p.Category != null)
                                 .Select(x => x.Category!)
                                 .Distinct()
                                 .ToArrayAsync(ct);
    }

    public async Task<PrintLayoutViewModel[]> GetPrintLayoutListAsync(CancellationToken ct)
    {
        // HasEncodings is computed as an EXISTS-style subquery against the link table, so no
        // encode definitions are loaded. Results are sorted by Category, then by Name.
        return await PrintLayouts.AsNoTracking()
            .Include(p => p.DataSource)
            .OrderBy(p => p.Category).ThenBy(p => p.Name)
            .Select(p => new PrintLayoutViewModel(p.Id, p.Name)
            {
                Category = p.Category, 
                DataSourceId = p.DataSourceId,      
                Description = p.Description, 
                DataSourceName = p.DataSource!.Name,
                HasEncodings = PrintLayoutEncodes.Any(e => e.PrintLayoutId == p.Id)
            }
            )
            .ToArrayAsync(ct);
    }

    public async Task<PrintLayoutViewModel[]> GetPrintLayoutListAsync(string? filter, CancellationToken ct)
    {
        // A null filter delegates to the unfiltered overload, whereas an empty string takes the
        // path below without a Where. The projection below also leaves DataSourceName unset, so
        // the two overloads do not return identical view models.
        if (filter == null)
            return await GetPrintLayoutListAsync(ct);

        IQueryable<PrintLayout> request = PrintLayouts.AsNoTracking();
        if (!string.IsNullOrEmpty(filter))
        {
            var filterText = $"%{filter}%";
            // The same %filter% pattern is matched against both Name and Category, so a layout
            // matches when either contains the text.
            request = request.Where(p => EF.Functions.Like(p.Name, filterText) || EF.Functions.Like(p.Category, filterText));
        }
        return await request
            .OrderBy(p => p.Category).ThenBy(p => p.Name)
            .Select(p => new PrintLayoutViewModel(p.Id, p.Name)
            {
                Category = p.Category, 
                Description = p.Description,
                DataSourceId = p.DataSourceId,                
                HasEncodings = PrintLayoutEncodes.Any(e => e.PrintLayoutId == p.Id)
            }
            )
            .ToArrayAsync(ct);
    }

    /// <summary>
    /// The existence check comes first so that FirstAsync below is not reached for a missing id,
    /// and the caller gets an error result instead.
    /// </summary>
    public async Task<Result<PrintLayout?>> GetPrintLayoutAsync(int id, CancellationToken ct)
    {
        // Get the layout
        var exists = await PrintLayouts.AnyAsync(p => p.Id == id, ct);
        if (!exists)
        {
            _logger.Error("Could not find PrintLayout with Id {id}.", id);
            return Result.Error<PrintLayout?>($"Could not find PrintLayout with Id '{id}'.");
        }

        // Projecting into a new PrintLayout omits the binary Data column, so the layout is
        // returned without its payload; GetPrintLayoutDataAsync loads that separately.
        // EncodeDefinitions are resolved through the PrintLayoutEncode link rows.
        var layout = await PrintLayouts.Where(p => p.Id == id)
                                       .Include(p => p.EncodeVariables)
                                       .Include(p => p.ExternalFunctions)
                                       .ThenInclude(p => p.Variables)
                                       .Select(p => new PrintLayout
                                       {
                                           Id = p.Id,
                                           Hidden = p.Hidden,
                                           Name = p.Name,
                                           Description = p.Description,
                                           ModifyDate = p.ModifyDate,
                                           CreateDate = p.CreateDate,
                                           DataSourceId = p.DataSourceId,
                                           ExternalFunctions = p.ExternalFunctions,
                                           Category = p.Category,
                                           EncodeDefinitions = PrintLayoutEncodes.Where(e => e.PrintLayoutId == p.Id).Select(e => e.EncodeDefinition!).ToList(),
                                           EncodeVariables = p.EncodeVariables
                                       })
                                       .FirstAsync(ct);

        // Retrieve the layout's DataSource, if configured
        if (layout.DataSourceId != null)
        {
            // When the data source lookup has no value, its result is converted to this method's
            // type with a null layout, so its status and message reach the caller instead of a
            // partly filled layout.
            var dsresult = await GetDataSourceAsync(layout.DataSourceId.Value, ct);
            if (!dsresult.HasValue)
                return dsresult.ToValueResult<PrintLayout?>(null);

            layout.DataSource = dsresult.Value;
        }

        return Result.Ok($"Successfully retrieved PrintLayout with Name '{layout.Name}'.", layout);
    }

    public async Task<Result<PrintLayout?>> GetPrintLayoutAsync(string name, CancellationToken ct)
    {
        // Unlike the id overload, this one uses a single query: the Where on the projected Name is
        // applied after the Select, and FirstOrDefaultAsync yields null when no layout has that
        // name.
        var layout = await PrintLayouts.Include(p => p.ExternalFunctions)
                                       .ThenInclude(p => p.Variables)
                                       .Select(p => new PrintLayout
                                       {
                                           Id = p.Id,
                                           Hidden = p.Hidden,
                                           Name = p.Name,
                                           Description = p.Description,
                                           ModifyDate = p.ModifyDate,
                                           CreateDate = p.CreateDate,
                                           DataSourceId = p.DataSourceId,
                                           ExternalFunctions = p.ExternalFunctions,
                                           Category = p.Category,
                                           EncodeDefinitions = PrintLayoutEncodes.Where(e => e.PrintLayoutId == p.Id).Select(e => e.EncodeDefinition!).ToList(),
                                           EncodeVariables = p.EncodeVariables
                                       })
                                       .Where(p => p.Name == name)
                                       .FirstOrDefaultAsync(ct);

        if (layout is null)
        {
            _logger.Error("Could not find PrintLayout with Name {name}.", name);
            return Result.Error<PrintLayout?>($"Could not find PrintLayout with Name '{name}'.");
        }

        // Retrieve the layout's DataSource, if configured
        if (layout.DataSourceId != null)
        {
            var dsresult = await GetDataSourceAsync(layout.DataSourceId.Value, ct);
            if (!dsresult.HasValue)
                return dsresult.ToValueResult<PrintLayout?>(null);

            layout.DataSource = dsresult.Value;
        }

        return Result.Ok($"Successfully retrieved PrintLayout with Name '{name}'.", layout);
    }

    /// <summary>
    /// Reads only the Data column of the layout; the preceding existence check turns a missing id
    /// into an error result instead of an exception from FirstAsync.
    /// </summary>
    public async Task<Result<byte[]>> GetPrintLayoutDataAsync(int id, CancellationToken ct)
    {
        // Get the layout
        var exists = await PrintLayouts.AnyAsync(p => p.Id == id, ct);
        if (!exists)
        {
            _logger.Error("Could not find PrintLayout with Id {id}.", id);
            return Result.Error<byte[]>($"Could not find PrintLayout with Id '{id}'.");
        }

        var data = await PrintLayouts.Where(p => p.Id == id)
                                     .Select(p => p.Data)
                                     .FirstAsync(ct);

        return Result.Ok($"Successfully retrieved binary data of PrintLayout with Id {id}.", data);
    }

    public async Task<Result<int>> SavePrintLayoutAsync(PrintLayout entity, bool updateLayoutData, byte[]? layoutData, CancellationToken ct)
    {
        // The name must be unique among all other layouts. A new layout, whose Id differs from
        // every stored one, is checked against all of them.
        var nameExists = await PrintLayouts.AnyAsync(p => p.Id != entity.Id && p.Name == entity.Name, ct);
        if(nameExists)
        {
            _logger.Error("PrintLayout with name '{name}' already exists.", entity.Name);
            return Result.Error<int>($"PrintLayout with name '{entity.Name}' already exists.");
        }

        // Save printlayout (without generating a json value list from the layouts variables, we have a separate entity for dynamic fields ...
        var entry = Entry(entity);
        // layoutData is only read when updateLayoutData is true, so callers passing true are
        // expected to supply a non-null array.
        if (updateLayoutData)
            entity.Data = layoutData!;

        // Data is marked as modified only when updateLayoutData is true; otherwise the Data column
        // is left out of the UPDATE and the stored layout bytes stay as they are.
        entry.Property(p => p.Data).IsModified = updateLayoutData;

        // EF Core 3.1 has no many-to-many: the PrintLayoutEncode rows are matched to EncodeDefinitions here.
        var links = await PrintLayoutEncodes.Where(p => p.PrintLayoutId == entity.Id).ToListAsync(ct);
        // Link rows whose EncodeDefinitionId is no longer in entity.EncodeDefinitions are removed,
        // and a null list removes them all. Example: stored links {1, 2} and definitions {2, 3}:
        // link 1 is removed, 2 is kept and 3 is added below.
        PrintLayoutEncodes.RemoveRange(links.Where(l => entity.EncodeDefinitions?.Any(d => d.Id == l.EncodeDefinitionId) != true));
        // New link rows reference the layout through the PrintLayout navigation rather than its
        // Id, so a layout that is still being inserted gets its generated key on the link when
        // SaveChangesAsync runs.
        foreach (var definition in entity.EncodeDefinitions?.Where(d => links.All(l => l.EncodeDefinitionId != d.Id)) ?? [])
            PrintLayoutEncodes.Add(new PrintLayoutEncode { PrintLayout = entity, EncodeDefinitionId = definition.Id });

        // Sicherstellen, dass die Slave Entitäten des Printlabels nicht beeinflusst werden.
        // Listed first: changing a state while the tracker is being enumerated fails.
        var entries = ChangeTracker.Entries().ToList();
        foreach (var e in entries)
        {
            // Layout, link and encode-variable entries keep their state. Every other tracked
            // entry, such as an EncodeDefinition reached through the layout's collections, is
            // forced to Unchanged, including Added or Deleted ones, so this save writes none of
            // them.
            if (e.Entity is PrintLayout or PrintLayoutEncode or EncodeVariable)
                continue;

            // Nur PrintLayout und New / Deleted Entries dürfen vom SaveChangesAsync betroffen sein
            e.State = EntityState.Unchanged;
        }

        // A result of zero rows means nothing was written and is reported as a warning rather than
        // an error.
        var rows = await SaveChangesAsync(ct);
        if (rows == 0)
        {
            _logger.Warning("No changes were made to the Database, while trying to save PrintLayout with name '{name}'.", entity.Name);
            return Result.Warning<int>($"No changes were made to the Database, while trying to save PrintLayout with name '{entity.Name}'.");
        }

        _logger.Debug("Successfully saved PrintLayout with name '{0}', {1} rows affected in Database.", entity.Name, rows);
        return Result.Ok($"Successfully saved PrintLayout with name '{entity.Name}', {rows} rows affected in Database.", rows);
    }

    public async Task<Result<int>> DeletePrintLayoutAsync(string name, CancellationToken ct)
    {
        // An id of 0 is treated as "not found" and reported as a warning, so deleting a missing
        // name is not an error.
        var id = await GetEntityIdAsync<PrintLayout>(name, ct);
        if(id == 0)
        {
            _logger.Warning("Could not find any PrintLayout with name '{name}' to delete.", name);
            return Result.Warning<int>($"Could not find any PrintLayout with name '{name}' to delete.");
        }

        // A layout referenced by any print trigger is refused before the delete is attempted.
        var isUsed = await IsPrintLayoutUsedAsync(id, ct);
        if(isUsed)
        {
            _logger.Error("The PrintLayout with Name '{name}' cannot be deleted, because it is used in one or more PrintTriggers.", name);
            return Result.Error<int>($"The PrintLayout with Name '{name}' cannot be deleted, because it is used in one or more PrintTriggers.");
        }

        return await DeleteEntityAsync<PrintLayout>(name, ct);
    }

    #endregion

    #region PrintProtocol

    /// <summary>
    /// Returns all print logs matching the criteria specified in the method arguments. The maxDateTime
    /// is meant to be used in the infinite scroll implementation, to ensure, that the data won't
    /// change, when the user is scrolling down the page.
    /// </summary>
    /// <param name="maxDateTime">Timestamp of the most newest entry to be shown when paging connot be countet down</param>
    /// <param name="page">Current page</param>
    /// <param name="pageSize">Maximum entries per Page</param>
    /// <param name="logLevel">LogLevel Filter</param>
    /// <param name="ct"></param>
    /// <returns></returns>
    public async Task<(List<PrintLogEntry> data, int rows)> GetPrintLogsAsync(DateTime maxDateTime, int page = 0, int pageSize = 10, string logLevel = "", CancellationToken ct = default)
    {
        // Rows newer than maxDateTime are excluded, so entries written while the user pages
        // through the list do not shift the page boundaries.
        var list = PrintProtocol.AsNoTracking()
                                .Where(p => p.TimeStamp <= maxDateTime);

        if (!string.IsNullOrWhiteSpace(logLevel))
        {
            list = list.Where(p => p.Level == logLevel);
        }

        // rows is the total count after filtering but before paging, so the caller can tell
        // whether more pages exist.
        var rows = await list.CountAsync(ct);

        // Id breaks ties between equal timestamps so that paging stays stable. Example: page = 2
        // and pageSize = 10 skip 20 entries and return entries 21 to 30, newest first.
        var data = await list.OrderByDescending(p => p.TimeStamp)
                             .ThenByDescending(p => p.Id)
                             .Skip(page * pageSize)
                             .Take(pageSize)
                             .ToListAsync(ct);

        return (data, rows);
    }

    public async Task<List<PrintLogEntry>> GetJobLogsAsync(int jobNo, CancellationToken ct = default)
    {
        // Job numbers of zero or below return an empty list without querying the database.
        if (jobNo <= 0)
            return [];

        return await PrintProtocol.AsNoTracking()
                                  .Where(p => p.JobNo == jobNo)
                                  .OrderByDescending(p => p.TimeStamp)
                                  .ThenByDescending(p => p.Id)
                                  .ToListAsync(ct);
    }

    #endregion

    #region PrintTriggers

    /// <summary>
    /// A trigger whose condition fails to parse is still returned, with FilterCondition set to
    /// null, inside a warning result built from the parse outcome; a missing trigger returns the
    /// lookup result unchanged.
    /// </summary>
    public async Task<Result<PrintTrigger?>> GetPrintTriggerAsync(int id, CancellationToken ct)
    {
        var result = await GetEntityAsync<PrintTrigger>(id, ct);
        if (!result.HasValue)
            return result;

        var r = ParseFilterCondition(result.Value);

        return !r.IsSuccess ? r.ToValueResult(result.Value) : result;
    }

    public async Task<Result<PrintTrigger?>> GetPrintTriggerAsync(string name, CancellationToken ct)
    {
        var result = await GetEntityAsync<PrintTrigger>(name, ct);
        if (!result.HasValue)
            return result;

        var r = ParseFilterCondition(result.Value);

        return !r.IsSuccess ? r.ToValueResult(result.Value) : result;
    }

    /// <summary>
    /// Converts the stored TriggerCondition text into trigger.FilterCondition on the same instance.
    /// Blank text leaves FilterCondition as it was and counts as success.
    /// </summary>
    private Result ParseFilterCondition(PrintTrigger trigger)
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(trigger.TriggerCondition))
            {
                trigger.FilterCondition = ConditionExtensions.FromString(trigger.TriggerCondition);
            }
        }
        catch (Exception ex)
        {
            trigger.FilterCondition = null; // Reset the filter condition on error
            _logger.Warning("Could not parse filter condition for PrintTrigger {name}: {msg}", trigger.Name, ex.Message);
            return Result.Warning($"Could not parse filter condition for PrintTrigger '{trigger.Name}': {ex.Message}");
        }

        return Result.Ok($"Successfully parsed filter condition for PrintTrigger '{trigger.Name}'.");
    }

    public async ValueTask<bool> IsPrintLayoutUsedAsync(int printLayoutId, CancellationToken ct)
    {
        var result = await PrintTriggers.AnyAsync(p => p.PrintLayoutId == printLayoutId, ct);

        return result;
    }

    /// <summary>
    /// An empty or null workerName returns the triggers of all workers. Each item is a partial,
    /// untracked PrintTrigger that carries only the projected fields, and every other property
    /// keeps its default value.
    /// </summary>
    public async Task<List<PrintTrigger>> ListPrintTriggersAsync(string workerName, CancellationToken ct)
    {
        IQueryable<PrintTrigger> data = PrintTriggers.AsNoTracking().OrderBy(p => p.Name);
        if (!string.IsNullOrEmpty(workerName))
            data = data.Where(p => p.ServiceWorker == workerName);

        return await data.Select(p => new PrintTrigger
                         {
                             Id = p.Id,
                             Name = p.Name,
                             ServiceWorker = p.ServiceWorker,
                             PrinterName = p.PrinterName,
                             PollingIntervall = p.PollingIntervall,
                             Active = p.Active
                         })
                         .ToListAsync(ct);
    }

    #endregion

    #region ServicePrintTasks

    public async Task<Result<ServiceWorker?>> GetServiceWorkerAsync(string name, CancellationToken ct)
    {
        return await GetEntityAsync<ServiceWorker>(name, ct);
    }
    #endregion

    #region Key-Value Store

    public async ValueTask<bool> SettingsKeyExistsAsync(string key, CancellationToken ct)
    {
        var result = await Settings.AnyAsync(x => x.Name == key, ct);

        return result;
    }

    /// <summary>
    /// ExecuteDeleteAsync deletes directly in the database and returns the number of rows removed,
    /// 0 when the key is absent; tracked ApplicationSetting instances are not updated.
    /// </summary>
    public async ValueTask<int> DeleteSettingsKeyAsync(string key, CancellationToken ct)
    {
        var result = await Settings.Where(x => x.Name == key)
                                   .ExecuteDeleteAsync(ct);

        return result;
    }

    /// <summary>
    /// A missing key and a stored null value both come back as an empty string, so callers cannot
    /// tell them apart with this method.
    /// </summary>
    public async ValueTask<string> ReadSettingsStringAsync(string key, CancellationToken ct)
    {
        return await Settings.Where(x => x.Name == key)
                             .Select(p => p.Values)
                             .FirstOrDefaultAsync(ct) ?? "";
    }

    /// <summary>
    /// Inserts the key when it is absent and otherwise updates the tracked row that was loaded, so
    /// calling it twice with one key leaves a single row.
    /// </summary>
    public async ValueTask WriteSettingsStringAsync(string key, string value, CancellationToken ct)
    {
        var model = await Settings.FirstOrDefaultAsync(x => x.Name == key, ct);

        if (model == null)
        {
            model = new ApplicationSetting {Name = key};
            await AddAsync(model, ct);
        }

        model.Values = value;

        // SaveChangesAsync writes every pending change on this context, not only this setting, so
        // any other tracked modifications are saved along with it.
        await SaveChangesAsync(ct);
    }

    #endregion


}
