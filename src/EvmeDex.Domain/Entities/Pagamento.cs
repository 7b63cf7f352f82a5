/*
 * A payment from one Contatto, with a date, an amount, an optional method and reference, and an
 * Annullato flag. Its Allocazioni assign parts of it to Scadenze, and nothing here checks that
 * their Importo values sum to this Importo.
 */
namespace EvmeDex.Domain.Entities;

public sealed class Pagamento
{
    public int IdPagamento { get; set; }

    public int IdContatto { get; set; }

    public DateTime Data { get; set; }

    public decimal Importo { get; set; }

    public string? Metodo { get; set; }

    public string? Riferimento { get; set; }

    public string? Note { get; set; }

    public bool Annullato { get; set; }

    public Contatto Contatto { get; set; } = null!;

    public ICollection<AllocazionePagamento> Allocazioni { get; set; } = new List<AllocazionePagamento>();
}
