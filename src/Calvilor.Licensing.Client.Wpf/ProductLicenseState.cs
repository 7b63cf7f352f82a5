/*
 * Result of one validation: status, licensed or demo flag, message, and license.
 */
namespace Calvilor.Licensing.Client.Wpf;

public sealed record ProductLicenseState(
    LicenseStatus Status,
    bool IsLicensed,
    bool IsDemo,
    string Message,
    SignedLicense? License = null);
