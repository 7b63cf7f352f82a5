using EvmeDex.Application.Company;
using EvmeDex.Application.Licensing;
using EvmeDex.Infrastructure;
using EvmeDex.Infrastructure.Persistence;
using EvmeDex.Stubs.Dpapi;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Tests.Infrastructure;

/// <summary>
/// The services as the program joins them, with the two registrations a run on Linux adds after
/// AddEvmeDexInfrastructure(): a temporary database file and the DPAPI stand-in. The database is
/// already started (migrated and seeded).
/// </summary>
public static class TestDatabase
{
    public static async Task<ServiceProvider> CreateServicesAsync()
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory("evmedex-").FullName, "EvmeDexDB.db");
        var provider = new ServiceCollection()
            .AddEvmeDexInfrastructure()
            .AddSingleton(new DatabaseSettings(path))
            .AddSingleton<ICredentialProtector, StandInCredentialProtector>()
            .AddSingleton<IProductLicenseStatusProvider, DemoLicense>()
            .BuildServiceProvider();
        await provider.GetRequiredService<DatabaseInitializer>().InitializeAsync();
        return provider;
    }

    public static EvmeDexDbContext CreateContext(this IServiceProvider services) =>
        services.GetRequiredService<IDbContextFactory<EvmeDexDbContext>>().CreateDbContext();

    /// <summary>No licence: demo mode with the program's limit of 10 documents.</summary>
    private sealed class DemoLicense : IProductLicenseStatusProvider
    {
        public bool IsLicensed => false;
        public string DisplayStatus => "Modalità DEMO";
        public bool CanCreateDocument(int totalDocuments) => totalDocuments < 10;
        public event EventHandler LicenseChanged { add { } remove { } }
    }
}
