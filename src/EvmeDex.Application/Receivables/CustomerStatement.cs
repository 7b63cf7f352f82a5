/*
 * Groups one customer's open items, payment history and four summary totals into a single result
 * for a statement.
 */
namespace EvmeDex.Application.Receivables;

public sealed record CustomerStatement(
    string Cliente,
    CustomerStatementSummary Summary,
    IReadOnlyList<ReceivableListItem> Scadenze,
    IReadOnlyList<PaymentHistoryItem> Pagamenti);

public sealed record CustomerStatementSummary(
    decimal TotaleFatturato,
    decimal TotalePagato,
    decimal TotaleResiduo,
    decimal TotaleScaduto);
