using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace solreVex.Data.System;

/// <summary>
/// The systems database context.
/// </summary>
public abstract partial class SystemDbContext : DbContext
{
    internal SystemDbContext()
    {
        // The logger is tagged with this context type, so every log event below carries it as its
        // source.
        _logger = Log.ForContext<SystemDbContext>();
    }

    internal DbSet<ApplicationSetting> Settings => Set<ApplicationSetting>();
    internal DbSet<PrintLayout> PrintLayouts => Set<PrintLayout>();
    internal DbSet<PrintLogEntry> PrintProtocol => Set<PrintLogEntry>();
    internal DbSet<DataConnection> DataConnections => Set<DataConnection>();
    internal DbSet<DataSource> DataSources => Set<DataSource>();
    internal DbSet<ColumnDefinition> ColumnDefinitions => Set<ColumnDefinition>();
    internal DbSet<ExternalFunction> ExternalFunctions => Set<ExternalFunction>();
    internal DbSet<PrintTrigger> PrintTriggers => Set<PrintTrigger>();
    internal DbSet<ServiceWorker> ServiceWorkers => Set<ServiceWorker>();
    internal DbSet<EncodeDefinition> EncodeDefinitions => Set<EncodeDefinition>();
    internal DbSet<EncodeVariable> EncodeVariables => Set<EncodeVariable>();
    internal DbSet<PrintLayoutEncode> PrintLayoutEncodes => Set<PrintLayoutEncode>();
    internal DbSet<HardwareDefinition> HardwareDefinitions => Set<HardwareDefinition>();
    internal DbSet<User> Users => Set<User>();
    internal DbSet<UserRole> UserRoles => Set<UserRole>();

    /// <summary>
    /// Reads a json-serialized setting object value from the database, or returns null when it was not found.
    /// </summary>
    /// <param name="key">The settings key.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The type.</typeparam>
    /// <returns>The settings object.</returns>
    public async Task<T?> ReadSettingsObjectAsync<T>(string key, CancellationToken ct) where T : class, new()
    {
        var value = await ReadSettingsStringAsync(key, ct);

        // An empty stored string gives null without calling the serializer. A stored JSON literal
        // null also deserializes to null.
        return value != "" ? JsonSerializer.Deserialize<T>(value) : null;
    }

    /// <summary>
    /// Writes an object to the settings storage as string.
    /// </summary>
    /// <param name="key">The settings key.</param>
    /// <param name="value">The value.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The type of the value.</typeparam>
    public async ValueTask WriteSettingsObjectAsync<T>(string key, T value, CancellationToken ct) where T : class, new()
    {
        // The value is stored as its JSON text, in the form ReadSettingsObjectAsync deserializes
        // back into T.
        var serializedValue = JsonSerializer.Serialize(value);

        await WriteSettingsStringAsync(key, serializedValue, ct);
    }

    /// <summary>
    /// Gets the database name.
    /// </summary>
    /// <returns>The database name.</returns>
    public string GetDatabaseName()
    {
        return Database.GetDbConnection().Database;
    }

    /// <summary>
    /// Retrieves the databases seed from the settings.
    /// </summary>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <returns>The database seed.</returns>
    public async Task<string> GetDatabaseSeedAsync(CancellationToken ct)
    {
        // The seed is cached per context instance after the first successful read. A blank cached
        // value counts as unset, so the setting is read again.
        if (!string.IsNullOrWhiteSpace(_seed))
            return _seed;

        _seed = await ReadSettingsStringAsync("global.seed", ct);

        // A missing or blank seed is treated as invalid stored data and throws instead of
        // returning an empty string.
        if (string.IsNullOrWhiteSpace(_seed))
            throw new InvalidDataException("The database seed is empty.");

        return _seed;
    }

    /// <summary>
    /// Retrieves an array of user role strings.
    /// </summary>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <returns>A database list of all user roles.</returns>
    public async Task<string[]> GetUserRolesAsync(CancellationToken ct)
    {
        return await UserRoles
            .Select(p => p.Name)
            .ToArrayAsync(ct);
    }

    /// <summary>
    /// Looks up a user role by its name, return null when no role was found.
    /// </summary>
    /// <param name="roleName">The role name.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <returns>The user role, or null.</returns>
    public async Task<Result<UserRole>> GetUserRoleAsync(string roleName, CancellationToken ct)
    {
        return await GetEntityAsync<UserRole>(roleName, ct);
    }

    /// <summary>
    /// Looks up the user role claims as an array.
    /// </summary>
    /// <param name="roleId">The role id.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <returns>A list of claims, or null when the role id was not found..</returns>
    public async Task<Result<string[]?>> GetUserRoleClaimsAsync(int roleId, CancellationToken ct)
    {
        // Claims of the first row with this id. A missing role, or a role whose Claims is null,
        // both end in the error result below.
        var query = await UserRoles
            .Where(p => p.Id == roleId)
            .Select(p => p.Claims)
            .FirstOrDefaultAsync(ct);

        if (query == null)
        {
            _logger.Error("Could not find UserRole with Id {RoleId}", roleId);

            return Result.Error<string[]?>($"Could not find UserRole with Id {roleId}.", null);
        }

        return Result.Ok($"Successfully fetched UserRole claims for Role with Id {roleId}.", query);
    }

    /// <summary>
    /// Looks up a user by his name.
    /// </summary>
    /// <param name="userName">The name.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <returns>The user, or null when the user was not found.</returns>
    public async Task<Result<User>> GetUserAsync(string userName, CancellationToken ct)
    {
        return await GetEntityAsync<User>(userName, ct);
    }

    /// <summary>
    /// Checks if any users were stored in the database.
    /// </summary>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <returns>Positive if so.</returns>
    public async ValueTask<bool> AnyUserAsync(CancellationToken ct)
    {
        return await Users.AnyAsync(ct);
    }

    /// <summary>
    /// Looks up all users and returns it as an array.
    /// </summary>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <returns>An array of users.</returns>
    public async Task<UserViewModel[]> GetUserViewModelListAsync(CancellationToken ct)
    {
        return await Users
            .Include(p => p.Role)
            .Select(p => new UserViewModel
            {
                Id = p.Id,
                RoleId = p.RoleId,
                UserName = p.Name,
                RoleName = p.Role.Name
            })
            .ToArrayAsync(ct);
    }

    /// <inheritdoc/>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        base.OnConfiguring(optionsBuilder);
    }

    /// <inheritdoc/>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(SystemDbContext).Assembly);
        modelBuilder.ApplyKeyAndIndexAttributes();

        // Runs after the assembly configurations so that every entity type they add is covered.
        // Only properties whose CLR type is exactly DateTime match; a DateTime? property has a
        // different ClrType and keeps the default mapping.
        foreach (var type in modelBuilder.Model.GetEntityTypes())
        foreach (var p in type.GetProperties())
            if (p.ClrType == typeof(DateTime))
                p.SetValueConverter(typeof(Utils.DateTimeUtcConverter));
    }

    /// <summary>
    /// Updates the modify dates.
    /// </summary>
    private void UpdateModifyDates()
    {
        // Only entries implementing IModifyTrackedEntity are stamped. Unchanged, deleted and
        // detached entries are left alone, and a modified entry keeps its stored CreateDate.
        foreach (var entityEntry in ChangeTracker.Entries<IModifyTrackedEntity>())
            switch (entityEntry.State)
            {
                case EntityState.Modified:
                    entityEntry.Entity.ModifyDate = DateTime.UtcNow;
                    break;
                case EntityState.Added:
                    // DateTime.UtcNow is read twice, so CreateDate and ModifyDate of a new entry
                    // can differ by a few ticks.
                    entityEntry.Entity.CreateDate = DateTime.UtcNow;
                    entityEntry.Entity.ModifyDate = DateTime.UtcNow;
                    break;
            }
    }

    private async Task<Result<T>> GetEntityAsync<T>(int id, CancellationToken ct)
        where T : class, IEntity
    {
        // Looks up the entity by its integer key. When nothing matches, the result is an error
        // with no value and the miss is logged.
        var entity = await Set<T>().FirstOrDefaultAsync(p => p.Id == id, ct);

        var wellKnownName = typeof(T).Name;

        if (entity == null)
        {
            _logger.Error("Could not find {entity} with Id {id}", wellKnownName, id);

            return Result.Error<T>($"Could not find {wellKnownName} with Id {id}.");
        }

        _logger.Debug("Successfully found {entity} with Id {id}", wellKnownName, id);

        return Result.Ok($"Successfully fetched {wellKnownName} with Id {id}.", entity);
    }

    private async Task<Result<T>> GetEntityAsync<T>(string name, CancellationToken ct)
        where T : class, INamedEntity
    {
        // Matches on Name and takes the first hit. If several rows share a name, which one is
        // returned depends on the database.
        var entity = await Set<T>().FirstOrDefaultAsync(p => p.Name == name, ct);

        var wellKnownName = typeof(T).Name;

        if (entity == null)
        {
            _logger.Error("Could not find {entity} with Name {name}", wellKnownName, name);

            return Result.Error<T>($"Could not find {wellKnownName} with Name {name}.");
        }

        _logger.Debug("Successfully found {entity} with Name {name}", wellKnownName, name);

        return Result.Ok($"Successfully fetched {wellKnownName} with Name {name}.", entity);
    }

    /// <summary>
    /// Retrieves a partial entity that only has the specified property fetched from the database.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="expr">The partial entity representation.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="TObject">The object type.</typeparam>
    /// <typeparam name="TValue">The value type.</typeparam>
    /// <returns>The partial entity representation, or null when not found.</returns>
    public async Task<Result<TValue>> GetEntityValueAsync<TObject, TValue>(int id, Expression<Func<TObject, TValue>> expr,
        CancellationToken ct) where TObject : class, IEntity
    {
        var query = await Set<TObject>()
            .Where(p => p.Id == id)
            .Select(expr)
            .FirstOrDefaultAsync(ct);

        var wellKnownName = typeof(TObject).Name;

        // For a non-nullable value type as TValue, a missing row yields default rather than null,
        // so this branch is not taken and Ok is returned with that default.
        if (query == null)
        {
            _logger.Error("Could not get {entity} value with Id {id}", wellKnownName, id);

            return Result.Error<TValue>($"Could not get {wellKnownName} value with Id {id}.");
        }

        _logger.Debug("Successfully fetched {entity} value with Id {id}", wellKnownName, id);

        return Result.Ok($"Successfully fetched {wellKnownName} value with Id {id}.", query);
    }

    /// <summary>
    /// Executes a direct update query, bypassing updating any ChangeTracker decitions.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="expr">The partial entity representation.</param>
    /// <param name="value">The value.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="TObject">The object type.</typeparam>
    /// <typeparam name="TValue">The value type.</typeparam>
    /// <returns>The number of entities updated, or null when not found.</returns>
    public async Task<Result<int>> SetEntityValueAsync<TObject, TValue>(int id, Expression<Func<TObject, TValue>> expr, TValue value,
        CancellationToken ct) where TObject : class, IEntity
    {
        // ExecuteUpdateAsync sends one UPDATE straight to the database without SaveChanges.
        // ModifyDate is therefore not stamped, and an instance of this entity already tracked by
        // the context keeps its old values in memory.
        var rows = await Set<TObject>()
            .Where(p => p.Id == id)
            .ExecuteUpdateAsync(p => p.SetProperty(expr, value), ct);

        var wellKnownName = typeof(TObject).Name;

        // Zero rows means no row had this id. It is reported as a warning with value 0, not as an
        // error.
        if (rows == 0)
        {
            _logger.Warning("No changes were made to the Database, while trying to update {entity} with Id {id}", wellKnownName, id);

            return Result.Warning($"No changes were made to the Database, while trying to update {wellKnownName} with Id {id}.", 0);
        }

        _logger.Debug("Successfully updated {entity} with Id {id}, {rows} rows affected in Database", wellKnownName, id, rows);

        return Result.Ok($"Successfully updated {wellKnownName} with Id {id}, {rows} rows affected in Database.", rows);
    }

    /// <summary>
    /// Executes a direct update query, bypassing updating any ChangeTracker decitions.
    /// </summary>
    /// <param name="name">The entity name.</param>
    /// <param name="expr">The partial entity representation.</param>
    /// <param name="value">The value.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="TObject">The object type.</typeparam>
    /// <typeparam name="TValue">The value type.</typeparam>
    /// <returns>The number of entities updated, or null when not found.</returns>
    public async Task<Result<int>> SetEntityValueAsync<TObject, TValue>(string name, Expression<Func<TObject, TValue>> expr, TValue value, CancellationToken ct)
        where TObject : class, INamedEntity
    {
        // Filters on Name rather than the key, so every row with this name is updated and rows can
        // be greater than 1.
        var rows = await Set<TObject>()
            .Where(p => p.Name == name)
            .ExecuteUpdateAsync(p => p.SetProperty(expr, value), ct);

        var wellKnownName = typeof(TObject).Name;

        if (rows == 0)
        {
            _logger.Warning("No changes were made to the Database, while trying to update {entity} with Name {name}", wellKnownName, name);

            return Result.Warning($"No changes were made to the Database, while trying to update {wellKnownName} with Name {name}.", 0);
        }

        _logger.Debug("Successfully updated {entity} with Name {name}, {rows} rows affected in Database", wellKnownName, name, rows);

        return Result.Ok($"Successfully updated {wellKnownName} with Name {name}, {rows} rows affected in Database.", rows);
    }

    /// <summary>
    /// Count all stored enties.
    /// </summary>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The type of the entity.</typeparam>
    /// <returns>All stored entities.</returns>
    public async ValueTask<int> CountEntityAsync<T>(CancellationToken ct)
        where T : class, IEntity
    {
        return await Set<T>().CountAsync(ct);
    }

    /// <summary>
    /// Gets an entity id by its name.
    /// </summary>
    /// <param name="name">The entity name.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns></returns>
    public async ValueTask<int> GetEntityIdAsync<T>(string name, CancellationToken ct)
        where T : class, INamedEntity
    {
        var id = await Set<T>()
            .Where(p => p.Name == name)
            .Select(p => p.Id)
            .FirstOrDefaultAsync(ct);

        var wellKnownName = typeof(T).Name;

        // The query yields 0 when no row has the name, so 0 is the not-found value returned to
        // callers.
        if (id == 0)
        {
            _logger.Error("Could not find {entity} with Name {name}", wellKnownName, name);

            return 0;
        }

        _logger.Debug("Successfully found {entity} with Name {name} that has Id {id}", wellKnownName, name, id);

        return id;
    }

    /// <summary>
    /// Gets an entity name by its entity id.
    /// </summary>
    /// <param name="entityId">The entity id.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns></returns>
    public async ValueTask<string> GetEntityNameAsync<T>(int entityId, CancellationToken ct)
        where T : class, INamedEntity
    {
        var name = await Set<T>()
            .Where(p => p.Id == entityId)
            .Select(p => p.Name)
            .FirstOrDefaultAsync(ct);

        var wellKnownName = typeof(T).Name;

        // A missing row gives null from the query, and it is turned into an empty string for
        // callers.
        if (name == null)
        {
            _logger.Error("Could not find {entity} with Id {entityId}", wellKnownName, entityId);

            return "";
        }

        _logger.Debug("Successfully found {entity} with Id {entityId} that has Name {name}", wellKnownName, entityId, name);

        return name;
    }

    /// <summary>
    /// Looks up all entities name and id, returns it.
    /// </summary>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns>An array of entity view models.</returns>
    public async ValueTask<EntityViewModel[]> GetEntityViewModelListAsync<T>(CancellationToken ct)
        where T : class, INamedEntity
    {
        // Rows are only projected to id and name, so nothing is tracked and no full entity is
        // loaded.
        return await Set<T>()
            .AsNoTracking()
            .Select(p => new EntityViewModel(p.Id, p.Name))
            .ToArrayAsync(ct);
    }

    /// <summary>
    /// Looks up all entities and returns it as an array.
    /// </summary>
    /// <param name="ct">A token to capcel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns>An array of entities.</returns>
    public async Task<T[]> GetEntityModelListAsync<T>(CancellationToken ct)
        where T : class, INamedEntity, new()
    {
        // Entities come back untracked, so changes made to them are not saved unless they are
        // attached again.
        return await Set<T>()
            .AsNoTracking()
            .Distinct()
            .ToArrayAsync(ct);
    }

    /// <summary>
    /// Looks up an entity by its name, return null when no entity was found.
    /// </summary>
    /// <param name="name">The entity name.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns>A partial entity view model representation, or null.</returns>
    public async Task<Result<EntityViewModel>> GetEntityViewModelAsync<T>(string name, CancellationToken ct)
        where T : class, INamedEntity
    {
        // Only Id and Name are projected. When nothing matches, the error result carries no view
        // model.
        var query = await Set<T>()
            .Where(p => p.Name == name)
            .Select(p => new EntityViewModel(p.Id, p.Name))
            .FirstOrDefaultAsync(ct);

        var wellKnownName = typeof(T).Name;

        // An Id of 0 is treated as "not found" (EntityViewModel is a struct).
        if (query.Id == 0)
        {
            _logger.Error("Could not find {entity} with Name {name}", wellKnownName, name);

            return Result.Error<EntityViewModel>($"Could not find {wellKnownName} with Name {name}.");
        }

        return Result.Ok($"Found {wellKnownName} with Name {name}.", query);
    }

    /// <summary>
    /// Looks up an entity by its id, return null when no entity was found.
    /// </summary>
    /// <param name="id">The entity id.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns>A partial entity view model representation, or null.</returns>
    public async Task<Result<EntityViewModel>> GetEntityViewModelAsync<T>(int id, CancellationToken ct)
        where T : class, INamedEntity
    {
        var query = await Set<T>()
            .Where(p => p.Id == id)
            .Select(p => new EntityViewModel(p.Id, p.Name))
            .FirstOrDefaultAsync(ct);

        var wellKnownName = typeof(T).Name;

        if (query.Id == 0)
        {
            _logger.Error("Could not find {entity} with Id {id}", wellKnownName, id);

            return Result.Error<EntityViewModel>($"Could not find {wellKnownName} with Id {id}.");
        }

        return Result.Ok($"Found {wellKnownName} with Id {id}.", query);
    }

    /// <summary>
    /// Saves a named entity. Will create an entity with a new id when the id is 0.
    /// </summary>
    /// <param name="entity">The named entity.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns>A object with a log snippet and the count of modified objects.</returns>
    public async Task<Result<int>> SaveEntityAsync<T>(T entity, CancellationToken ct)
        where T : class, INamedEntity
    {
        var wellKnownName = typeof(T).Name;

        // Check for a duplicate name
        {
            // Looks up any other row that already has this name. The key is used as the hit marker
            // because FirstOrDefaultAsync on an int yields 0 when nothing matches.
            var query = await Set<T>()
                .Where(p => p.Name == entity.Name && p.Id != entity.Id)
                .Select(p => p.Id)
                .FirstOrDefaultAsync(ct);

            // A non-zero id means the name is taken. Nothing is added or saved in that case, and
            // the result carries 0 rows.
            if (query != 0)
            {
                _logger.Error("The name {name} conflicts with an already existing {entity} entry", entity.Name, wellKnownName);

                return Result.Error($"The name {entity.Name} conflicts with an already existing {wellKnownName} entry.", 0);
            }
        }

        // An id of 0 marks a new entity that is added here. Any other id is only saved, so it
        // relies on the entity already being tracked by this context with its changes recorded.
        var isNewEntry = entity.Id == 0;

        if (isNewEntry)
            Set<T>().Add(entity);

        // This goes through the SaveChangesAsync override, so create and modify dates are stamped
        // before the write. A generated key is written back to entity.Id, which is why the log
        // below reads the id after the save.
        var rows = await SaveChangesAsync(ct);

        if (isNewEntry)
        {
            _logger.Debug("Successfully entered new {entity} Name {name}, Id is now {id}", wellKnownName, entity.Name, entity.Id);

            return Result.Ok($"Successfully entered new {wellKnownName} Name {entity.Name}, Id is now {entity.Id}.", rows);
        }

        _logger.Debug("Successfully updated {entity} with Id {id} and Name {name}", wellKnownName, entity.Id, entity.Name);

        return Result.Ok($"Successfully updated {wellKnownName} with Id {entity.Id} and Name {entity.Name}.", rows);
    }

    /// <summary>
    /// Executes a direct delete query, bypassing updating any ChangeTracker decitions.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns>The number of entities deleted, or null when not found.</returns>
    public async Task<Result<int>> DeleteEntityAsync<T>(int id, CancellationToken ct)
        where T : class, IEntity
    {
        // ExecuteDeleteAsync deletes directly in the database. A tracked instance with this id
        // stays in the change tracker after the row is gone.
        var rows = await Set<T>()
            .Where(p => p.Id == id)
            .ExecuteDeleteAsync(ct);

        var wellKnownName = typeof(T).Name;

        if (rows == 0)
        {
            _logger.Warning("No changes were made to the Database, while trying to delete {entity} with Id {id}", wellKnownName, id);

            return Result.Warning($"No changes were made to the Database, while trying to delete {wellKnownName} with Id {id}.", 0);
        }

        _logger.Debug("Successfully deleted {entity} with Id {id}, {rows} rows affected in Database", wellKnownName, id, rows);

        return Result.Ok($"Successfully deleted {wellKnownName} with Id {id}, {rows} rows affected in Database.", rows);
    }

    /// <summary>
    /// Executes a direct delete query, bypassing updating any ChangeTracker decitions.
    /// </summary>
    /// <param name="name">The entity name.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <typeparam name="T">The entity type.</typeparam>
    /// <returns>The number of entities deleted, or null when not found.</returns>
    public async Task<Result<int>> DeleteEntityAsync<T>(string name, CancellationToken ct)
        where T : class, INamedEntity
    {
        // Removes every row whose Name equals the argument, so rows can be greater than 1.
        var rows = await Set<T>()
            .Where(p => p.Name == name)
            .ExecuteDeleteAsync(ct);

        var wellKnownName = typeof(T).Name;

        if (rows == 0)
        {
            _logger.Warning("No changes were made to the Database, while trying to delete {entity} with Name {name}", wellKnownName, name);

            return Result.Warning($"No changes were made to the Database, while trying to delete {wellKnownName} with Name {name}.", 0);
        }

        _logger.Debug("Successfully deleted {entity} with Name {name}, {rows} rows affected in Database", wellKnownName, name, rows);

        return Result.Ok($"Successfully deleted {wellKnownName} with Name {name}, {rows} rows affected in Database.", rows);
    }

    /// <inheritdoc/>
    public override int SaveChanges()
    {
        // The dates are stamped before base.SaveChanges, so the stamped values are part of the
        // same write. The other SaveChanges overloads follow the same order.
        UpdateModifyDates();

        return base.SaveChanges();
    }

    /// <inheritdoc/>
    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        // Stamped before the base call, for the same reason as the parameterless overload.
        UpdateModifyDates();

        return base.SaveChanges(acceptAllChangesOnSuccess);
    }

    /// <inheritdoc/>
    public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = new())
    {
        // Stamped synchronously before the asynchronous save starts.
        UpdateModifyDates();

        return base.SaveChangesAsync(cancellationToken);
    }

    /// <inheritdoc/>
    public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = new())
    {
        // Stamped before the base call, so the dates are saved together with the other changes.
        UpdateModifyDates();

        return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
    }
}
