/*
 * Immutable record of three decimal totals and two integer counts.
 */
namespace EvmeDex.Application.Receivables;

public sealed record ReceivableSummary(
    decimal TotaleDaIncassare,
    decimal TotaleScaduto,
    decimal TotaleIncassato,
    int ScadenzeAperte,
    int ScadenzeScadute);
