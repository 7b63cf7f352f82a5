/*
 * Stores, lists and converts quotes through Entity Framework, opening a fresh context from the
 * factory for each database operation. Reads use no tracking and project or map entities into list
 * items and edit DTOs. SaveAsync validates the DTO and computes totals before touching the
 * database, then updates the quote, its rows and its number counter in one transaction.
 * DuplicateAsync reuses GetAsync and SaveAsync, so a copy goes through the same validation and
 * totals. The two conversion methods turn an accepted quote into a draft delivery note or invoice
 * and link each new row back to its quote row.
 */
using EvmeDex.Application.Documents;
using EvmeDex.Application.Quotes;
using EvmeDex.Domain.Entities;
using EvmeDex.Domain.Enums;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System.Linq.Expressions;

namespace EvmeDex.Infrastructure.Quotes;

public sealed class SqliteQuoteService : IQuoteService
{
    /// <summary>
    /// A context is created from this factory inside each method and disposed at its end, so no
    /// change tracking carries over from one call to the next.
    /// </summary>
    private readonly IDbContextFactory<EvmeDexDbContext> _contextFactory;
    /// <summary>
    /// Produces the document totals from the rows, global discount, expenses and rounding that
    /// SaveAsync stores on the quote.
    /// </summary>
    private readonly IDocumentCalculationService _calculationService;

    public SqliteQuoteService(
        IDbContextFactory<EvmeDexDbContext> contextFactory,
        IDocumentCalculationService calculationService)
    {
        _contextFactory = contextFactory;
        _calculationService = calculationService;
    }

    /// <summary>
    /// Filters are stacked on one query, which runs once at ToListAsync: archive always, state only
    /// when given, text only when not blank. Results are sorted newest date first, and by number
    /// descending within a date.
    /// </summary>
    public async Task<IReadOnlyList<QuoteListItem>> SearchAsync(int archiveId, string? search, StatoPreventivo? state = null, CancellationToken cancellationToken = default)
    {
        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        IQueryable<Preventivo> query = context.Preventivi
            .AsNoTracking()
            .Where(x => x.IdArchivio == archiveId);

        if (state.HasValue)
        {
            query = query.Where(x => x.Stato == state.Value);
        }

        if (!string.IsNullOrWhiteSpace(search))
        {
            // Trimming lets a term typed with stray spaces, such as " 45 ", still match the number
            // 45.
            string term = search.Trim();
            query = query.Where(x =>
                x.Contatto.RagioneSociale.Contains(term) ||
                (x.Oggetto != null && x.Oggetto.Contains(term)) ||
                (x.Numero != null && x.Numero.ToString()!.Contains(term)));
        }

        return await query
            .OrderByDescending(x => x.Data)
            .ThenByDescending(x => x.Numero)
            .Select(x => new QuoteListItem(
                x.IdPreventivo,
                x.Numero,
                x.Data,
                x.DataValidita,
                x.Contatto.RagioneSociale,
                x.Oggetto,
                x.TotaleDocumento,
                x.Stato,
                x.DdtGenerati.Count,
                x.FattureGenerate.Count))
            .ToListAsync(cancellationToken);
    }

    public async Task<QuoteEditDto?> GetAsync(int id, CancellationToken cancellationToken = default)
    {
        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // Rows are included because ToDto maps them. The entity is not tracked because it is only
        // read here.
        Preventivo? entity = await context.Preventivi
            .AsNoTracking()
            .Include(x => x.Righe)
            .SingleOrDefaultAsync(x => x.IdPreventivo == id, cancellationToken);

        return entity is null ? null : ToDto(entity);
    }

    public async Task<QuoteEditDto> SaveAsync(QuoteEditDto dto, CancellationToken cancellationToken = default)
    {
        // Validation runs before any context is opened, so a bad DTO fails without a database
        // round trip.
        Validate(dto);

        // Totals are computed from the incoming rows, not from stored ones, so the stored totals
        // describe the rows written further down.
        DocumentTotals totals = _calculationService.Calculate(
            dto.Righe,
            dto.ScontoGlobalePercentuale,
            dto.Spese,
            0m,
            dto.Arrotondamento);

        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // The transaction covers the contact check, row replacement, number allocation and save,
        // so a failure leaves neither a half-saved quote nor a consumed number.
        await using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync(cancellationToken);

        // The contact must exist because Apply copies its current data into the quote's client
        // snapshot.
        Contatto contact = await context.Contatti.SingleOrDefaultAsync(x => x.IdContatto == dto.IdContatto, cancellationToken)
            ?? throw new InvalidOperationException("Il cliente selezionato non esiste.");

        Preventivo entity;

        // An id of zero marks a new quote. Any other id must match an existing quote, or the call
        // fails.
        if (dto.IdPreventivo == 0)
        {
            entity = new Preventivo();
            context.Preventivi.Add(entity);
        }
        else
        {
            entity = await context.Preventivi
                .Include(x => x.Righe)
                .SingleOrDefaultAsync(x => x.IdPreventivo == dto.IdPreventivo, cancellationToken)
                ?? throw new InvalidOperationException("Preventivo non trovato.");

            // Converted and cancelled quotes are frozen, and saving them throws before anything
            // changes.
            if (entity.Stato is StatoPreventivo.Convertito or StatoPreventivo.Annullato)
            {
                throw new InvalidOperationException("Il preventivo non è più modificabile.");
            }

            // Existing rows are deleted rather than merged. They are replaced by the freshly built
            // list assigned below, so row ids change on every save.
            context.RighePreventivo.RemoveRange(entity.Righe);
        }

        // Apply must run before numbering, because NextNumberAsync reads the archive and section
        // that Apply has just set, and the check reads the new state.
        Apply(dto, totals, contact, entity);

        // A number is handed out once, on the first save where the quote is not a draft, whether
        // it is new or existing. Drafts stay unnumbered, and a quote that already has a number
        // keeps it.
        if (!entity.Numero.HasValue && entity.Stato != StatoPreventivo.Bozza)
        {
            entity.Numero = await NextNumberAsync(context, entity.IdArchivio, TipoDocumento.Preventivo, entity.Sezionale, cancellationToken);
        }

        // Row order is rebuilt from list position: three rows in the DTO become Ordine 1, 2 and 3,
        // whatever Ordine values they carried.
        entity.Righe = dto.Righe.Select((row, index) => ToEntity(row, index + 1)).ToList();

        // A single save writes the quote, the deleted and new rows, and any counter change.
        await context.SaveChangesAsync(cancellationToken);
        await transaction.CommitAsync(cancellationToken);

        // The tracked entity now holds the generated ids, so the returned DTO can be used for
        // later saves.
        return ToDto(entity);
    }

    /// <summary>
    /// Only an unnumbered draft with no linked delivery notes or invoices can be removed. This
    /// keeps issued numbers and conversion links intact.
    /// </summary>
    public async Task DeleteAsync(int id, CancellationToken cancellationToken = default)
    {
        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        // The linked documents are loaded so their counts reflect the database when the deletion
        // rule is checked.
        Preventivo entity = await context.Preventivi
            .Include(x => x.DdtGenerati)
            .Include(x => x.FattureGenerate)
            .SingleOrDefaultAsync(x => x.IdPreventivo == id, cancellationToken)
            ?? throw new InvalidOperationException("Preventivo non trovato.");

        if (entity.Stato != StatoPreventivo.Bozza || entity.Numero.HasValue || entity.DdtGenerati.Count > 0 || entity.FattureGenerate.Count > 0)
        {
            throw new InvalidOperationException("È possibile eliminare soltanto una bozza senza documenti collegati.");
        }

        context.Preventivi.Remove(entity);
        await context.SaveChangesAsync(cancellationToken);
    }

    public async Task<int> DuplicateAsync(int id, CancellationToken cancellationToken = default)
    {
        // The source is read in its own context, and SaveAsync then opens another, so the copy is
        // fully re-validated and its totals recalculated.
        QuoteEditDto source = await GetAsync(id, cancellationToken)
            ?? throw new InvalidOperationException("Preventivo non trovato.");

        // Zero makes SaveAsync insert. Clearing the number and setting draft state keeps SaveAsync
        // from allocating a new number.
        source.IdPreventivo = 0;
        source.Numero = null;
        source.Stato = StatoPreventivo.Bozza;
        source.Data = DateTime.Today;
        // Validity is reset to 30 days after today, whatever span the source quote had.
        source.DataValidita = DateTime.Today.AddDays(30);

        foreach (DocumentRowDto row in source.Righe)
        {
            // Row ids are cleared, although ToEntity ignores them in any case and new rows are
            // created.
            row.Id = 0;
        }

        QuoteEditDto saved = await SaveAsync(source, cancellationToken);
        return saved.IdPreventivo;
    }

    public async Task<int> ConvertToDdtAsync(int id, CancellationToken cancellationToken = default)
    {
        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        await using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync(cancellationToken);

        // The delivery notes already generated are included so the duplicate-conversion check can
        // run on them.
        Preventivo source = await context.Preventivi
            .Include(x => x.Righe)
            .Include(x => x.DdtGenerati)
            .SingleOrDefaultAsync(x => x.IdPreventivo == id, cancellationToken)
            ?? throw new InvalidOperationException("Preventivo non trovato.");

        if (source.Stato != StatoPreventivo.Accettato)
        {
            throw new InvalidOperationException("Solo un preventivo accettato può essere convertito.");
        }

        // Cancelled delivery notes are ignored, so a quote whose only delivery note was cancelled
        // can be converted again.
        if (source.DdtGenerati.Any(x => x.Stato != StatoDdt.Annullato))
        {
            throw new InvalidOperationException("Esiste già un DDT collegato al preventivo.");
        }

        // The delivery note starts as an undated-number draft dated today. Its client and
        // destination come from the quote's stored snapshot, not from the contact's current data.
        // Rows keep the quote's order, each row total becomes an indicative total, and every row
        // records its source quote row. This method does not change the quote's own state.
        Ddt ddt = new()
        {
            IdArchivio = source.IdArchivio,
            IdContatto = source.IdContatto,
            IdPreventivoOrigine = source.IdPreventivo,
            Data = DateTime.Today,
            Stato = StatoDdt.Bozza,
            Note = source.Note,
            ClienteSnapshot = CopySnapshot(source.ClienteSnapshot),
            IndirizzoDestinazione = source.ClienteSnapshot.Indirizzo,
            CapDestinazione = source.ClienteSnapshot.Cap,
            ComuneDestinazione = source.ClienteSnapshot.Comune,
            ProvinciaDestinazione = source.ClienteSnapshot.Provincia,
            NazioneDestinazione = source.ClienteSnapshot.Nazione,
            Righe = source.Righe.OrderBy(x => x.Ordine).Select(x => new RigaDdt
            {
                IdAliquotaIva = x.IdAliquotaIva,
                Ordine = x.Ordine,
                Descrizione = x.Descrizione,
                Quantita = x.Quantita,
                UnitaMisura = x.UnitaMisura,
                PrezzoUnitario = x.PrezzoUnitario,
                ScontoPercentuale = x.ScontoPercentuale,
                AliquotaIva = x.AliquotaIva,
                TotaleIndicativo = x.Totale,
                IdRigaPreventivoOrigine = x.IdRigaPreventivo
            }).ToList()
        };

        context.Ddt.Add(ddt);
        await context.SaveChangesAsync(cancellationToken);
        await transaction.CommitAsync(cancellationToken);

        // The id is read after SaveChangesAsync, when the database has assigned it.
        return ddt.IdDdt;
    }

    public async Task<int> ConvertToInvoiceAsync(int id, CancellationToken cancellationToken = default)
    {
        await using EvmeDexDbContext context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        await using IDbContextTransaction transaction = await context.Database.BeginTransactionAsync(cancellationToken);

        Preventivo source = await context.Preventivi
            .Include(x => x.Righe)
            .Include(x => x.FattureGenerate)
            .SingleOrDefaultAsync(x => x.IdPreventivo == id, cancellationToken)
            ?? throw new InvalidOperationException("Preventivo non trovato.");

        if (source.Stato != StatoPreventivo.Accettato)
        {
            throw new InvalidOperationException("Solo un preventivo accettato può essere convertito.");
        }

        // The payment type is required here because the invoice takes its value directly, while a
        // quote may be saved without one.
        if (!source.IdTipoPagamento.HasValue)
        {
            throw new InvalidOperationException("Selezionare un tipo di pagamento prima della conversione.");
        }

        // As with delivery notes, only invoices that are not cancelled block a new conversion.
        if (source.FattureGenerate.Any(x => x.Stato != StatoFattura.Annullata))
        {
            throw new InvalidOperationException("Esiste già una fattura collegata al preventivo.");
        }

        // Totals and row amounts are copied exactly as stored on the quote, with no recalculation,
        // and the client snapshot is copied rather than re-read from the contact.
        Fattura invoice = new()
        {
            IdArchivio = source.IdArchivio,
            IdContatto = source.IdContatto,
            IdTipoPagamento = source.IdTipoPagamento.Value,
            IdPreventivoOrigine = source.IdPreventivo,
            Data = DateTime.Today,
            Stato = StatoFattura.Bozza,
            Oggetto = source.Oggetto,
            ScontoGlobalePercentuale = source.ScontoGlobalePercentuale,
            Spese = source.Spese,
            Arrotondamento = source.Arrotondamento,
            Note = source.Note,
            TotaleLordo = source.TotaleLordo,
            TotaleSconti = source.TotaleSconti,
            TotaleImponibile = source.TotaleImponibile,
            TotaleIva = source.TotaleIva,
            TotaleDocumento = source.TotaleDocumento,
            ClienteSnapshot = CopySnapshot(source.ClienteSnapshot),
            Righe = source.Righe.OrderBy(x => x.Ordine).Select(x => new RigaFattura
            {
                IdAliquotaIva = x.IdAliquotaIva,
                Ordine = x.Ordine,
                Descrizione = x.Descrizione,
                Quantita = x.Quantita,
                UnitaMisura = x.UnitaMisura,
                PrezzoUnitario = x.PrezzoUnitario,
                ScontoPercentuale = x.ScontoPercentuale,
                AliquotaIva = x.AliquotaIva,
                NaturaIva = x.NaturaIva,
                Imponibile = x.Imponibile,
                Imposta = x.Imposta,
                Totale = x.Totale,
                IdRigaPreventivoOrigine = x.IdRigaPreventivo
            }).ToList()
        };

        context.Fatture.Add(invoice);
        await context.SaveChangesAsync(cancellationToken);
        await transaction.CommitAsync(cancellationToken);

        return invoice.IdFattura;
    }

    /// <summary>
    /// All problems are collected first and thrown as one exception, with the messages joined by
    /// new lines, so the user sees every error at once.
    /// </summary>
    private static void Validate(QuoteEditDto dto)
    {
        List<string> errors = [];

        if (dto.IdArchivio <= 0) errors.Add("Selezionare l'archivio.");
        if (dto.IdContatto <= 0) errors.Add("Selezionare il cliente.");
        if (dto.Data == default) errors.Add("Indicare la data.");
        // A validity date equal to the quote date is accepted, but a validity date earlier than it
        // is not.
        if (dto.DataValidita < dto.Data) errors.Add("La validità non può precedere la data del preventivo.");
        if (dto.Righe.Count == 0) errors.Add("Inserire almeno una riga.");
        // A price of zero is allowed, while quantity must be strictly positive.
        if (dto.Righe.Any(x => string.IsNullOrWhiteSpace(x.Descrizione) || x.Quantita <= 0 || x.PrezzoUnitario < 0))
        {
            errors.Add("Ogni riga deve avere descrizione, quantità positiva e prezzo valido.");
        }
        // Rows with a zero VAT rate must carry a VAT nature code, and rows with other rates need
        // none.
        if (dto.Righe.Any(x => x.AliquotaIva == 0 && string.IsNullOrWhiteSpace(x.NaturaIva)))
        {
            errors.Add("Indicare la natura IVA per le righe con aliquota zero.");
        }

        if (errors.Count > 0)
        {
            throw new InvalidOperationException(string.Join(Environment.NewLine, errors));
        }
    }

    private static void Apply(QuoteEditDto dto, DocumentTotals totals, Contatto contact, Preventivo entity)
    {
        entity.IdArchivio = dto.IdArchivio;
        entity.IdContatto = dto.IdContatto;
        entity.IdTipoPagamento = dto.IdTipoPagamento;
        // The section is trimmed and upper-cased, so " a" and "A" share one number counter.
        entity.Sezionale = dto.Sezionale.Trim().ToUpperInvariant();
        // Time parts are dropped, so searches and sorting compare whole days.
        entity.Data = dto.Data.Date;
        entity.DataValidita = dto.DataValidita.Date;
        entity.Oggetto = dto.Oggetto?.Trim();
        entity.Stato = dto.Stato;
        entity.ScontoGlobalePercentuale = dto.ScontoGlobalePercentuale;
        entity.Spese = dto.Spese;
        entity.Arrotondamento = dto.Arrotondamento;
        entity.Note = dto.Note;
        entity.CondizioniCommerciali = dto.CondizioniCommerciali;
        entity.TotaleLordo = totals.TotaleLordo;
        entity.TotaleSconti = totals.TotaleSconti;
        entity.TotaleImponibile = totals.TotaleImponibile;
        entity.TotaleIva = totals.TotaleIva;
        entity.TotaleDocumento = totals.TotaleDocumento;
        // The snapshot is rebuilt from the contact on every save, so contact edits made since the
        // last save reach the quote only when it is saved again.
        entity.ClienteSnapshot = Snapshot(contact);
    }

    /// <summary>
    /// The row id is not copied, so the database assigns new ids. The row amounts are stored as the
    /// DTO supplies them, not taken from the totals calculation.
    /// </summary>
    private static RigaPreventivo ToEntity(DocumentRowDto x, int order)
    {
        return new RigaPreventivo
        {
            IdAliquotaIva = x.IdAliquotaIva,
            Ordine = order,
            Descrizione = x.Descrizione.Trim(),
            Quantita = x.Quantita,
            UnitaMisura = x.UnitaMisura,
            PrezzoUnitario = x.PrezzoUnitario,
            ScontoPercentuale = x.ScontoPercentuale,
            AliquotaIva = x.AliquotaIva,
            NaturaIva = x.NaturaIva,
            Imponibile = x.Imponibile,
            Imposta = x.Imposta,
            Totale = x.Totale
        };
    }

    /// <summary>
    /// Rows are returned sorted by Ordine, with each row's Id filled from the quote row id.
    /// </summary>
    private static QuoteEditDto ToDto(Preventivo x)
    {
        return new QuoteEditDto
        {
            IdPreventivo = x.IdPreventivo,
            IdArchivio = x.IdArchivio,
            IdContatto = x.IdContatto,
            IdTipoPagamento = x.IdTipoPagamento,
            Numero = x.Numero,
            Sezionale = x.Sezionale,
            Data = x.Data,
            DataValidita = x.DataValidita,
            Oggetto = x.Oggetto,
            Stato = x.Stato,
            ScontoGlobalePercentuale = x.ScontoGlobalePercentuale,
            Spese = x.Spese,
            Arrotondamento = x.Arrotondamento,
            TotaleLordo = x.TotaleLordo,
            TotaleSconti = x.TotaleSconti,
            TotaleImponibile = x.TotaleImponibile,
            TotaleIva = x.TotaleIva,
            TotaleDocumento = x.TotaleDocumento,
            Note = x.Note,
            CondizioniCommerciali = x.CondizioniCommerciali,
            Righe = x.Righe.OrderBy(r => r.Ordine).Select(r => new DocumentRowDto
            {
                Id = r.IdRigaPreventivo,
                IdAliquotaIva = r.IdAliquotaIva,
                Ordine = r.Ordine,
                Descrizione = r.Descrizione,
                Quantita = r.Quantita,
                UnitaMisura = r.UnitaMisura,
                PrezzoUnitario = r.PrezzoUnitario,
                ScontoPercentuale = r.ScontoPercentuale,
                AliquotaIva = r.AliquotaIva,
                NaturaIva = r.NaturaIva,
                Imponibile = r.Imponibile,
                Imposta = r.Imposta,
                Totale = r.Totale
            }).ToList()
        };
    }

    private static ClienteSnapshot Snapshot(Contatto x)
    {
        return new ClienteSnapshot
        {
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
            Email = x.Email
        };
    }

    /// <summary>
    /// Each new delivery note or invoice gets its own snapshot instance with the same values,
    /// instead of sharing the quote's object.
    /// </summary>
    private static ClienteSnapshot CopySnapshot(ClienteSnapshot x)
    {
        return new ClienteSnapshot
        {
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
            Email = x.Email
        };
    }

    /// <summary>
    /// The counter is keyed by archive, document type and section. A missing counter is created and
    /// added to the context, and the caller's SaveChangesAsync persists it.
    /// </summary>
    private static async Task<int> NextNumberAsync(EvmeDexDbContext context, int archiveId, TipoDocumento type, string section, CancellationToken cancellationToken)
    {
        NumeratoreDocumento? sequence = await context.NumeratoriDocumento
            .SingleOrDefaultAsync(
                x => x.IdArchivio == archiveId && x.TipoDocumento == type && x.Sezionale == section,
                cancellationToken);

        if (sequence is null)
        {
            sequence = new NumeratoreDocumento
            {
                IdArchivio = archiveId,
                TipoDocumento = type,
                Sezionale = section
            };

            context.NumeratoriDocumento.Add(sequence);
        }

        // Numbers increase by one per allocation: a counter at 41 returns 42 and stores 42. The
        // version field is bumped each time a number is handed out.
        sequence.UltimoNumero += 1;
        sequence.Versione += 1;
        return sequence.UltimoNumero;
    }
}
