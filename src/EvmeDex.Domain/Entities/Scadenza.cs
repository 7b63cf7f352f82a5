/*
 * One due item of a Fattura for a Contatto. It records NumeroRata out of NumeroRate, a due date,
 * an Importo, and a Stato that starts at Aperta. It also holds the AllocazionePagamento records
 * booked against it.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Domain.Entities;

public sealed class Scadenza
{
    public int IdScadenza { get; set; }

    public int IdFattura { get; set; }

    /// <summary>
    /// IdContatto is stored apart from the Fattura's own IdContatto, and nothing here keeps the two
    /// equal.
    /// </summary>
    public int IdContatto { get; set; }

    public int NumeroRata { get; set; }

    public int NumeroRate { get; set; }

    public DateTime DataScadenza { get; set; }

    public decimal Importo { get; set; }

    public StatoScadenza Stato { get; set; } = StatoScadenza.Aperta;

    public string? Note { get; set; }

    public Fattura Fattura { get; set; } = null!;

    public Contatto Contatto { get; set; } = null!;

    public ICollection<AllocazionePagamento> Allocazioni { get; set; } = new List<AllocazionePagamento>();
}
