/*
 * A document belonging to one Archivio and one Contatto, and optionally created from a Preventivo.
 * It carries its own ClienteSnapshot, transport details, a separate destination address and its
 * lines. Through FatturaDdt it also tracks the Fatture that include it.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Domain.Entities;

public sealed class Ddt
{
    public int IdDdt { get; set; }

    public int IdArchivio { get; set; }

    public int IdContatto { get; set; }

    public int? IdPreventivoOrigine { get; set; }

    /// <summary>
    /// Numero is nullable, so a new Ddt has no number until one is assigned. Sezionale starts
    /// empty.
    /// </summary>
    public int? Numero { get; set; }

    public string Sezionale { get; set; } = string.Empty;

    public DateTime Data { get; set; }

    /// <summary>
    /// Stato starts at Bozza.
    /// </summary>
    public StatoDdt Stato { get; set; } = StatoDdt.Bozza;

    /// <summary>
    /// ClienteSnapshot is created empty rather than null, and holds customer data apart from
    /// Contatto.
    /// </summary>
    public ClienteSnapshot ClienteSnapshot { get; set; } = new();

    public string? Causale { get; set; }

    public string? Destinazione { get; set; }

    public string? AspettoEsteriore { get; set; }

    public int? NumeroColli { get; set; }

    public decimal? Peso { get; set; }

    public string? UnitaPeso { get; set; }

    public string? Porto { get; set; }

    public string? Vettore { get; set; }

    public DateTime? DataInizioTrasporto { get; set; }

    /// <summary>
    /// The transport start is split into an optional date and an optional time of day.
    /// </summary>
    public TimeSpan? OraInizioTrasporto { get; set; }

    public string? IndirizzoDestinazione { get; set; }

    public string? CapDestinazione { get; set; }

    public string? ComuneDestinazione { get; set; }

    public string? ProvinciaDestinazione { get; set; }

    public string? NazioneDestinazione { get; set; }

    public string? Note { get; set; }

    /// <summary>
    /// Archivio and Contatto are initialised with null!, so they are null on a new instance until
    /// assigned, despite their non-nullable type.
    /// </summary>
    public Archivio Archivio { get; set; } = null!;

    public Contatto Contatto { get; set; } = null!;

    public Preventivo? PreventivoOrigine { get; set; }

    public ICollection<RigaDdt> Righe { get; set; } = new List<RigaDdt>();

    public ICollection<FatturaDdt> Fatture { get; set; } = new List<FatturaDdt>();
}
