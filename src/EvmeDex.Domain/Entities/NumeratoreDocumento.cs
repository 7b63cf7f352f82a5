/*
 * Stores the last number used, UltimoNumero, for one combination of Archivio, TipoDocumento and
 * Sezionale. It also holds an integer Versione.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Domain.Entities;

public sealed class NumeratoreDocumento
{
    public int IdNumeratoreDocumento { get; set; }

    public int IdArchivio { get; set; }

    public TipoDocumento TipoDocumento { get; set; }

    public string Sezionale { get; set; } = string.Empty;

    public int UltimoNumero { get; set; }

    public int Versione { get; set; }

    public Archivio Archivio { get; set; } = null!;
}
