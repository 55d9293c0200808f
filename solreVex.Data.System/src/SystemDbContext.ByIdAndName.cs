/*
 * Generic helpers for the context's entity sets find, delete or project rows by Id (IEntity) or by
 * Name (INamedEntity). The entity type name is read from typeof(T) and used in the log and result
 * messages. Most methods wrap their outcome in a Result carrying a message and a value, and log
 * the same message through _logger. GetIdByNameAsync, GetNameByIdAsync and GetIdAndNameArrayAsync
 * return plain values instead, with defaults standing in for no match.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Serilog;
using solreVex.Shared;
using solreVex.Shared.Entities;

namespace solreVex.Data.System;

public abstract partial class SystemDbContext : DbContext
{

    /// <summary>
    /// Deletes every row whose Name matches in one set-based statement through ExecuteDeleteAsync,
    /// without loading the entities. No match gives a Warning result carrying 0; otherwise Ok
    /// carries the row count, so two rows with the same name give 2.
    /// </summary>
    public async Task<Result<int>> DeleteByNameAsync<T>(string name, CancellationToken ct) where T : class, INamedEntity
    {
        string entityName = typeof(T).Name;

        int deleted = await Set<T>().Where(p => p.Name == name).ExecuteDeleteAsync(ct);

        if (deleted == 0)
        {
            _logger.Warning("No changes were made to the Database, while trying to delete {entity} with name '{name}'.", entityName, name);
            return Result.Warning($"No changes were made to the Database, while trying to delete {entityName} with name '{name}'.", 0);
        }

        _logger.Debug("Successfully deleted {entity} with name '{name}', {rows} rows affected in Database.", entityName, name, deleted);
        return Result.Ok($"Successfully deleted {entityName} with name '{name}', {deleted} rows affected in Database.", deleted);
    }

    /// <summary>
    /// A miss is logged as an error and returns an Error result holding default(T), so callers must
    /// check the result before using its value.
    /// </summary>
    public async Task<Result<T>> GetByIdAsync<T>(int id, CancellationToken ct) where T : class, IEntity
    {
        string entityName = typeof(T).Name;

        T? entity = await Set<T>().Where(p => p.Id == id).FirstOrDefaultAsync(ct);
        if (entity is null)
        {
            _logger.Error("Could not find {entity} with Id {id}.", entityName, id);
            return Result.Error($"Could not find {entityName} with Id {id}", default(T));
        }

        _logger.Debug("Successfully retrieved {entity} with Id {id}.", entityName, id);
        return Result.Ok($"Successfully retrieved {entityName} with Id {id}.", entity);
    }

    /// <summary>
    /// If several rows share the name, the first row the database returns is used, since no
    /// ordering is applied.
    /// </summary>
    public async Task<Result<T>> GetByNameAsync<T>(string name, CancellationToken ct) where T : class, INamedEntity
    {
        string entityName = typeof(T).Name;

        T? entity = await Set<T>().Where(p => p.Name == name).FirstOrDefaultAsync(ct);
        if (entity is null)
        {
            _logger.Error("Could not find {entity} with name '{name}'.", entityName, name);
            return Result.Error($"Could not find {entityName} with name '{name}'", default(T));
        }

        _logger.Debug("Successfully retrieved {entity} with Name {name}.", entityName, name);
        return Result.Ok($"Successfully retrieved entity {entityName} with name '{name}'.", entity);
    }

    /// <summary>
    /// Reads only the Id column, untracked. With no matching row FirstOrDefaultAsync yields 0, so
    /// callers get 0 for a missing name.
    /// </summary>
    public async ValueTask<int> GetIdByNameAsync<T>(string name, CancellationToken ct) where T : class, INamedEntity
    {
        return await Set<T>().AsNoTracking()
            .Where(p => p.Name == name)
            .Select(p => p.Id)
            .FirstOrDefaultAsync(ct);
    }

    /// <summary>
    /// Only the Name column is read. A missing row gives null, which is returned as an empty
    /// string.
    /// </summary>
    public async ValueTask<string> GetNameByIdAsync<T>(int entityId, CancellationToken ct) where T : class, INamedEntity
    {
        return await Set<T>().AsNoTracking()
            .Where(p => p.Id == entityId)
            .Select(p => p.Name)
            .FirstOrDefaultAsync(ct) ?? "";
    }

    /// <summary>
    /// The new() constraint lets the projection build fresh T instances holding only Id and Name,
    /// and every other property keeps its default value.
    /// </summary>
    public async Task<T[]> GetIdAndNameArrayAsync<T>(CancellationToken ct) where T : class, INamedEntity, new()
    {
        return await Set<T>()
            .Select(p => new T
            {
                Id = p.Id,
                Name = p.Name
            })
            .ToArrayAsync(ct);
    }

    /// <summary>
    /// Runs two queries. The first checks that a row with the Id exists, so a missing row can be
    /// told apart from a row whose selected value is null.
    /// </summary>
    public async Task<Result<TValue>> TryUpdateAsync<TObject, TValue>(int id, Expression<Func<TObject, TValue>> expr, CancellationToken ct) where TObject : class, IEntity
    {
        string entityName = typeof(TObject).Name;
        string propertyName = "Unknown";
        try
        {
            DbSet<TObject> query = Set<TObject>();

            bool exists = await query.AnyAsync(p => p.Id == id, ct);
            if (!exists)
            {
                _logger.Error("Cannot set property '{field}' on {entity} with Id {id}. Entity not found in database.", propertyName, entityName, id);
                return Result.Error($"{entityName} with Id {id} not found, cannot update it's property.", default(TValue));
            }

            // The value is read by applying expr as a projection. A null result still returns Ok,
            // carrying default(TValue).
            TValue? value = await query.Where(p => p.Id == id).Select(expr).FirstOrDefaultAsync(ct);
            if (value is null)
            {
                _logger.Information("Successfully retrieved property '{field}' on {entity} with Id {id}, unset previous value.", propertyName, entityName, id);
                return Result.Ok($"Successfully retrieved property '{propertyName}' on {entityName} with Id {id}, unset previous value.", default(TValue));
            }

            if (value is not null)
            {
                _logger.Information("Successfully retrieved and updated property '{field}' on {entity} with Id {id}.", propertyName, entityName, id);
                return Result.Ok($"Successfully updated property '{propertyName}' on {entityName} with Id {id}.", value);
            }

            _logger.Information("Successfully retrieved property '{field}' on {entity} with Id {id}, property does not exist.", propertyName, entityName, id);
            return Result.Ok($"Successfully retrieved property '{propertyName}' on {entityName} with Id {id}, property does not exist.");
        }
        catch (Exception ex)
        {
            // Any exception from either query, including cancellation through ct, is handed to
            // HandleDatabaseError with the action label "modifying".
            return HandleDatabaseError<TObject, TValue>("modifying", ex);
        }
    }
}
