using System;

namespace Calvilor.Licensing.Client;

/// <summary>What the customer sends to the vendor so a licence can be issued for this machine.</summary>
public sealed record LicenseRequest(
    string ProductId,
    string ProductVersion,
    string MachineId,
    DateTimeOffset CreatedAtUtc,
    CompanyDetails? Company = null);

/// <summary>The licensee's company data carried in a request.</summary>
public sealed record CompanyDetails
{
    public required string CompanyName { get; init; }
    public string? VatNumber { get; init; }
    public string? TaxCode { get; init; }
    public string? Address { get; init; }
    public string? Email { get; init; }
    public string? Phone { get; init; }
}
