/*
 * Keeps an in-memory dictionary of entities keyed by Id that mirrors one database table. Each
 * operation opens its own short-lived context from the factory and saves to the database first,
 * then applies the same change to the dictionary. That way Entries reflects writes without
 * reloading. UpdateState replaces the whole dictionary with a fresh read.
 */
using solreVex.Shared.Models;
using solreVex.SystemData;
using Microsoft.EntityFrameworkCore;

namespace solreVex.Services.States;

/// <summary>
///     A data provider with AddOrUpdate method that uses T.Id as primary key.
///     Whenever an entity is added or updated it will be stored in the
///     provider's state.
/// </summary>
/// <typeparam name="T">Entity type.</typeparam>
public abstract class AbstractStateProvider<T> : IStateProvider<T> where T : class, IEntity
{
    protected readonly IDbContextFactory<SystemDbContext> DbContextFactory;
    protected Dictionary<int, T> EntryDictionary = new();

    protected AbstractStateProvider(IDbContextFactory<SystemDbContext> dbContextFactory)
    {
        DbContextFactory = dbContextFactory;
    }

    /// <inheritdoc />
    public IEnumerable<T> Entries => EntryDictionary.Values;

    /// <inheritdoc />
    public virtual void UpdateState()
    {
        using var context = DbContextFactory.CreateDbContext();
        // Rebuilds the dictionary from every row, which also drops entries deleted by others.
        EntryDictionary = context.Set<T>().ToDictionary(p => p.Id, p => p);
    }

    /// <inheritdoc />
    public virtual void AddOrUpdate(T entity)
    {
        using var context = DbContextFactory.CreateDbContext();
        T stored;
        // An Id of 0 marks a new entity. stored.Id is read for the cache only after SaveChanges
        // has run.
        if (entity.Id == 0)
        {
            stored = entity;
            context.Add(stored);
        }
        else
        {
            var dbEntity = context.Find<T>(entity.Id);
            if (dbEntity == null)
            {
                throw new InvalidOperationException("PrintTrigger not found.");
            }

            stored = dbEntity;
            // Copies the argument's properties onto the tracked row so that SaveChanges writes
            // them. The cache then holds the tracked instance, not the argument.
            var mapper = new MapsterMapper.Mapper();
            mapper.Map(entity, dbEntity);
        }

        context.SaveChanges();
        EntryDictionary[stored.Id] = stored;
    }

    /// <inheritdoc />
    public virtual void Remove(T entity)
    {
        using var context = DbContextFactory.CreateDbContext();
        context.Remove(entity);
        context.SaveChanges();
        // The cache entry is removed only after the delete has been saved without throwing.
        EntryDictionary.Remove(entity.Id);
    }
}
