/*
 * Reads single entities, single projected values and lists of lightweight view models from the
 * System context's entity sets. The single-record methods look up a row by id or name. They log
 * and return an error Result when the row is missing, and otherwise return an ok Result whose
 * message names the entity type. The list methods return plain arrays, with an optional substring
 * filter on the name.
 */
using System.Linq.Expressions;
using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;
using Microsoft.EntityFrameworkCore;

namespace solreVex.Data.System
{
    #region System

    /// <summary>
    /// Base class for the System database context.
    /// </summary>
    public abstract partial class SystemDbContext : DbContext
    {
        #region Public

        /// <summary>
        /// Retrieves a value from an entity with the specified id.
        /// </summary>
        public async Task<Result<TValue>> GetValueAsync<TObject, TValue>(int id, Expression<Func<TObject, TValue>> expr, CancellationToken ct = default)
            where TObject : class, IEntity
        {
            // These defaults stay when the selector is not a plain member access, for example p =>
            // p.A + p.B.
            string number = "value";
            string title = "entity";
            if (expr.Body is MemberExpression me)
            {
                // For p => p.Name this gives "Name". The title is the type that declares the
                // member, which can be a base type rather than TObject.
                number = me.Member.Name;
                title = me.Member.DeclaringType?.Name ?? "entity";
            }
            var db = Set<TObject>();
            // Existence is checked first so a missing id becomes an error Result instead of an
            // exception from FirstAsync below. This costs two database queries per call.
            bool exists = await db.AnyAsync(p => p.Id == id, ct);
            if (!exists)
            {
                _logger.Error("Could not find {entity} with Id {id}.", title, id);
                return Result.Error<TValue>($"Could not find {title} with Id {id}");
            }
            // Only the selected member is projected, so the entity is never fully loaded or
            // tracked.
            TValue value = await db.Where(p => p.Id == id).Select(expr).FirstAsync(ct);
            return Result.Ok($"Successfully retrieved {number} for {title} with Id {id}.", value);
        }

        /// <summary>
        /// Retrieves an EntityViewModel with the specified name.
        /// </summary>
        public async Task<Result<EntityViewModel>> GetEntityAsync<T>(string name, CancellationToken ct = default)
            where T : class, INamedEntity
        {
            Type t = typeof(T);
            // The title always comes from T here, unlike GetValueAsync, which takes it from the
            // selector.
            string title = t.Name;
            EntityViewModel vm = await Set<T>().AsNoTracking().Where(p => p.Name == name)
                .Select(p => new EntityViewModel(p.Id, p.Name))
                .FirstOrDefaultAsync(ct);
            // A missing row is detected by an Id of 0 in the default result, so an entity stored
            // with Id 0 would also be reported as not found.
            if (vm.Id == 0)
            {
                _logger.Error("Could not find {entity} with Name {name}.", title, name);
                return Result.Error<EntityViewModel>($"Could not find {title} with Name '{name}'.");
            }
            return Result.Ok($"Successfully fetched EntityViewModel for {title} with Name '{name}'.", vm);
        }

        /// <summary>
        /// Retrieves an EntityViewModel with the specified id.
        /// </summary>
        public async Task<Result<EntityViewModel>> GetEntityAsync<T>(int id, CancellationToken ct = default)
            where T : class, INamedEntity
        {
            Type t = typeof(T);
            string title = t.Name;
            EntityViewModel vm = await Set<T>().AsNoTracking().Where(p => p.Id == id)
                .Select(p => new EntityViewModel(p.Id, p.Name))
                .FirstOrDefaultAsync(ct);
            // Same not-found rule as the name overload: an Id of 0 means no match.
            if (vm.Id == 0)
            {
                _logger.Error("Could not find {entity} with Id {id}.", title, id);
                return Result.Error<EntityViewModel>($"Could not find {title} with Id {id}.");
            }
            return Result.Ok($"Successfully fetched EntityViewModel for {title} with Id {id}.", vm);
        }

        /// <summary>
        /// Retrieves all EntityViewModels from the specified entity type.
        /// </summary>
        public async ValueTask<EntityViewModel[]> GetEntityViewModelsAsync<T>(CancellationToken ct = default)
            where T : class, INamedEntity
        {
            // No filter or ordering is applied, so rows come back in database order, and an empty
            // set yields an empty array.
            return await Set<T>().Select(p => new EntityViewModel(p.Id, p.Name)).ToArrayAsync(ct);
        }

        /// <summary>
        /// Retrieves an array of HardwareViewModels, optionally filtered by name.
        /// </summary>
        public async Task<HardwareViewModel[]> GetHardwareModelAsync(string? filter = null, CancellationToken ct = default)
        {
            var queryable = HardwareDefinitions.AsNoTracking();
            // A null or empty filter returns every hardware definition.
            if (!String.IsNullOrEmpty(filter))
            {
                // The filter becomes a LIKE pattern of the form %filter%, so any % or _ inside it
                // also acts as a wildcard.
                queryable = queryable.Where(p => EF.Functions.Like(p.Name, $"%{filter}%"));
            }
            // Results are sorted alphabetically by name.
            return await queryable.OrderBy(p => p.Name).Select(p => new HardwareViewModel(p.Id, p.Name, p.Machine, p.IsDefault, p.IsDeactivated)).ToArrayAsync(ct);
        }

        /// <summary>
        /// Retrieves an array of PrintLayoutViewModels, optionally filtered by name.
        /// </summary>
        public async Task<PrintLayoutViewModel[]> GetLayoutModelAsync(string? filter = null, CancellationToken ct = default)
        {
            var queryable = PrintLayouts.AsNoTracking();
            if (!String.IsNullOrEmpty(filter))
            {
                queryable = queryable.Where(p => EF.Functions.Like(p.Name, $"%{filter}%"));
            }
            // The most-used layouts come first, because rows are sorted by UsedBy descending.
            return await queryable.OrderByDescending(p => p.UsedBy).Select(p => new PrintLayoutViewModel(p.Id, p.Name, p.Category, p.Descriptor, p.UsedBy, p.CustomName, p.IsSystemDefault, p.IsDeactivated)).ToArrayAsync(ct);
        }

        /// <summary>
        /// Retrieves a value from an entity with the specified name.
        /// </summary>
        public async Task<Result<TValue>> GetValueAsync<TObject, TValue>(string name, Expression<Func<TObject, TValue>> expr, CancellationToken ct = default)
            where TObject : class, INamedEntity
        {
            string number = "value";
            string title = "entity";
            if (expr.Body is MemberExpression me)
            {
                number = me.Member.Name;
                title = me.Member.DeclaringType?.Name ?? "entity";
            }
            var db = Set<TObject>();
            // Names are not assumed to be unique. Any match counts as existing.
            bool exists = await db.AnyAsync(p => p.Name == name, ct);
            if (!exists)
            {
                _logger.Error("Could not find {entity} with Name '{name}'.", title, name);
                return Result.Error<TValue>($"Could not find {title} with Name '{name}'.");
            }
            // If several rows share the name, FirstAsync takes whichever the database returns
            // first, since no ordering is applied.
            TValue value = await db.Where(p => p.Name == name).Select(expr).FirstAsync(ct);
            return Result.Ok($"Successfully retrieved {number} for {title} with Name '{name}'.", value);
        }

        #endregion
    }

    #endregion
}
