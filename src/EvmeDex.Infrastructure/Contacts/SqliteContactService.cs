/*
 * Reads and writes contacts through EF Core, creating a fresh context from the factory for each
 * call so no tracked state carries between operations. Search builds one query from an activity
 * filter and an optional text pattern, then projects it to list items. Save validates first, then
 * inserts or updates through Apply. Delete removes a contact only when no Preventivi, Ddt or
 * Fatture rows reference it, and otherwise clears its Attivo flag. ToDto and Apply map fields
 * between the entity and the edit DTO in both directions.
 */
using EvmeDex.Application.Contacts;
using EvmeDex.Domain.Entities;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Contacts;

public sealed class SqliteContactService : IContactService
{
    /// <summary>
    /// Only read after construction; each method opens and disposes its own context from it.
    /// </summary>
    private IDbContextFactory<EvmeDexDbContext> _contextFactory;

    public SqliteContactService(IDbContextFactory<EvmeDexDbContext> contextFactory)
    {
        _contextFactory = contextFactory;
    }

    public async Task<IReadOnlyList<ContactListItem>> SearchAsync(
        string? search,
        ContactActivityFilter filter,
        CancellationToken cancellationToken = default)
    {
        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        IQueryable<Contatto> query = context.Contatti.AsNoTracking();
        // Any filter value other than Attivi or NonAttivi leaves the query unfiltered.
        query = filter switch
        {
            ContactActivityFilter.Attivi => query.Where(x => x.Attivo),
            ContactActivityFilter.NonAttivi => query.Where(x => !x.Attivo),
            _ => query
        };
        if (!string.IsNullOrWhiteSpace(search))
        {
            // The search text is trimmed and wrapped in wildcards, so "  ros " becomes "%ros%" and
            // matches anywhere in a field.
            string pattern = $"%{search.Trim()}%";
            // A contact matches if any of the five text columns contains the pattern; the null
            // checks skip nullable columns that have no value.
            query = query.Where(x =>
                EF.Functions.Like(x.RagioneSociale, pattern) ||
                x.Nome != null && EF.Functions.Like(x.Nome, pattern) ||
                x.Cognome != null && EF.Functions.Like(x.Cognome, pattern) ||
                x.PartitaIva != null && EF.Functions.Like(x.PartitaIva, pattern) ||
                x.CodiceFiscale != null && EF.Functions.Like(x.CodiceFiscale, pattern));
        }

        // Sorting and projection run in the database, so only the listed columns are fetched.
        return await query
            .OrderBy(x => x.RagioneSociale)
            .ThenBy(x => x.Cognome)
            .Select(x => new ContactListItem(
                x.IdContatto,
                x.TipoSoggetto,
                x.RagioneSociale,
                x.Nome,
                x.Cognome,
                x.PartitaIva,
                x.CodiceFiscale,
                x.Comune,
                x.Provincia,
                x.Telefono,
                x.Email,
                x.Pec,
                x.Attivo,
                x.IdAliquotaIvaPredefinita,
                x.IdTipoPagamentoPredefinito))
            .ToListAsync(cancellationToken);
    }

    public async Task<ContactEditDto?> GetAsync(int id, CancellationToken cancellationToken = default)
    {
        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // AsNoTracking is enough here because the entity is only copied into a DTO.
        Contatto? entity = await context.Contatti.AsNoTracking().FirstOrDefaultAsync(x => x.IdContatto == id, cancellationToken);
        return entity is null ? null : ToDto(entity);
    }

    public async Task<ContactEditDto> SaveAsync(ContactEditDto contact, CancellationToken cancellationToken = default)
    {
        // Validation runs before any context is opened, and all messages are joined with newlines
        // into one exception.
        IReadOnlyList<string> errors = ContactValidator.Validate(contact);
        if (errors.Count > 0)
        {
            throw new InvalidOperationException(string.Join(Environment.NewLine, errors));
        }

        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Id 0 means a new contact; any other id must already exist or the save fails.
        Contatto entity = contact.IdContatto == 0
            ? new Contatto()
            : await context.Contatti.FindAsync([contact.IdContatto], cancellationToken)
                ?? throw new InvalidOperationException("Contatto non trovato.");

        // Only new entities are added; a found one is already tracked, so its changed properties
        // are saved as an update.
        if (entity.IdContatto == 0)
        {
            context.Contatti.Add(entity);
        }

        Apply(contact, entity);
        await context.SaveChangesAsync(cancellationToken);
        return ToDto(entity);
    }

    public async Task<ContactDeleteResult> DeleteOrDeactivateAsync(int id, CancellationToken cancellationToken = default)
    {
        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        Contatto entity = await context.Contatti.FindAsync([id], cancellationToken)
            ?? throw new InvalidOperationException("Contatto non trovato.");
        // The checks short-circuit: a later table is queried only if the earlier ones have no
        // reference.
        bool used = await context.Preventivi.AnyAsync(x => x.IdContatto == id, cancellationToken)
            || await context.Ddt.AnyAsync(x => x.IdContatto == id, cancellationToken)
            || await context.Fatture.AnyAsync(x => x.IdContatto == id, cancellationToken);
        // A referenced contact is kept but marked inactive, so the Preventivi, Ddt or Fatture rows
        // pointing at it remain valid.
        if (used)
        {
            entity.Attivo = false;
        }
        else
        {
            context.Contatti.Remove(entity);
        }

        await context.SaveChangesAsync(cancellationToken);
        // The result tells the caller which of the two actions was actually taken.
        return used ? ContactDeleteResult.Deactivated : ContactDeleteResult.Deleted;
    }

    private static ContactEditDto ToDto(Contatto x) => new()
    {
        IdContatto = x.IdContatto,
        TipoSoggetto = x.TipoSoggetto,
        RagioneSociale = x.RagioneSociale,
        Nome = x.Nome,
        Cognome = x.Cognome,
        Indirizzo = x.Indirizzo,
        Cap = x.Cap,
        Comune = x.Comune,
        Provincia = x.Provincia,
        Nazione = x.Nazione,
        PartitaIva = x.PartitaIva,
        CodiceFiscale = x.CodiceFiscale,
        CodiceDestinatario = x.CodiceDestinatario,
        Pec = x.Pec,
        Telefono = x.Telefono,
        Cellulare = x.Cellulare,
        Email = x.Email,
        Note = x.Note,
        Attivo = x.Attivo,
        IdAliquotaIvaPredefinita = x.IdAliquotaIvaPredefinita,
        IdTipoPagamentoPredefinito = x.IdTipoPagamentoPredefinito
    };

    /// <summary>
    /// Copies every editable field onto the entity, trimming only RagioneSociale; IdContatto is
    /// never written here, so the key stays as it was loaded.
    /// </summary>
    private static void Apply(ContactEditDto x, Contatto e)
    {
        e.TipoSoggetto = x.TipoSoggetto;
        e.RagioneSociale = x.RagioneSociale.Trim();
        e.Nome = x.Nome;
        e.Cognome = x.Cognome;
        e.Indirizzo = x.Indirizzo;
        e.Cap = x.Cap;
        e.Comune = x.Comune;
        e.Provincia = x.Provincia;
        e.Nazione = x.Nazione;
        e.PartitaIva = x.PartitaIva;
        e.CodiceFiscale = x.CodiceFiscale;
        e.CodiceDestinatario = x.CodiceDestinatario;
        e.Pec = x.Pec;
        e.Telefono = x.Telefono;
        e.Cellulare = x.Cellulare;
        e.Email = x.Email;
        e.Note = x.Note;
        e.Attivo = x.Attivo;
        e.IdAliquotaIvaPredefinita = x.IdAliquotaIvaPredefinita;
        e.IdTipoPagamentoPredefinito = x.IdTipoPagamentoPredefinito;
    }
}
