using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Calvilor.Licensing.Client;

/// <summary>Why a license did or did not validate.</summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum LicenseStatus
{
    /// <summary>
    /// Serialized by name, so renaming a member changes stored or transmitted results while
    /// reordering does not.
    /// </summary>
    Valid,
    Missing,
    Malformed,
    WrongProduct,
    WrongMachine,
    NotYetValid,
    Expired,
    /// <summary>
    /// Can only arise when ClockStatePath is set, since a null path disables rollback detection.
    /// </summary>
    ClockRollback,
    UnknownKey,
    InvalidSignature
}

/// <summary>Result of validating a signed license.</summary>
public sealed record LicenseValidationResult(LicenseStatus Status, SignedLicense? License = null, string? Detail = null)
{
    /// <summary>
    /// Only Valid counts; every other status, including Missing, means the license must not be
    /// honored.
    /// </summary>
    public bool IsValid => Status == LicenseStatus.Valid;
}

/// <summary>Embedded public key used to verify licences.</summary>
public sealed record PublicKeyInfo(string KeyId, string Pem);

/// <summary>Configuration for the client validator.</summary>
public sealed class LicenseClientOptions
{
    /// <summary>Product this client expects.</summary>
    public required string ProductId { get; init; }

    /// <summary>Public key(s) to verify with. Provide both old and new before a rotation.</summary>
    public required IReadOnlyCollection<PublicKeyInfo> PublicKeys { get; init; }

    /// <summary>
    /// Durable clock-state file. Null disables rollback detection.
    /// </summary>
    public string? ClockStatePath { get; init; }

    /// <summary>Forward tolerance for local machine-clock drift.</summary>
    public TimeSpan AllowedClockSkew { get; init; } = TimeSpan.FromMinutes(5);
}

/// <summary>
/// Checks a licence file in order: envelope, key, signature, product, machine, clock, validity
/// window; the first failing check decides the status.
/// </summary>
public sealed class LicenseValidator
{
    private readonly LicenseClientOptions _options;

    public LicenseValidator(LicenseClientOptions options) => _options = options;

    public LicenseValidationResult ValidateFile(string path, string machineId)
    {
        if (!File.Exists(path)) return new(LicenseStatus.Missing);
        if (!TryRead(path, out var license)) return new(LicenseStatus.Malformed);
        var key = _options.PublicKeys.FirstOrDefault(k => k.KeyId == license.KeyId);
        if (key is null) return new(LicenseStatus.UnknownKey, license);
        if (license.Algorithm != LicenseConstants.SignatureAlgorithm || !Verify(license, key))
            return new(LicenseStatus.InvalidSignature, license);
        var claims = license.Claims;
        if (claims.ProductId != _options.ProductId) return new(LicenseStatus.WrongProduct, license);
        if (claims.MachineId != machineId) return new(LicenseStatus.WrongMachine, license);
        var now = DateTimeOffset.UtcNow;
        if (IsClockRolledBack(now)) return new(LicenseStatus.ClockRollback, license);
        if (claims.NotBeforeUtc > now + _options.AllowedClockSkew) return new(LicenseStatus.NotYetValid, license);
        if (now >= claims.ExpiresAtUtc) return new(LicenseStatus.Expired, license);
        return new(LicenseStatus.Valid, license);
    }

    private static bool TryRead(string path, [NotNullWhen(true)] out SignedLicense? license)
    {
        try { license = JsonSerializer.Deserialize<SignedLicense>(File.ReadAllText(path), LicenseJson.Options); }
        catch (JsonException) { license = null; }
        return license is not null;
    }

    private static bool Verify(SignedLicense license, PublicKeyInfo key)
    {
        var signature = new byte[license.Signature.Length];
        if (!Convert.TryFromBase64String(license.Signature, signature, out var length)) return false;
        using var rsa = RSA.Create();
        rsa.ImportFromPem(key.Pem);
        return rsa.VerifyData(
            JsonSerializer.SerializeToUtf8Bytes(license.Claims, LicenseJson.Options),
            signature.AsSpan(0, length),
            HashAlgorithmName.SHA256,
            RSASignaturePadding.Pkcs1);
    }

    /// <summary>
    /// The clock-state file keeps the latest time seen; a clock behind it by more than the allowed
    /// skew counts as rolled back, otherwise a later time is recorded.
    /// </summary>
    private bool IsClockRolledBack(DateTimeOffset now)
    {
        if (_options.ClockStatePath is not { } statePath) return false;
        DateTimeOffset? latest = File.Exists(statePath)
            && DateTimeOffset.TryParse(File.ReadAllText(statePath), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var seen)
            ? seen
            : null;
        if (now + _options.AllowedClockSkew < latest) return true;
        if (latest is null || now > latest)
            File.WriteAllText(statePath, now.ToString("O", CultureInfo.InvariantCulture));
        return false;
    }
}
