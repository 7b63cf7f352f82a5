/*
 * Ddt states numbered from zero; an unset value means Bozza.
 */
namespace EvmeDex.Domain.Enums;

public enum StatoDdt
{
    Bozza,
    Emesso,
    Fatturato,
    Annullato
}
