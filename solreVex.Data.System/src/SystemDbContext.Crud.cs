/*
 * Provides data access on the context: looking up a password hash by login, generic create, read,
 * update and delete for entities with Id and Name, and lists of print layouts, print-log pages and
 * encodings. The public Add, Update and Delete methods hand off to the protected Identifiable
 * helpers. Those helpers check input, reject names already taken in the entity's set and call
 * SaveChangesAsync once per call. They return a Result<int> that holds either the entity Id or an
 * error message. List queries run with AsNoTracking and project rows into view models, while
 * GetByIdAsync returns a tracked entity that DeleteAsync can remove directly.
 */
using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;
using solreVex.Shared.TemplateNodes;
using solreVex.Data;

namespace solreVex.Data.System;

public abstract partial class SystemDbContext : DbContext
{
    #region Аутентификация

    public async Task<string?> GetHashAsync(string login, CancellationToken ct = default)
    {
        // An unknown login and a user without a hash both give null, so callers cannot tell the
        // two apart.
        var user = await Users.FirstOrDefaultAsync(u => u.Login == login, ct);
        return user?.PasswordHash;
    }

    #endregion


    #region CUD и R одной записи по Id

    //Create  Добавление записи
    public async Task<Result<int>> AddAsync<T>(T entity,
                                               CancellationToken ct = default)
        where T : class, INamedEntity =>
            await AddIdentifiableAsync(entity, ct);


    //Read  Чтение записи по id
    public async Task<T?> GetByIdAsync<T>(int id, CancellationToken ct = default) where T : class, INamedEntity =>
        await Set<T>().Where(e => e.Id == id).FirstOrDefaultAsync(ct);

    //Update  Обновление записи    
    public async Task<Result<int>> UpdateAsync<T>(T entity, CancellationToken ct = default)
        where T : class, INamedEntity
    {
        return await UpdateIdentifiableAsync(entity, ct);
    }

    // Delete Удаление записи    
    public async Task<Result<int>> DeleteAsync<T>(int id, CancellationToken ct = default) where T : class, INamedEntity
    {
        var entity = await GetByIdAsync<T>(id, ct);
        // GetByIdAsync loads the entity tracked, so Remove in DeleteIdentifiableAsync can act on
        // it without attaching it first. A missing id gives NotFound and nothing is saved.
        return entity is null ? Result<int>.NotFound($"Нет записи с id = {id}") : await DeleteIdentifiableAsync(entity, ct);
    }
    #endregion

    #region Чтение GetAll    
    /// <summary>
    /// Sorts by Category, then Name, and HasEncodings becomes true when the layout has at least one
    /// encode definition.
    /// </summary>
    public async Task<PrintLayoutViewModel[]> GetAllPrintLayoutsAsync(CancellationToken ct = default)
    {
        return await PrintLayouts.AsNoTracking()
            .Include(p => p.DataSource)
            .Include(p => p.EncodeDefinitions)
            .OrderBy(p => p.Category).ThenBy(p => p.Name)
            .Select(p => new PrintLayoutViewModel(p.Id, p.Name)
            {
                Category = p.Category, 
                DataSourceId = p.DataSourceId,      
                Description = p.Description, 
                DataSourceName = p.DataSource!.Name,
                HasEncodings = p.EncodeDefinitions.Any()
            }
            )
            .ToArrayAsync(ct);
    }


    public async Task<PrintLayoutViewModel[]> GetPrintLayoutsAsync(string? filter = null, CancellationToken ct = default)
    {
        IQueryable<PrintLayout> request = PrintLayouts.AsNoTracking()
            .Include(p => p.EncodeDefinitions);
        // A null or empty filter skips the Where, so every layout is returned.
        if (!string.IsNullOrEmpty(filter))
        {
            // Wrapping the filter in % makes LIKE match it anywhere in Name or Category, so "box"
            // matches "Big box label".
            var filterText = $"%{filter}%";
            request = request.Where(p => EF.Functions.Like(p.Name, filterText) || EF.Functions.Like(p.Category, filterText));
        }
        return await request
            .OrderBy(p => p.Category).ThenBy(p => p.Name)
            .Select(p => new PrintLayoutViewModel(p.Id, p.Name)
            {
                Category = p.Category, 
                Description = p.Description,
                DataSourceId = p.DataSourceId,                
                HasEncodings = p.EncodeDefinitions.Any()
            }
            )
            .ToArrayAsync(ct);
    }
    #endregion

    #region Чтение с пагинацией

    public async Task<(List<PrintLogEntry> Items, int Total)> GetPrintLogPageAsync(
        int page, 
        int pageSize, 
        string? logLevel, 
        DateTime maxDateTime, 
        CancellationToken ct = default)
    {
        IQueryable<PrintLogEntry> query = PrintProtocol.AsNoTracking().AsQueryable();            

        if (!string.IsNullOrEmpty(logLevel))
            query = query.Where(p => p.Level == logLevel);

        // The bound is converted to UTC before comparing it with TimeStamp. A DateTime of Local or
        // Unspecified kind is treated as local time by ToUniversalTime.
        DateTime maxDateTimeUtc = maxDateTime.ToUniversalTime();
        query = query.Where(p => p.TimeStamp <= maxDateTimeUtc);

        // The count runs before Skip and Take, so Total covers all filtered rows, not just the
        // current page.
        int total = await query.CountAsync(ct);

        // Pages start at 1. For example, page 3 with pageSize 20 skips 40 rows, and page 0 or a
        // negative page is clamped to skip 0.
        int skip = Math.Max(0, page - 1) * pageSize;
        var items = await query
                        .OrderByDescending(p => p.TimeStamp)
                        .Skip(skip)
                        .Take(pageSize)
                        .ToListAsync(ct);
       
        return (items, total);
    }

    public async Task<EncodingListItemViewModel[]> GetEncodingListItemsAsync(int printLayoutId, CancellationToken ct = default)
    {
        // RecordsNumber is the number of Lines per encoding, worked out in the query itself.
        return await Encodings.AsNoTracking()
            .Where(e => e.PrintLayoutId==printLayoutId)
            .OrderBy(e => e.Name)
            .Select(e => new EncodingListItemViewModel(e.Id, e.Name)
            {
                Description = e.Description,
                RecordsNumber = e.Lines.Count
            }
            )
            .ToArrayAsync(ct);
    }
    #endregion

    #region Служебные методы для работы с сущностями, у которых есть свойство Id

    protected async Task<Result<int>> AddIdentifiableAsync<T>(T entity, CancellationToken ct = default) where T : class, INamedEntity
    {
        if (entity is null) return Result<int>.BadRequest($"Невозможно добавить пустую запись");
        if (string.IsNullOrWhiteSpace(entity.Name)) return Result<int>.BadRequest($"Невозможно добавить запись без наименования");

        // The name is trimmed before the duplicate check, so " A " and "A" count as the same name.
        entity.Name = entity.Name.Trim();
        var entityName = entity.Name;
        var dbSet = Set<T>();
        // The record is not added if another record in the same set already has this exact name.
        var alreadyExists = await dbSet.AnyAsync(p => p.Name == entityName, ct);
        if (alreadyExists) return Result<int>.BadRequest($"Запись \"{entityName}\" уже существует");

        dbSet.Add(entity);
        await SaveChangesAsync(ct);

        // Returns entity.Id as it stands after the save, so a key set during the save is the one
        // reported.
        return Result<int>.Ok(entity.Id);

    }

    protected async Task<Result<int>> UpdateIdentifiableAsync<T>(T entity, CancellationToken ct = default) where T : class, INamedEntity
    {
        if (entity is null) return Result<int>.BadRequest($"Невозможно обновить удаленную запись");       

        entity.Name = entity.Name.Trim();
        var entityName = entity.Name;
        var dbSet = Set<T>();
        // The entity's own Id is excluded, so saving a record under its unchanged name is not a
        // conflict. A different record called "X" still blocks renaming to "X".
        var alreadyExists = await dbSet.AnyAsync(p => p.Name == entityName && p.Id != entity.Id, ct);
        if (alreadyExists) return Result<int>.BadRequest($"Запись \"{entityName}\" уже существует");

        // Update attaches the entity and marks all of its properties as modified, so every column
        // is written, not only the changed ones.
        dbSet.Update(entity);

        await SaveChangesAsync(ct);
        return Result<int>.Ok(entity.Id);
    }

    protected async Task<Result<int>> DeleteIdentifiableAsync<T>(T entity, CancellationToken ct = default) where T : class, INamedEntity
    {
        if (entity is null) return Result<int>.NotFound($"Невозможно удалить несуществующую запись");

        // The entity needs to be tracked or attachable for Remove to queue the delete that
        // SaveChangesAsync then carries out.
        Set<T>().Remove(entity);
        
        await SaveChangesAsync(ct);
        return Result<int>.Ok(entity.Id);
    }

    #endregion

}
