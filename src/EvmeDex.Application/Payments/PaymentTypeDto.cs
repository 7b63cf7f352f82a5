/*
 * Carries a payment type's settings; PaymentScheduleCalculator reads NumeroRate,
 * GiorniPrimaScadenza, PeriodicitaRateGiorni, FineMese and TipoCalcoloScadenza from it to build
 * InstallmentPlanItem lists.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Payments;

public sealed class PaymentTypeDto
{
    public int IdTipoPagamento { get; set; }
    public string Codice { get; set; } = string.Empty;
    public string Descrizione { get; set; } = string.Empty;
    public bool Attivo { get; set; } = true;
    public int NumeroRate { get; set; } = 1;
    public int GiorniPrimaScadenza { get; set; }
    /// <summary>
    /// With GiorniPrimaScadenza 30 and this default, three instalments fall 30, 60 and 90 days
    /// after the document date.
    /// </summary>
    public int PeriodicitaRateGiorni { get; set; } = 30;
    public bool FineMese { get; set; }
    public TipoCalcoloScadenza TipoCalcoloScadenza { get; set; }
    public string? CodicePagamentoFatturaElettronica { get; set; }
    public string? Note { get; set; }
    public bool Predefinito { get; set; }
}

public sealed record InstallmentPlanItem(int Number, DateTime DueDate, decimal Amount);
