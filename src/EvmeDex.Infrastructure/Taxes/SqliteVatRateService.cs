/*
 * Reads, saves and deletes VAT rate records, each method on its own short-lived context. Saving
 * normalizes the incoming DTO in place and validates it. It ties the percentage to the nature
 * code, rejects duplicate codes, and clears the default flag on every other rate when the saved
 * rate is marked default. Deleting a rate still referenced by document lines or contacts only
 * deactivates it.
 */
using EvmeDex.Application.Taxes;
using EvmeDex.Domain.Entities;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Taxes;

public sealed class SqliteVatRateService : IVatRateService
{
    private readonly IDbContextFactory<EvmeDexDbContext> _factory;

    public SqliteVatRateService(IDbContextFactory<EvmeDexDbContext> factory)
    {
        _factory = factory;
    }

    /// <summary>
    /// Sorts the default rate first, then by percentage descending, then by code. For example, a
    /// default 22% comes first, then 10%, 4%, and any 0% rates in code order. Inactive rates are
    /// excluded only when includeInactive is false.
    /// </summary>
    public async Task<IReadOnlyList<VatRateDto>> GetAllAsync(bool includeInactive = true,
        CancellationToken cancellationToken = default)
    {
        await using var db = await _factory.CreateDbContextAsync(cancellationToken);
        var query = db.AliquoteIva.AsNoTracking();
        if (!includeInactive)
        {
            query = query.Where(x => x.Attiva);
        }

        return await query
            .OrderByDescending(x => x.Predefinita)
            .ThenByDescending(x => x.Percentuale)
            .ThenBy(x => x.Codice)
            .Select(x => new VatRateDto
            {
                IdAliquotaIva = x.IdAliquotaIva,
                Codice = x.Codice,
                Descrizione = x.Descrizione,
                Percentuale = x.Percentuale,
                Natura = x.Natura,
                Esigibilita = x.Esigibilita,
                Attiva = x.Attiva,
                Predefinita = x.Predefinita,
                Note = x.Note,
            })
            .ToListAsync(cancellationToken);
    }

    public async Task<VatRateDto> SaveAsync(VatRateDto dto, CancellationToken cancellationToken = default)
    {
        // Normalization runs before validation, so a code of only spaces trims to empty and fails
        // the required check. The caller's DTO is mutated and returned.
        dto.Codice = dto.Codice.Trim().ToUpperInvariant();
        dto.Descrizione = dto.Descrizione.Trim();
        dto.Natura = string.IsNullOrWhiteSpace(dto.Natura) ? null : dto.Natura.Trim().ToUpperInvariant();
        // A blank Esigibilita defaults to "I" and then passes the allowed-values check.
        dto.Esigibilita = string.IsNullOrWhiteSpace(dto.Esigibilita) ? "I" : dto.Esigibilita.Trim().ToUpperInvariant();

        if (dto.Codice.Length == 0 || dto.Descrizione.Length == 0)
        {
            throw new InvalidOperationException("Codice e descrizione sono obbligatori.");
        }

        if (dto.Percentuale is < 0 or > 100)
        {
            throw new InvalidOperationException("L'aliquota deve essere compresa tra 0 e 100.");
        }

        // A zero rate must carry a nature code. A positive rate has its nature discarded, so 22
        // with nature "N4" is stored with a null nature.
        if (dto.Percentuale == 0 && dto.Natura is null)
        {
            throw new InvalidOperationException("Per un'aliquota a zero indicare la natura IVA.");
        }

        if (dto.Percentuale > 0)
        {
            dto.Natura = null;
        }

        if (dto.Esigibilita is not ("I" or "S" or "D"))
        {
            throw new InvalidOperationException("Esigibilità ammessa: I, S oppure D.");
        }

        await using var db = await _factory.CreateDbContextAsync(cancellationToken);

        // Excludes the record being edited, so re-saving a rate with its own unchanged code
        // passes.
        var duplicateCode = await db.AliquoteIva
            .AnyAsync(x => x.Codice == dto.Codice && x.IdAliquotaIva != dto.IdAliquotaIva, cancellationToken);

        if (duplicateCode)
        {
            throw new InvalidOperationException("Esiste già un'aliquota IVA con questo codice.");
        }

        AliquotaIva entity;
        if (dto.IdAliquotaIva == 0)
        {
            entity = new AliquotaIva();
        }
        else
        {
            entity = await db.AliquoteIva.FindAsync([dto.IdAliquotaIva], cancellationToken)
                ?? throw new InvalidOperationException("Aliquota IVA non trovata.");
        }

        // A new entity still has Id 0 and is added to the context. A found entity is already
        // tracked and only needs its properties set.
        if (entity.IdAliquotaIva == 0)
        {
            db.AliquoteIva.Add(entity);
        }

        if (dto.Predefinita)
        {
            // ExecuteUpdateAsync runs immediately in the database, outside the change tracker and
            // before SaveChangesAsync. When the DTO has Id 0, the filter matches every existing
            // row, so all current defaults are cleared.
            await db.AliquoteIva
                .Where(x => x.IdAliquotaIva != dto.IdAliquotaIva)
                .ExecuteUpdateAsync(x => x.SetProperty(a => a.Predefinita, false), cancellationToken);
        }

        entity.Codice = dto.Codice;
        entity.Descrizione = dto.Descrizione;
        entity.Percentuale = dto.Percentuale;
        entity.Natura = dto.Natura;
        entity.Esigibilita = dto.Esigibilita;
        entity.Attiva = dto.Attiva;
        entity.Predefinita = dto.Predefinita;
        entity.Note = dto.Note;

        await db.SaveChangesAsync(cancellationToken);
        // Copies the key assigned by the save back to the DTO, so a new rate is returned with its
        // id.
        dto.IdAliquotaIva = entity.IdAliquotaIva;
        return dto;
    }

    /// <summary>
    /// Returns true when the row was removed and false when it was only deactivated. Throws if no
    /// rate has this id.
    /// </summary>
    public async Task<bool> DeleteAsync(int id, CancellationToken cancellationToken = default)
    {
        await using var db = await _factory.CreateDbContextAsync(cancellationToken);

        var entity = await db.AliquoteIva.FindAsync([id], cancellationToken)
            ?? throw new InvalidOperationException("Aliquota IVA non trovata.");

        // The checks run in order (quote lines, delivery note lines, invoice lines, then contact
        // defaults) and stop at the first match.
        var used =
            await db.RighePreventivo.AnyAsync(x => x.IdAliquotaIva == id, cancellationToken)
            || await db.RigheDdt.AnyAsync(x => x.IdAliquotaIva == id, cancellationToken)
            || await db.RigheFattura.AnyAsync(x => x.IdAliquotaIva == id, cancellationToken)
            || await db.Contatti.AnyAsync(x => x.IdAliquotaIvaPredefinita == id, cancellationToken);

        if (used)
        {
            entity.Attiva = false;
        }
        else
        {
            db.AliquoteIva.Remove(entity);
        }

        await db.SaveChangesAsync(cancellationToken);
        return !used;
    }
}
