/*
 * A document rendered to HTML, with title, file name, optional recipient and source.
 */
namespace EvmeDex.Application.Output;

public sealed record RenderedDocument(
    string Title,
    string SuggestedFileName,
    string Html,
    string? Recipient = null,
    DocumentOutputKind Kind = DocumentOutputKind.Preventivo,
    int EntityId = 0);
