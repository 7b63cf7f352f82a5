/*
 * Due-date modes; GiorniDaDataDocumento is zero, and so the default.
 */
namespace EvmeDex.Domain.Enums;

public enum TipoCalcoloScadenza
{
    GiorniDaDataDocumento,
    FineMese
}
