/*
 * Preventivo states; reordering the members changes their implicit numbers.
 */
namespace EvmeDex.Domain.Enums;

public enum StatoPreventivo
{
    Bozza,
    Inviato,
    Accettato,
    Rifiutato,
    Convertito,
    Annullato
}
