/*
 * Declares archive listing and creation by year, with each archive exposed as an id paired with
 * its year.
 */
namespace EvmeDex.Application.Archives;

public sealed record ArchiveOption(int IdArchivio, int Anno);

public interface IArchiveService
{
    Task<IReadOnlyList<ArchiveOption>> GetAvailableAsync(CancellationToken cancellationToken = default);
    Task<ArchiveOption> CreateAsync(int year, CancellationToken cancellationToken = default);
}
