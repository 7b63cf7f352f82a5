/*
 * Mutable holder for one payment's editable fields, initialised with today's date.
 */
namespace EvmeDex.Application.Receivables;

public sealed class PaymentEditDto
{
    public int IdPagamento { get; set; }

    public int IdScadenza { get; set; }

    public int IdContatto { get; set; }

    /// <summary>
    /// DateTime.Today is read when each instance is created, giving local midnight.
    /// </summary>
    public DateTime Data { get; set; } = DateTime.Today;

    public decimal Importo { get; set; }

    public string Metodo { get; set; }

    public string Riferimento { get; set; }

    public string Note { get; set; }
}
