/*
 * Declares an async int keyed by archive, document type and section string.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Documents;

public interface IDocumentNumberService
{
    Task<int> NextAsync(int archiveId, TipoDocumento documentType, string section, CancellationToken cancellationToken = default);
}
