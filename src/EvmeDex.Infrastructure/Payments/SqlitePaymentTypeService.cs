/*
 * Stores, lists and removes payment terms through EF Core, opening a fresh context from the
 * factory for each call so no tracked state carries over between calls. Saving validates and
 * normalises the input, rejects a code already held by another row and, when the term is marked as
 * default, clears that flag on other rows inside the same transaction as the save. Deleting
 * removes a term only when nothing references it; otherwise the term is deactivated.
 */
using Microsoft.EntityFrameworkCore;
using EvmeDex.Application.Payments;
using EvmeDex.Domain.Entities;
using EvmeDex.Infrastructure.Persistence;

namespace EvmeDex.Infrastructure.Payments;

public sealed class SqlitePaymentTypeService : IPaymentTypeService
{
    private readonly IDbContextFactory<EvmeDexDbContext> _contextFactory;

    public SqlitePaymentTypeService(IDbContextFactory<EvmeDexDbContext> contextFactory)
    {
        _contextFactory = contextFactory;
    }

    public async Task<IReadOnlyList<PaymentTypeDto>> GetAllAsync(bool includeInactive = true, CancellationToken cancellationToken = default)
    {
        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // No tracking is needed because the rows are only mapped to DTOs and never saved back.
        var query = context.TipiPagamento.AsNoTracking();

        if (!includeInactive)
            query = query.Where(x => x.Attivo);

        // Descending on a boolean puts true first, so default terms lead the list, and ties are
        // sorted by description.
        var items = await query
            .OrderByDescending(x => x.Predefinito)
            .ThenBy(x => x.Descrizione)
            .ToListAsync(cancellationToken);

        return items.Select(ToDto).ToList();
    }

    public async Task<PaymentTypeDto> SaveAsync(PaymentTypeDto dto, CancellationToken cancellationToken = default)
    {
        // Input is checked before a context is opened, so invalid input costs no database round
        // trip.
        if (string.IsNullOrWhiteSpace(dto.Codice) || string.IsNullOrWhiteSpace(dto.Descrizione))
            throw new InvalidOperationException("Codice e descrizione sono obbligatori.");

        if (dto.NumeroRate < 1)
            throw new InvalidOperationException("Il numero rate deve essere almeno 1.");

        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // The code is normalised the same way Apply stores it, so " cc " becomes "CC" and collides
        // with an existing "CC".
        var codice = dto.Codice.Trim().ToUpperInvariant();

        // Excluding the term's own id lets an update keep its own code; for a new term the id is
        // 0, so every row is compared.
        var duplicated = await context.TipiPagamento.AnyAsync(
            x => x.Codice == codice && x.IdTipoPagamento != dto.IdTipoPagamento,
            cancellationToken);

        if (duplicated)
            throw new InvalidOperationException("Il codice è già utilizzato.");

        // An id of 0 means a new term; a non-zero id that matches no row throws instead of
        // inserting.
        var entity = dto.IdTipoPagamento == 0
            ? new TipoPagamento()
            : await context.TipiPagamento.FindAsync([dto.IdTipoPagamento], cancellationToken)
              ?? throw new InvalidOperationException("Tipo pagamento non trovato.");

        if (entity.IdTipoPagamento == 0)
            context.TipiPagamento.Add(entity);

        // ExecuteUpdateAsync writes at once, outside SaveChanges; the transaction undoes it if the
        // later save fails.
        await using var transaction = await context.Database.BeginTransactionAsync(cancellationToken);
        if (dto.Predefinito)
        {
            // For a new term the id is still 0, so every existing row is cleared.
            await context.TipiPagamento
                .Where(x => x.IdTipoPagamento != dto.IdTipoPagamento)
                .ExecuteUpdateAsync(x => x.SetProperty(p => p.Predefinito, false), cancellationToken);
        }

        // The DTO values are copied onto the tracked entity only after the other rows' flags are
        // cleared, and the same transaction then saves and commits them.
        Apply(dto, entity);
        await context.SaveChangesAsync(cancellationToken);
        await transaction.CommitAsync(cancellationToken);

        // After the save, a new entity carries its database-generated id, which is returned to the
        // caller.
        return ToDto(entity);
    }

    public async Task<bool> DeleteAsync(int id, CancellationToken cancellationToken = default)
    {
        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        var entity = await context.TipiPagamento.FindAsync([id], cancellationToken)
                     ?? throw new InvalidOperationException("Tipo pagamento non trovato.");

        // The checks are joined with ||, so the queries stop at the first table that references
        // the term.
        var used =
            await context.Preventivi.AnyAsync(x => x.IdTipoPagamento == id, cancellationToken) ||
            await context.Fatture.AnyAsync(x => x.IdTipoPagamento == id, cancellationToken) ||
            await context.Contatti.AnyAsync(x => x.IdTipoPagamentoPredefinito == id, cancellationToken);

        // A referenced term is kept but made inactive, and false tells the caller that no row was
        // removed.
        if (used)
        {
            entity.Attivo = false;
            await context.SaveChangesAsync(cancellationToken);
            return false;
        }

        context.TipiPagamento.Remove(entity);
        await context.SaveChangesAsync(cancellationToken);
        return true;
    }

    private static PaymentTypeDto ToDto(TipoPagamento x)
        => new()
        {
            IdTipoPagamento = x.IdTipoPagamento,
            Codice = x.Codice,
            Descrizione = x.Descrizione,
            Attivo = x.Attivo,
            NumeroRate = x.NumeroRate,
            GiorniPrimaScadenza = x.GiorniPrimaScadenza,
            PeriodicitaRateGiorni = x.PeriodicitaRateGiorni,
            FineMese = x.FineMese,
            TipoCalcoloScadenza = x.TipoCalcoloScadenza,
            CodicePagamentoFatturaElettronica = x.CodicePagamentoFatturaElettronica,
            Note = x.Note,
            Predefinito = x.Predefinito
        };

    /// <summary>
    /// The code is trimmed and upper-cased and the description only trimmed; all other fields are
    /// copied unchanged.
    /// </summary>
    private static void Apply(PaymentTypeDto x, TipoPagamento e)
    {
        e.Codice = x.Codice.Trim().ToUpperInvariant();
        e.Descrizione = x.Descrizione.Trim();
        e.Attivo = x.Attivo;
        e.NumeroRate = x.NumeroRate;
        e.GiorniPrimaScadenza = x.GiorniPrimaScadenza;
        e.PeriodicitaRateGiorni = x.PeriodicitaRateGiorni;
        e.FineMese = x.FineMese;
        e.TipoCalcoloScadenza = x.TipoCalcoloScadenza;
        e.CodicePagamentoFatturaElettronica = x.CodicePagamentoFatturaElettronica;
        e.Note = x.Note;
        e.Predefinito = x.Predefinito;
    }
}
