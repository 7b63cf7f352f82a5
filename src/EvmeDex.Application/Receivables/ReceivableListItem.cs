/*
 * Immutable list row joining a document's data with one numbered rata's amounts, delay and state.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Receivables;

public sealed record ReceivableListItem(
    int IdScadenza,
    int IdContatto,
    string Cliente,
    int IdFattura,
    TipoFattura TipoDocumento,
    int? NumeroFattura,
    DateTime DataFattura,
    int NumeroRata,
    int NumeroRate,
    DateTime DataScadenza,
    decimal Importo,
    decimal Pagato,
    decimal Residuo,
    int GiorniRitardo,
    StatoScadenza Stato)
{
    /// <summary>
    /// Every TipoFattura value except NotaCredito, new ones included, shows "Fattura".
    /// </summary>
    public string TipoDocumentoDescrizione =>
        TipoDocumento != TipoFattura.NotaCredito
            ? "Fattura"
            : "Nota di credito";
}
