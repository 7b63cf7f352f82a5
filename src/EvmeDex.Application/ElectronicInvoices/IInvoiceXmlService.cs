/*
 * Declares async generation for one invoice id into an output path, returning a string.
 */
namespace EvmeDex.Application.ElectronicInvoices;

public interface IInvoiceXmlService
{
    Task<string> GenerateAsync(int invoiceId, string outputPath, CancellationToken cancellationToken = default);
}
