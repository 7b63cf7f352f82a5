using Calvilor.Licensing.Client.Wpf;
using EvmeDex.Application.Company;
using EvmeDex.Infrastructure.Persistence;
using EvmeDex.Stubs.Dpapi;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Tests.Infrastructure;

/// <summary>
/// The services as the program joins them (AddEvmeDex, which calls AddEvmeDexInfrastructure), with
/// what a run on Linux registers after it: a temporary database file, the DPAPI stand-in and a
/// temporary licence directory, so the licence check runs in demo mode. The database is already
/// started (migrated and seeded).
/// </summary>
public static class TestDatabase
{
    public static async Task<ServiceProvider> CreateServicesAsync(Action<IServiceCollection>? configure = null)
    {
        var directory = Directory.CreateTempSubdirectory("evmedex-").FullName;
        var services = new ServiceCollection().AddEvmeDex();
        var program = services.Last(x => x.ServiceType == typeof(LicensingProductOptions)).ImplementationFactory!;
        services.AddSingleton(provider =>
        {
            var o = (LicensingProductOptions)program(provider);
            return new LicensingProductOptions { ProductId = o.ProductId, ProductName = o.ProductName, ProductVersion = o.ProductVersion, PublicKeys = o.PublicKeys,
                DemoDocumentLimit = o.DemoDocumentLimit, CompanyDetailsProvider = o.CompanyDetailsProvider, LicenseDirectory = Path.Combine(directory, "Licenza") };
        });
        services.AddSingleton(new DatabaseSettings(Path.Combine(directory, "EvmeDexDB.db")));
        services.AddSingleton<ICredentialProtector, StandInCredentialProtector>();
        configure?.Invoke(services);
        var provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });
        await provider.GetRequiredService<DatabaseInitializer>().InitializeAsync();
        return provider;
    }

    public static EvmeDexDbContext CreateContext(this IServiceProvider services) =>
        services.GetRequiredService<IDbContextFactory<EvmeDexDbContext>>().CreateDbContext();
}
