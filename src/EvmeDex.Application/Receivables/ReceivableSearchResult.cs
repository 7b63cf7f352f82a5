/*
 * Pairs a read-only list of receivable rows with one summary.
 */
namespace EvmeDex.Application.Receivables;

public sealed record ReceivableSearchResult(
    IReadOnlyList<ReceivableListItem> Items,
    ReceivableSummary Summary);
