/*
 * Exposes a licensed flag, a display string, a check against a document count, and a change event.
 */
namespace EvmeDex.Application.Licensing;

public interface IProductLicenseStatusProvider
{
    bool IsLicensed { get; }
    string DisplayStatus { get; }
    bool CanCreateDocument(int totalDocuments);

    event EventHandler LicenseChanged;
}
