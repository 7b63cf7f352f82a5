/*
 * Fattura states numbered implicitly from zero; Bozza is zero.
 */
namespace EvmeDex.Domain.Enums;

public enum StatoFattura
{
    Bozza,
    Emessa,
    Annullata
}
