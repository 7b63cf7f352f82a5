/*
 * Declares rendering of one of four document kinds by id, with an archive id that callers may
 * leave out.
 */
namespace EvmeDex.Application.Output;

public enum DocumentOutputKind
{
    Preventivo,
    Ddt,
    Fattura,
    SituazioneCliente
}

public interface IDocumentHtmlService
{
    Task<RenderedDocument> RenderAsync(DocumentOutputKind kind, int id, int? archiveId = null, CancellationToken cancellationToken = default);
}
