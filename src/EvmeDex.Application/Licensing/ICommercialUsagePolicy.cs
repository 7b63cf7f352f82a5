/*
 * Declares an async check per document type that returns no value.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Licensing;

public interface ICommercialUsagePolicy
{
    Task EnsureCanIssueAsync(TipoDocumento documentType, CancellationToken cancellationToken = default);
}
