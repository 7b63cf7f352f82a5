using System;
using System.Collections.Generic;

namespace Calvilor.Licensing.Client;

/// <summary>
/// The signed content of a license. This record's canonical JSON serialization
/// is what the server signs and what the client reconstructs for verification,
/// so its property set must match the server's <c>LicenseClaims</c> exactly.
/// </summary>
public sealed record LicenseClaims
{
    /// <summary>Schema version of this license format.</summary>
    public int FormatVersion { get; init; } = LicenseConstants.CurrentFormatVersion;

    /// <summary>
    /// Part of the signed claims, so any change here alters the canonical bytes and breaks
    /// verification of every existing license.
    /// </summary>
    public required Guid LicenseId { get; init; }

    /// <summary>
    /// Compared against the client's configured ProductId; a mismatch reports WrongProduct.
    /// </summary>
    public required string ProductId { get; init; }

    public required string CustomerId { get; init; }

    /// <summary>
    /// Signed along with the rest, so correcting a customer's display name requires issuing a new
    /// license.
    /// </summary>
    public required string CustomerName { get; init; }

    /// <summary>Hardware fingerprint this license is bound to.</summary>
    public required string MachineId { get; init; }

    /// <summary>
    /// Defaults to "FULL" when omitted, and that default is serialized and signed like any explicit
    /// value.
    /// </summary>
    public string Edition { get; init; } = "FULL";

    /// <summary>When the license was issued.</summary>
    public DateTimeOffset IssuedAtUtc { get; init; }

    /// <summary>Not valid before this instant, when set.</summary>
    public DateTimeOffset? NotBeforeUtc { get; init; }

    /// <summary>Not valid at or after this instant, when set.</summary>
    public DateTimeOffset? ExpiresAtUtc { get; init; }

    /// <summary>Enabled feature flags. Always serialized; never null.</summary>
    public IReadOnlyList<string> Features { get; init; } = Array.Empty<string>();
}
