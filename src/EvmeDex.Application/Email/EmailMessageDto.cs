/*
 * One outgoing email: recipient, subject, body, a PDF path plus an optional second attachment, and
 * the kind and id of the source document.
 */
using EvmeDex.Application.Output;

namespace EvmeDex.Application.Email;

public sealed class EmailMessageDto
{
    public string Recipient { get; set; } = string.Empty;
    public string Subject { get; set; } = string.Empty;
    public string Body { get; set; } = string.Empty;
    public string PdfPath { get; set; } = string.Empty;
    public string? AdditionalAttachmentPath { get; set; }
    public DocumentOutputKind Kind { get; set; }
    public int EntityId { get; set; }
}
