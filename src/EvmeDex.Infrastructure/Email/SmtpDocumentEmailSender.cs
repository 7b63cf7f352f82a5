/*
 * Sends a document PDF by SMTP using the company mail settings, then marks invoices as emailed.
 * SendAsync checks the recipient and attachment, loads the settings, builds the MIME message and
 * connects, authenticates, sends and disconnects. The database is touched only after a successful
 * send.
 */
using EvmeDex.Application.Company;
using EvmeDex.Application.Email;
using EvmeDex.Application.Output;
using EvmeDex.Domain.Entities;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace EvmeDex.Infrastructure.Email;

public sealed class SmtpDocumentEmailSender(IAziendaSettingsService settingsService, IDbContextFactory<EvmeDexDbContext> factory) : IDocumentEmailSender
{
    public async Task SendAsync(EmailMessageDto request, CancellationToken cancellationToken = default)
    {
        // This only checks for an '@'; MailboxAddress.Parse below can still throw on a malformed
        // address.
        if (string.IsNullOrWhiteSpace(request.Recipient) || !request.Recipient.Contains('@'))
            throw new InvalidOperationException("Indicare un destinatario email valido.");
        if (!File.Exists(request.PdfPath)) throw new InvalidOperationException("Allegato PDF non trovato.");

        var settings = await settingsService.GetAsync(cancellationToken);
        if (string.IsNullOrWhiteSpace(settings.EmailSMTPServer) || string.IsNullOrWhiteSpace(settings.EmailAddress))
            throw new InvalidOperationException("Completare la configurazione SMTP nelle Impostazioni.");

        var message = new MimeMessage();
        message.From.Add(new MailboxAddress(settings.RagioneSociale, settings.EmailAddress));
        message.To.Add(MailboxAddress.Parse(request.Recipient));
        message.Subject = request.Subject;
        var body = new BodyBuilder { TextBody = request.Body };
        body.Attachments.Add(request.PdfPath);
        // A missing extra attachment is skipped without error, unlike the required PDF.
        if (!string.IsNullOrWhiteSpace(request.AdditionalAttachmentPath) && File.Exists(request.AdditionalAttachmentPath))
            body.Attachments.Add(request.AdditionalAttachmentPath);
        message.Body = body.ToMessageBody();

        // Port 465 expects TLS from the first byte; any other port with SSL enabled requires
        // STARTTLS, and the connection fails if the server does not offer it.
        var security = settings.EmailSMTPSSL
            ? settings.EmailSMTPPort == 465
                ? SecureSocketOptions.SslOnConnect
                : SecureSocketOptions.StartTls
            : SecureSocketOptions.None;
        using var client = new SmtpClient();
        await client.ConnectAsync(settings.EmailSMTPServer, settings.EmailSMTPPort, security, cancellationToken);
        // Authentication happens only when a user name is configured, and a null password is sent
        // as an empty string.
        if (!string.IsNullOrWhiteSpace(settings.EmailUserName))
            await client.AuthenticateAsync(settings.EmailUserName, settings.EmailPassword ?? string.Empty, cancellationToken);
        await client.SendAsync(message, cancellationToken);
        await client.DisconnectAsync(true, cancellationToken);

        // The flag is updated in the database without loading the entity. A non-invoice document,
        // or no matching row, changes nothing.
        if (request.Kind == DocumentOutputKind.Fattura)
        {
            await using var db = await factory.CreateDbContextAsync(cancellationToken);
            await db.Fatture.Where(x => x.IdFattura == request.EntityId)
                .ExecuteUpdateAsync(x => x.SetProperty(f => f.EmailInviata, true), cancellationToken);
        }
    }
}
