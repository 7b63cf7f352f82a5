/*
 * Separates a Fattura from a NotaCredito; Fattura is the zero default.
 */
namespace EvmeDex.Domain.Enums;

public enum TipoFattura
{
    Fattura,
    NotaCredito
}
