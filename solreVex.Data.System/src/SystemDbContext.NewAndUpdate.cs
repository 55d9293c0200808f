/*
 * Adds generic save and single-column update helpers to the system context. Each returns a Result
 * carrying a message and the affected row count, and logs the same outcome. NewAsync checks that
 * the name is unique and then flushes tracked changes. The two update methods write one property
 * straight to the database with ExecuteUpdateAsync, bypassing the change tracker. A member-access
 * lambda supplies both the column to set and the names used in messages.
 */
using System.Linq.Expressions;
using solreVex.Shared;
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;

namespace solreVex.Data.System
{
    // ReSharper disable once ClassNeverInstantiated.Global - Generated at Runtime
    public abstract partial class SystemDbContext : DbContext
    {

        public async Task<Result<int>> NewAsync<T>(T entity, CancellationToken ct)
            where T : class, INamedEntity
        {
            var entityName = typeof(T).Name;

            // The Id comparison lets an entity keep its own name, so only another row with the
            // same name counts as a clash.
            if (await Set<T>().AnyAsync(p => p.Id != entity.Id && p.Name == entity.Name, ct))
            {
                _logger.Error("{entity} with name '{name}' already exists.", entityName, entity.Name);
                return Result.Error($"{entityName} with name '{entity.Name}' already exists.", 0);
            }

            // Saves every change the context already tracks; the entity is not added here, so it
            // must already be tracked for its row to be written.
            var rowsAffected = await SaveChangesAsync(ct);

            switch (rowsAffected)
            {
                case 0:
                    _logger.Warning("No changes were made to the Database, while trying to save {entity} with name '{name}'.", entityName, entity.Name);
                    return Result.Warning($"No changes were made to the Database, while trying to save {entityName} with name '{entity.Name}'.", 0);
                default:
                    _logger.Debug("Successfully saved {entity} with name '{name}', {rows} rows affected in Database.", entityName, entity.Name, rowsAffected);
                    return Result.Ok("", rowsAffected);
            }
        }
        
        public async Task<Result<int>> UpdateByIdAsync<TObject, TValue>(
            int id,
            Expression<Func<TObject, TValue>> expr,
            TValue value,
            CancellationToken ct)
            where TObject : class, IEntity
        {
            var propName = "value";
            var entityName = "entity";

            // For p => p.Status this yields propName "Status" and the declaring type's name; a
            // body that is not a plain member access, such as a cast, keeps the fallback labels.
            if (expr.Body is MemberExpression m)
            {
                propName = m.Member.Name;
                entityName = m.Member.DeclaringType?.Name ?? "entity";
            }

            // Runs as one UPDATE in the database; entities already loaded in this context keep
            // their old values.
            var rowsAffected = await Set<TObject>()
                .Where(p => p.Id == id)
                .ExecuteUpdateAsync(setters => setters.SetProperty(expr, value), ct);

            switch (rowsAffected)
            {
                case 0:
                    _logger.Error("Could not find {entity} with Id {id}.", entityName, id);
                    return Result.Error($"Could not find {entityName} with Id {id}", 0); 
                
                default:
                    return Result.Ok($"Successfully updated {propName} for {entityName} with Id {id}.", rowsAffected);
            }
        }

        public async Task<Result<int>> UpdateByNameAsync<TObject, TValue>(
            string name,
            Expression<Func<TObject, TValue>> expr,
            TValue value,
            CancellationToken ct)
            where TObject : class, INamedEntity
        {
            var propName = "value";
            var entityName = "entity";

            if (expr.Body is MemberExpression m)
            {
                propName = m.Member.Name;
                entityName = m.Member.DeclaringType?.Name ?? "entity";
            }

            var set = Set<TObject>();

            // The existence check separates a missing name, which is an error, from an update that
            // touched nothing, which is only a warning.
            if (!await set.AnyAsync(p => p.Name == name, ct))
            {
                _logger.Error("Could not find {entity} with Name {name}.", entityName, name);
                return Result.Error($"Could not find {entityName} with Name '{name}'", 0);    
            }
            
            // Every row with this name is updated, so duplicate names give a count above one.
            var rowsAffected = await set
                .Where(p => p.Name == name)
                .ExecuteUpdateAsync(setters => setters.SetProperty(expr, value), ct);

            switch (rowsAffected)
            {
                case 0:
                    _logger.Warning("No changes were made to the Database, while trying to update {prop} for {entity} with Name '{name}'.", propName, entityName, name);
                    return Result.Warning($"No changes were made to the Database, while trying to update {propName} for {entityName} with Name '{name}'.", 0);

                default:
                    return Result.Ok($"Successfully updated {propName} for {entityName} with Name '{name}'.", rowsAffected);
            }
        }
    }
}
