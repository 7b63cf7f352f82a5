/*
 * Groups documents under an integer Anno. Each Ddt, Fattura, Preventivo and NumeratoreDocumento
 * points to one Archivio through IdArchivio. These collections are the inverse side, and they are
 * empty on a new instance.
 */
namespace EvmeDex.Domain.Entities;

public sealed class Archivio
{
    public int IdArchivio { get; set; }

    public int Anno { get; set; }

    public ICollection<Ddt> Ddt { get; set; } = new List<Ddt>();

    public ICollection<Fattura> Fatture { get; set; } = new List<Fattura>();

    public ICollection<Preventivo> Preventivi { get; set; } = new List<Preventivo>();

    public ICollection<NumeratoreDocumento> Numeratori { get; set; } = new List<NumeratoreDocumento>();
}
