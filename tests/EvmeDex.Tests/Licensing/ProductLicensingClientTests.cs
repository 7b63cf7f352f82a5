/*
 * Tests the licensing client against a temporary licence directory and a freshly generated public
 * key that signs nothing, so no licence can verify and the client stays in demo mode. Each test
 * gets its own directory through the constructor, and Dispose deletes it recursively.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Calvilor.Licensing.Client;
using Calvilor.Licensing.Client.Wpf;

namespace EvmeDex.Tests.Licensing;

public sealed class ProductLicensingClientTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("lic-client-").FullName;
    private readonly CompanyDetails _company = new() { CompanyName = "Demo Srl", VatNumber = "01234567890", Email = "info@demo.it" };
    private readonly ProductLicensingClient _client;

    public ProductLicensingClientTests()
    {
        // Only the public half of this key goes to the client, exported as PEM before the key
        // object is disposed at the end of the constructor.
        using var key = RSA.Create();
        _client = new ProductLicensingClient(new LicensingProductOptions
        {
            ProductId = "P1", ProductName = "Prodotto", LicenseDirectory = _dir, DemoDocumentLimit = 3,
            PublicKeys = [new PublicKeyInfo("k1", key.ExportSubjectPublicKeyInfoPem())],
            CompanyDetailsProvider = _ => Task.FromResult<CompanyDetails?>(_company)
        });
    }

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public void Starts_in_demo_mode_without_a_licence()
    {
        Assert.True(_client.IsDemo);
        Assert.Equal(LicenseStatus.Missing, _client.State.Status);
        Assert.Equal("Licenza non ancora installata.", _client.State.Message);
    }

    [Fact]
    public async Task Request_carries_this_machine_and_the_company()
    {
        var path = await _client.CreateOrReplaceRequestAsync();

        var request = JsonSerializer.Deserialize<LicenseRequest>(File.ReadAllText(path), LicenseJson.Options)!;
        // The options set no product version, yet the request carries 1.0.0; the machine id is
        // recomputed from the same product id, version and directory and must match.
        Assert.Equal(MachineIdentity.CreateRequest("P1", "1.0.0", _dir).MachineId, request.MachineId);
        Assert.Equal(("P1", "1.0.0"), (request.ProductId, request.ProductVersion));
        Assert.Equal(_company, request.Company);
    }

    [Fact]
    public void Import_refuses_missing_and_invalid_files_and_keeps_the_installed_one()
    {
        // A file already at the licence path must survive both failed imports, and since it is not
        // a valid licence either, IsDemo stays true.
        File.WriteAllText(_client.LicensePath, "installed");
        var invalid = Path.Combine(_dir, "invalid.lic");
        File.WriteAllText(invalid, "{}");

        Assert.Throws<FileNotFoundException>(() => _client.ImportLicense(Path.Combine(_dir, "none.lic")));
        var error = Assert.Throws<InvalidOperationException>(() => _client.ImportLicense(invalid));

        Assert.Equal("Il file licenza non è valido.", error.Message);
        Assert.Equal("installed", File.ReadAllText(_client.LicensePath));
        Assert.True(_client.IsDemo);
    }
}
