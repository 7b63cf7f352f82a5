/*
 * Scadenza states numbered from zero; inserting a member shifts the later values.
 */
namespace EvmeDex.Domain.Enums;

public enum StatoScadenza
{
    Aperta,
    ParzialmentePagata,
    Pagata,
    Annullata,
    Scaduta
}
