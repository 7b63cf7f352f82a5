namespace EvmeDex.Domain.Enums;

/// <summary>
/// Contatto kind; Azienda is zero, so an unset value means Azienda.
/// </summary>
public enum TipoSoggetto
{
    Azienda,
    PersonaFisica
}
