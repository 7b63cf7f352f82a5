/*
 * Settings for one product's licensing: identity, the folder and names of the request and license
 * files, accepted public keys, the demo document allowance (0 by default, allowing none) and
 * optional company details for requests.
 */
namespace Calvilor.Licensing.Client.Wpf;

public sealed class LicensingProductOptions
{
    public required string ProductId { get; init; }
    public required string ProductName { get; init; }
    public string ProductVersion { get; init; } = "1.0.0";
    public required string LicenseDirectory { get; init; }
    public string RequestFileName { get; init; } = "license-request.req";
    public string LicenseFileName { get; init; } = "license.lic";
    public required IReadOnlyCollection<PublicKeyInfo> PublicKeys { get; init; }
    public int DemoDocumentLimit { get; init; }
    public Func<CancellationToken, Task<CompanyDetails?>>? CompanyDetailsProvider { get; init; }
}
