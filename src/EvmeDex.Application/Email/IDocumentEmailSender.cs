/*
 * Declares asynchronous sending of a single email message DTO.
 */
namespace EvmeDex.Application.Email;

public interface IDocumentEmailSender
{
    Task SendAsync(EmailMessageDto message, CancellationToken cancellationToken = default);
}
