/*
 * Hands out the next sequential number for each archive, document type and section by keeping a
 * counter row, created on first use, that is read, incremented and saved within one transaction.
 */
using EvmeDex.Application.Documents;
using EvmeDex.Domain.Entities;
using EvmeDex.Domain.Enums;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Documents;

public sealed class SqliteDocumentNumberService(IDbContextFactory<EvmeDexDbContext> contextFactory) : IDocumentNumberService
{
    public async Task<int> NextAsync(int archiveId, TipoDocumento documentType, string? section, CancellationToken cancellationToken = default)
    {
        await using var context = await contextFactory.CreateDbContextAsync(cancellationToken);
        await using var transaction = await context.Database.BeginTransactionAsync(cancellationToken);
        // A null section becomes the empty string, and " ab " becomes "AB", so sections differing
        // only in case or surrounding spaces share one counter.
        var normalizedSection = section?.Trim().ToUpperInvariant() ?? string.Empty;
        var counter = await context.NumeratoriDocumento.SingleOrDefaultAsync(
            x => x.IdArchivio == archiveId && x.TipoDocumento == documentType && x.Sezionale == normalizedSection, cancellationToken);
        if (counter is null)
        {
            counter = new NumeratoreDocumento { IdArchivio = archiveId, TipoDocumento = documentType, Sezionale = normalizedSection };
            context.NumeratoriDocumento.Add(counter);
        }

        // The value after the increment is what gets returned: a stored 41 yields 42.
        counter.UltimoNumero++;
        counter.Versione++;
        await context.SaveChangesAsync(cancellationToken);
        // Committing before returning ensures the caller only receives a number that has been
        // persisted.
        await transaction.CommitAsync(cancellationToken);
        return counter.UltimoNumero;
    }
}
