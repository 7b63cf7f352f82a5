namespace Calvilor.Licensing.Client;

/// <summary>Values the client and the issuing server must agree on.</summary>
public static class LicenseConstants
{
    /// <summary>Schema version written into new claims.</summary>
    public const int CurrentFormatVersion = 1;

    /// <summary>RSASSA-PKCS1-v1_5 with SHA-256 over the claims' canonical JSON bytes.</summary>
    public const string SignatureAlgorithm = "RS256";
}
