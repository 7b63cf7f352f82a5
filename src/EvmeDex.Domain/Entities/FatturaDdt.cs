/*
 * A join record that pairs one Fattura with one Ddt by their two ids.
 */
namespace EvmeDex.Domain.Entities;

public sealed class FatturaDdt
{
    public int IdFattura { get; set; }

    public int IdDdt { get; set; }

    public Fattura Fattura { get; set; } = null!;

    public Ddt Ddt { get; set; } = null!;
}
