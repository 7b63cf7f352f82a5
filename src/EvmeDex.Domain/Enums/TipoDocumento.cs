/*
 * Document kinds used by NumeratoreDocumento; Preventivo is zero, the default.
 */
namespace EvmeDex.Domain.Enums;

public enum TipoDocumento
{
    Preventivo,
    Ddt,
    Fattura
}
