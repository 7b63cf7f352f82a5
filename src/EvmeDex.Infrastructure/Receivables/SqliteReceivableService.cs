/*
 * Reads and updates receivable instalments (Scadenza) and the payments allocated to them, each
 * call opening its own context from the injected factory. Writes run inside a transaction: a
 * payment is validated against the instalment's remaining amount, and the instalment's stored
 * state is then recalculated from its active allocations. Reads load instalments with their
 * invoice, contact and allocations, then project them through ToListItem, which derives the
 * residue, overdue days and a display state that depends on today's date. Search and the customer
 * statement build their totals from those projected items.
 */
using EvmeDex.Application.Receivables;
using EvmeDex.Domain.Entities;
using EvmeDex.Domain.Enums;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Receivables;

public sealed class SqliteReceivableService(IDbContextFactory<EvmeDexDbContext> factory)
    : IReceivableService
{
    /// <summary>
    /// Date bounds compare against the date part only, so a time of day on from or to is ignored.
    /// </summary>
    public async Task<ReceivableSearchResult> SearchAsync(int archiveId, int? contactId = null, StatoScadenza? state = null, DateTime? from = null, DateTime? to = null, CancellationToken cancellationToken = default)
    {
        await using var db = await factory.CreateDbContextAsync(cancellationToken);
        IQueryable<Scadenza> query = db.Scadenze.AsNoTracking()
            .Include(x => x.Fattura).ThenInclude(x => x.Contatto)
            .Include(x => x.Allocazioni).ThenInclude(x => x.Pagamento)
            .Where(x => x.Fattura.IdArchivio == archiveId);
        if (contactId.HasValue) query = query.Where(x => x.IdContatto == contactId.Value);
        if (from.HasValue) query = query.Where(x => x.DataScadenza >= from.Value.Date);
        if (to.HasValue) query = query.Where(x => x.DataScadenza <= to.Value.Date);

        // Ordering by IdScadenza after the due date keeps instalments that fall due on the same
        // day in a stable order.
        var loaded = await query.OrderBy(x => x.DataScadenza).ThenBy(x => x.IdScadenza).ToListAsync(cancellationToken);
        var items = loaded.Select(ToListItem).ToList();
        // The state filter runs in memory because the state it matches is the one ToListItem
        // computes against today, not the stored column.
        if (state.HasValue) items = items.Where(x => x.Stato == state.Value).ToList();
        // This sums non-cancelled allocations over every loaded instalment, before the state
        // filter.
        var activePayments = loaded.SelectMany(x => x.Allocazioni).Where(x => !x.Pagamento.Annullato).Sum(x => x.Importo);
        // The open count uses Residuo != 0, so instalments with a negative amount, whose residue
        // stays negative, are counted as well.
        var summary = new ReceivableSummary(
            items.Where(x => x.Stato != StatoScadenza.Annullata).Sum(x => x.Residuo),
            items.Where(x => x.Stato == StatoScadenza.Scaduta && x.Residuo > 0).Sum(x => x.Residuo),
            activePayments,
            items.Count(x => x.Residuo != 0 && x.Stato != StatoScadenza.Annullata),
            items.Count(x => x.Stato == StatoScadenza.Scaduta));
        return new ReceivableSearchResult(items, summary);
    }

    public async Task<PaymentEditDto> RegisterPaymentAsync(PaymentEditDto dto, CancellationToken cancellationToken = default)
    {
        // A DateTime left at its default value counts as a missing date.
        if (dto.IdScadenza <= 0 || dto.Importo <= 0 || dto.Data == default) throw new InvalidOperationException("Scadenza, data e importo positivo sono obbligatori.");
        await using var db = await factory.CreateDbContextAsync(cancellationToken);
        // Reading the instalment, checking the available amount and writing the allocation share
        // one transaction.
        await using var transaction = await db.Database.BeginTransactionAsync(cancellationToken);
        var due = await db.Scadenze.Include(x => x.Fattura).Include(x => x.Allocazioni).ThenInclude(x => x.Pagamento)
            .SingleOrDefaultAsync(x => x.IdScadenza == dto.IdScadenza, cancellationToken) ?? throw new InvalidOperationException("Scadenza non trovata.");
        if (due.Stato == StatoScadenza.Annullata || due.Fattura.Stato != StatoFattura.Emessa) throw new InvalidOperationException("Non è possibile registrare pagamenti su questa scadenza.");
        // When an existing payment is edited, its current allocation on this instalment is left
        // out, so the new amount replaces it rather than adding to it. For example, an instalment
        // of 100 with 60 paid elsewhere leaves 40 available, and an entry of 50 is rejected.
        var otherPayments = due.Allocazioni.Where(x => !x.Pagamento.Annullato && x.IdPagamento != dto.IdPagamento).Sum(x => x.Importo);
        var available = due.Importo - otherPayments;
        if (dto.Importo > available) throw new InvalidOperationException($"L'importo supera il residuo disponibile di {available:N2} €.");

        Pagamento payment;
        AllocazionePagamento allocation;
        if (dto.IdPagamento == 0)
        {
            payment = new Pagamento { IdContatto = due.IdContatto };
            allocation = new AllocazionePagamento { Scadenza = due, Pagamento = payment };
            db.Pagamenti.Add(payment);
            db.AllocazioniPagamento.Add(allocation);
        }
        else
        {
            payment = await db.Pagamenti.Include(x => x.Allocazioni).SingleOrDefaultAsync(x => x.IdPagamento == dto.IdPagamento, cancellationToken) ?? throw new InvalidOperationException("Pagamento non trovato.");
            if (payment.Annullato) throw new InvalidOperationException("Il pagamento è annullato.");
            // An edited payment must already have an allocation on this instalment; this method
            // never moves a payment to a different instalment.
            allocation = payment.Allocazioni.SingleOrDefault(x => x.IdScadenza == due.IdScadenza) ?? throw new InvalidOperationException("Allocazione del pagamento non trovata.");
        }
        payment.Data = dto.Data.Date;
        // The payment total changes by this allocation's difference, so its shares on other
        // instalments stay counted.
        payment.Importo += dto.Importo - allocation.Importo;
        payment.Metodo = dto.Metodo?.Trim();
        payment.Riferimento = dto.Riferimento?.Trim();
        payment.Note = dto.Note?.Trim();
        allocation.Importo = dto.Importo;
        // The new stored state counts the other active allocations plus this one, e.g. 60 + 40
        // against 100 gives Pagata.
        due.Stato = CalculateStoredState(due.Importo, otherPayments + dto.Importo);
        await db.SaveChangesAsync(cancellationToken);
        await transaction.CommitAsync(cancellationToken);
        // The identifier generated for a new payment is available only after SaveChangesAsync, so
        // it is copied back here.
        dto.IdPagamento = payment.IdPagamento;
        dto.IdContatto = due.IdContatto;
        return dto;
    }

    public async Task CancelPaymentAsync(int paymentId, CancellationToken cancellationToken = default)
    {
        await using var db = await factory.CreateDbContextAsync(cancellationToken);
        await using var transaction = await db.Database.BeginTransactionAsync(cancellationToken);
        var payment = await db.Pagamenti.Include(x => x.Allocazioni).ThenInclude(x => x.Scadenza).ThenInclude(x => x.Allocazioni).ThenInclude(x => x.Pagamento)
            .SingleOrDefaultAsync(x => x.IdPagamento == paymentId, cancellationToken) ?? throw new InvalidOperationException("Pagamento non trovato.");
        // Cancelling a payment that is already cancelled changes nothing, and the transaction is
        // disposed without a commit.
        if (!payment.Annullato)
        {
            payment.Annullato = true;
            // Distinct recalculates each affected instalment once, even if the payment has several
            // allocations on it.
            foreach (var due in payment.Allocazioni.Select(x => x.Scadenza).Distinct())
            {
                // The payment being cancelled is left out by its id, so only the other active
                // payments count toward the new state.
                var remaining = due.Allocazioni.Where(x => x.IdPagamento != paymentId && !x.Pagamento.Annullato).Sum(x => x.Importo);
                due.Stato = CalculateStoredState(due.Importo, remaining);
            }
            await db.SaveChangesAsync(cancellationToken);
            await transaction.CommitAsync(cancellationToken);
        }
    }

    /// <summary>
    /// Cancelled payments are included and flagged; rows are ordered newest first, with ties broken
    /// by descending payment id.
    /// </summary>
    public async Task<IReadOnlyList<PaymentHistoryItem>> GetPaymentHistoryAsync(int dueId, CancellationToken cancellationToken = default)
    {
        await using var db = await factory.CreateDbContextAsync(cancellationToken);
        return await db.AllocazioniPagamento.AsNoTracking()
            .Where(x => x.IdScadenza == dueId)
            .OrderByDescending(x => x.Pagamento.Data).ThenByDescending(x => x.IdPagamento)
            .Select(x => new PaymentHistoryItem(x.IdPagamento, x.Pagamento.Data, x.Importo, x.Pagamento.Metodo, x.Pagamento.Riferimento, x.Pagamento.Note, x.Pagamento.Annullato))
            .ToListAsync(cancellationToken);
    }

    public async Task<CustomerStatement> GetCustomerStatementAsync(int contactId, int? archiveId = null, CancellationToken cancellationToken = default)
    {
        await using var db = await factory.CreateDbContextAsync(cancellationToken);
        var customerName = await db.Contatti.Where(x => x.IdContatto == contactId).Select(x => x.RagioneSociale).SingleOrDefaultAsync(cancellationToken) ?? throw new InvalidOperationException("Cliente non trovato.");
        IQueryable<Scadenza> query = db.Scadenze.AsNoTracking()
            .Include(x => x.Fattura).ThenInclude(x => x.Contatto)
            .Include(x => x.Allocazioni).ThenInclude(x => x.Pagamento)
            .Where(x => x.IdContatto == contactId);
        if (archiveId.HasValue) query = query.Where(x => x.Fattura.IdArchivio == archiveId.Value);
        var loaded = await query.OrderBy(x => x.DataScadenza).ToListAsync(cancellationToken);
        var items = loaded.Select(ToListItem).ToList();
        // A payment allocated to several instalments appears once, and it reports the payment's
        // full Importo rather than a single allocation share.
        var payments = loaded.SelectMany(x => x.Allocazioni).GroupBy(x => x.IdPagamento).Select(x => x.First())
            .OrderByDescending(x => x.Pagamento.Data)
            .Select(x => new PaymentHistoryItem(x.IdPagamento, x.Pagamento.Data, x.Pagamento.Importo, x.Pagamento.Metodo, x.Pagamento.Riferimento, x.Pagamento.Note, x.Pagamento.Annullato))
            .ToList();
        // Each invoice is counted once even when it has several instalments, and only registered
        // (Emessa) invoices count.
        var totalInvoiced = loaded.Select(x => x.Fattura).DistinctBy(x => x.IdFattura).Where(x => x.Stato == StatoFattura.Emessa).Sum(x => x.TotaleDocumento);
        var paidPayments = payments.Where(x => !x.Annullato).Sum(x => x.Importo);
        // Like the invoiced total, the outstanding and overdue figures count registered invoices
        // only.
        var registered = loaded.Where(x => x.Fattura.Stato == StatoFattura.Emessa).Select(ToListItem).ToList();
        return new CustomerStatement(customerName, new CustomerStatementSummary(totalInvoiced, paidPayments, registered.Sum(x => x.Residuo), registered.Where(x => x.Stato == StatoScadenza.Scaduta).Sum(x => x.Residuo)), items, payments);
    }

    /// <summary>
    /// Builds the row used for display and for totals. Instalments with a negative amount keep that
    /// amount as their residue and are shown as Aperta. Overpayment is clamped, so 100 due with 120
    /// active gives a residue of 0.
    /// </summary>
    private static ReceivableListItem ToListItem(Scadenza x)
    {
        var activePaid = x.Allocazioni.Where(a => !a.Pagamento.Annullato).Sum(a => a.Importo);
        var residue = x.Importo < 0 ? x.Importo : Math.Max(0, x.Importo - activePaid);
        // The displayed state is recomputed from dates and active allocations instead of trusting
        // the stored one, because "overdue" depends on today. Order matters: paid-off wins over
        // overdue, and overdue wins over partial. Only Annullata is taken from storage.
        var state = x.Stato == StatoScadenza.Annullata ? StatoScadenza.Annullata :
            x.Importo < 0 ? StatoScadenza.Aperta :
            residue == 0 ? StatoScadenza.Pagata : x.DataScadenza.Date < DateTime.Today ? StatoScadenza.Scaduta :
            activePaid > 0 ? StatoScadenza.ParzialmentePagata : StatoScadenza.Aperta;
        // Days overdue count only while something is left to pay; a residue of 30 that fell due 10
        // days ago gives 10.
        var overdueDays = residue > 0 && x.DataScadenza.Date < DateTime.Today ? (DateTime.Today - x.DataScadenza.Date).Days : 0;
        return new ReceivableListItem(x.IdScadenza, x.IdContatto, x.Fattura.Contatto.RagioneSociale, x.IdFattura,
            x.Fattura.Tipo, x.Fattura.Numero, x.Fattura.Data, x.NumeroRata, x.NumeroRate, x.DataScadenza, x.Importo, activePaid, residue, overdueDays, state);
    }
    /// <summary>
    /// Sets the stored state from the active amount paid: on 100, a payment of 0 gives Aperta, 40
    /// gives ParzialmentePagata, and 100 or more gives Pagata. Annullata is never produced here.
    /// </summary>
    private static StatoScadenza CalculateStoredState(decimal amount, decimal paid)
        => paid <= 0 ? StatoScadenza.Aperta : paid < amount ? StatoScadenza.ParzialmentePagata : StatoScadenza.Pagata;
}
