/*
 * Opens a new system database context for each call, runs the view-model query for entity type T,
 * and disposes the context asynchronously afterwards.
 */
using solreVex.Data.System;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.ViewModels;


using Microsoft.EntityFrameworkCore;

namespace solreVex.Gui.WinForms.Utils;

static class DataUtils
{
    public static async Task<EntityViewModel[]> GetEntityViewModelListAsync<T>(CancellationToken ct) where T : class, INamedEntity
    {
        await using SystemDbContext context = SystemDbContextFactory.Build();
        return await context.GetEntityViewModelListAsync<T>(ct);
    }
}
