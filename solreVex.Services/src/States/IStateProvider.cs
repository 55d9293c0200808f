using solreVex.Shared.Models;

namespace solreVex.Services.States;

/// <summary>
///     Provides a list of entries and common state manipulation functions.
/// </summary>
public interface IStateProvider<T> where T : IEntity
{
    /// <summary>
    ///     Returns a list of the provider's internal state.
    /// </summary>
    /// <returns>The provider's internal state.</returns>
    public IEnumerable<T> Entries { get; }

    /// <summary>
    ///     Updates the provider's state.
    /// </summary>
    public void UpdateState();

    /// <summary>
    ///     Adds or updates an entry with the same id as <paramref name="entity" />.
    ///     Updates the provider's state this way.
    /// </summary>
    /// <param name="entity">An entity that already exists and should be updated.</param>
    public void AddOrUpdate(T entity);

    /// <summary>
    ///     Removes an entry.
    /// </summary>
    /// <param name="entity">An entity matching an entry that should be removed.</param>
    public void Remove(T entity);
}
