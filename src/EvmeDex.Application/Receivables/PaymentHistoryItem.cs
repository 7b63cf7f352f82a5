/*
 * Immutable row for one past payment, carrying an Annullato flag.
 */
namespace EvmeDex.Application.Receivables;

public sealed record PaymentHistoryItem(
    int IdPagamento,
    DateTime Data,
    decimal Importo,
    string Metodo,
    string Riferimento,
    string Note,
    bool Annullato);
