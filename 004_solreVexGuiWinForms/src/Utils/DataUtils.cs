using solreVex.Data.System;
using solreVex.Gui.WinForms.Mcp;
using solreVex.Shared.Entities;
using solreVex.Shared.Entities.Extern;
using solreVex.Shared.Entities.Extern.Interfaces;
using solreVex.Shared.Entities.Interfaces;
using solreVex.Shared.Entities.System;
using solreVex.Shared.Events;
using solreVex.Shared.Models;
using solreVex.Shared.Services;
using solreVex.Shared.ViewModels;

using Quanedex.UniC10.Shared.Services.Database;

using Microsoft.EntityFrameworkCore;

namespace solreVex.Gui.WinForms.Utils;

static class DataUtils
{
    public static async Task<EntityViewModel[]> GetEntityViewModelListAsync<T>(CancellationToken ct) where T : class, INamedEntity
    {
        // A fresh context per call is disposed when the method ends. The query therefore has to be
        // fully awaited before returning, and the caller receives a materialized array.
        await using SystemDbContext context = SystemDbContextFactory.Build();
        return await context.GetEntityViewModelListAsync<T>(ct);
    }
}
