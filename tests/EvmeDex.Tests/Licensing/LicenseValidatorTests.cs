/*
 * Checks the licence validator's statuses using a key pair created for the test run. Each test
 * writes a licence file to its own temporary folder and validates it against product P1 and
 * machine M1. Each case changes one claim, one envelope field, the signature or the saved clock,
 * so that a single rule decides the status.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Calvilor.Licensing.Client;

namespace EvmeDex.Tests.Licensing;

public sealed class LicenseValidatorTests : IDisposable
{
    // Throwaway key pair made by the test only to check the validator's rules.
    private static readonly RSA _key = RSA.Create(2048);
    /// <summary>
    /// Each test instance gets its own folder, which Dispose removes with its contents, so licence
    /// and clock files never carry over between cases.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("lic-val-").FullName;
    private string LicensePath => Path.Combine(_dir, "license.lic");
    private string ClockPath => Path.Combine(_dir, "license.clock");

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// The validator accepts only product P1 under key id k1, and keeps its last-seen time in the
    /// clock file.
    /// </summary>
    private LicenseValidator Validator() => new(new LicenseClientOptions
    {
        ProductId = "P1",
        PublicKeys = [new PublicKeyInfo("k1", _key.ExportSubjectPublicKeyInfoPem())],
        ClockStatePath = ClockPath
    });

    [Theory]
    [InlineData(null, LicenseStatus.Missing)]
    [InlineData("{\"algorithm\":\"RS256\",\"keyId\":\"k1\"}", LicenseStatus.Malformed)]
    public void Unreadable_files_are_missing_or_malformed(string? content, LicenseStatus expected)
    {
        // With null no file is written, which gives Missing. JSON holding only the algorithm and
        // key id gives Malformed.
        if (content is not null) File.WriteAllText(LicensePath, content);
        // M1 is the machine id the claims must match.
        var result = Validator().ValidateFile(LicensePath, "M1");
        Assert.Equal(expected, result.Status);
        Assert.Null(result.License);
    }

    [Theory]
    [InlineData("valid", LicenseStatus.Valid)]
    [InlineData("key", LicenseStatus.UnknownKey)]
    [InlineData("algorithm", LicenseStatus.InvalidSignature)]
    [InlineData("tampered", LicenseStatus.InvalidSignature)]
    [InlineData("base64", LicenseStatus.InvalidSignature)]
    [InlineData("product", LicenseStatus.WrongProduct)]
    [InlineData("machine", LicenseStatus.WrongMachine)]
    [InlineData("clock", LicenseStatus.ClockRollback)]
    [InlineData("clockInSkew", LicenseStatus.Valid)]
    [InlineData("notBefore", LicenseStatus.NotYetValid)]
    [InlineData("notBeforeInSkew", LicenseStatus.Valid)]
    [InlineData("expired", LicenseStatus.Expired)]
    public void Signed_licence_statuses(string @case, LicenseStatus expected)
    {
        var now = DateTimeOffset.UtcNow;
        // By default the claims are for P1 and M1 and run from yesterday to tomorrow. Each case
        // changes one field: product P2, machine M2, a start time one hour or two minutes ahead,
        // or an expiry one second ago.
        var claims = new LicenseClaims
        {
            LicenseId = Guid.NewGuid(), ProductId = @case == "product" ? "P2" : "P1", CustomerId = "C1",
            CustomerName = "Cliente", MachineId = @case == "machine" ? "M2" : "M1", IssuedAtUtc = now,
            NotBeforeUtc = @case switch { "notBefore" => now.AddHours(1), "notBeforeInSkew" => now.AddMinutes(2), _ => now.AddDays(-1) },
            ExpiresAtUtc = @case == "expired" ? now.AddSeconds(-1) : now.AddDays(1)
        };
        // Signs the claims' JSON bytes, serialised with the library's options, using SHA-256 with
        // PKCS#1 v1.5 padding.
        var signature = Convert.ToBase64String(_key.SignData(
            JsonSerializer.SerializeToUtf8Bytes(claims, LicenseJson.Options), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        // The envelope can break on its own: another key id, PS256 in place of the expected
        // algorithm, claims changed after signing, or "%%" as a signature that isn't base64. All
        // of these but the key id count as an invalid signature.
        var license = new SignedLicense
        {
            Algorithm = @case == "algorithm" ? "PS256" : LicenseConstants.SignatureAlgorithm,
            KeyId = @case == "key" ? "k2" : "k1",
            Claims = @case == "tampered" ? claims with { CustomerName = "Altro" } : claims,
            Signature = @case == "base64" ? "%%" : signature
        };
        File.WriteAllText(LicensePath, JsonSerializer.Serialize(license, LicenseJson.Options));
        // A saved clock 60 minutes ahead reads as the clock going back. Two minutes ahead falls
        // within the allowed skew, as does a start time two minutes ahead.
        if (@case.StartsWith("clock"))
            File.WriteAllText(ClockPath, now.AddMinutes(@case == "clock" ? 60 : 2).ToString("O"));

        var result = Validator().ValidateFile(LicensePath, "M1");

        Assert.Equal(expected, result.Status);
        // Every case in this theory still returns the parsed licence with its claims, whatever the
        // status.
        Assert.Equal(claims.LicenseId, result.License?.Claims.LicenseId);
        // A valid check records a time no earlier than the test's start in the clock file.
        if (@case == "valid") Assert.True(DateTimeOffset.Parse(File.ReadAllText(ClockPath)) >= now);
    }
}
