namespace Calvilor.Licensing.Client;

/// <summary>
/// The transport envelope: signature metadata, the canonical claims object, and
/// the detached signature over that object's canonical JSON bytes. The claims
/// object is signed as a nested object to avoid string escaping and reformat issues.
/// </summary>
public sealed record SignedLicense
{
    /// <summary>Signature algorithm, e.g. <see cref="LicenseConstants.SignatureAlgorithm"/>.</summary>
    public required string Algorithm { get; init; }

    /// <summary>Identifier of the signing key (kid).</summary>
    public required string KeyId { get; init; }

    /// <summary>
    /// Carried as an object rather than a string, so the client must re-serialize it canonically to
    /// get the bytes the signature covers.
    /// </summary>
    public required LicenseClaims Claims { get; init; }

    /// <summary>Standard Base64 of the RSA signature over the claims' canonical bytes.</summary>
    public required string Signature { get; init; }
}
