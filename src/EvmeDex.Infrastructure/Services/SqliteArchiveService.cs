/*
 * Lists and creates yearly archive records. Each call opens its own context from the factory and
 * disposes it before returning. Listing returns lightweight year options, newest first. Creation
 * checks the year's range and that the year is not already present before inserting.
 */
using EvmeDex.Application.Archives;
using EvmeDex.Domain.Entities;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Services;

public sealed class SqliteArchiveService : IArchiveService
{
    private readonly IDbContextFactory<EvmeDexDbContext> _contextFactory;

    public SqliteArchiveService(IDbContextFactory<EvmeDexDbContext> contextFactory)
    {
        _contextFactory = contextFactory;
    }

    public async Task<IReadOnlyList<ArchiveOption>> GetAvailableAsync(CancellationToken cancellationToken = default)
    {
        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Read-only query, newest year first. For example, 2024, 2023 and 2022 come back in that
        // order.
        return await context.Archivi
            .AsNoTracking()
            .OrderByDescending(x => x.Anno)
            .Select(x => new ArchiveOption(x.IdArchivio, x.Anno))
            .ToListAsync(cancellationToken);
    }

    public async Task<ArchiveOption> CreateAsync(int year, CancellationToken cancellationToken = default)
    {
        // Accepts 2000 through 9999 inclusive. For example, 1999 or 10000 throws before any
        // database work.
        if (year is < 2000 or > 9999)
        {
            throw new InvalidOperationException("Inserire un anno valido (dal 2000 in poi).");
        }

        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Rejects a second archive for a year that already exists.
        if (await context.Archivi.AnyAsync(x => x.Anno == year, cancellationToken))
        {
            throw new InvalidOperationException($"L'archivio dell'anno {year} esiste già.");
        }

        var archive = new Archivio { Anno = year };
        context.Archivi.Add(archive);
        await context.SaveChangesAsync(cancellationToken);
        // IdArchivio is read after SaveChangesAsync, which is when EF Core fills in a
        // store-generated key on the tracked entity.
        return new ArchiveOption(archive.IdArchivio, archive.Anno);
    }
}
