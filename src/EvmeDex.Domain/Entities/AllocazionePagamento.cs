/*
 * Links one Pagamento to one Scadenza by their ids, and records in Importo how much of that
 * payment is assigned to that Scadenza.
 */
namespace EvmeDex.Domain.Entities;

public sealed class AllocazionePagamento
{
    public int IdAllocazionePagamento { get; set; }

    public int IdPagamento { get; set; }

    public int IdScadenza { get; set; }

    public decimal Importo { get; set; }

    public Pagamento Pagamento { get; set; } = null!;

    public Scadenza Scadenza { get; set; } = null!;
}
