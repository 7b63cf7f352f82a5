using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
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
