/*
 * Decides whether a document of a given type may be issued: it counts the numbered documents
 * already stored for that type in a new database context, then asks the licence status provider
 * whether one more is allowed. A refusal is raised as an exception rather than returned.
 */
using EvmeDex.Application.Licensing;
using EvmeDex.Domain.Enums;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Licensing;

public sealed class SqliteCommercialUsagePolicy : ICommercialUsagePolicy
{
    /// <summary>
    /// Used only in the error text; whether issuing is allowed is decided by the licence status
    /// provider from the count.
    /// </summary>
    private const int FreeDocumentLimit = 10;

    private readonly IDbContextFactory<EvmeDexDbContext> _factory;
    private readonly IProductLicenseStatusProvider _licenseStatus;

    public SqliteCommercialUsagePolicy(
        IDbContextFactory<EvmeDexDbContext> factory,
        IProductLicenseStatusProvider licenseStatus)
    {
        _factory = factory;
        _licenseStatus = licenseStatus;
    }

    public async Task EnsureCanIssueAsync(TipoDocumento documentType, CancellationToken cancellationToken = default)
    {
        // A fresh context for each call, disposed when the method ends, so no database state is
        // kept between calls.
        await using var db = await _factory.CreateDbContextAsync(cancellationToken);

        // Counts only numbered documents; for invoices, only those of type Fattura. Any other
        // document type counts as 0, so the licence check still runs but with no existing
        // documents.
        var count = documentType switch
        {
            TipoDocumento.Ddt => await db.Ddt.CountAsync(x => x.Numero != null, cancellationToken),
            TipoDocumento.Fattura => await db.Fatture.CountAsync(x => x.Numero != null && x.Tipo == TipoFattura.Fattura, cancellationToken),
            _ => 0
        };

        if (!_licenseStatus.CanCreateDocument(count))
        {
            // Every type other than Ddt gets the invoice label.
            var label = documentType == TipoDocumento.Ddt ? "DDT" : "fatture";
            throw new InvalidOperationException($"La versione senza licenza consente al massimo {FreeDocumentLimit} {label}. Attivare la licenza per continuare.");
        }
    }
}
