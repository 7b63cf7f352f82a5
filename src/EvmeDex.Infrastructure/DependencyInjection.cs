/*
 * Registers the infrastructure layer's services on a service collection. It adds the database
 * settings, a factory that builds SQLite-backed EvmeDexDbContext instances, a database
 * initializer, and an implementation for each application interface. Every registration is a
 * singleton, so services that touch the database take the context factory and open a short-lived
 * context per call, as the archive and VAT rate services do. The collection is returned so
 * registration calls can be chained.
 */
using EvmeDex.Application.Archives;
using EvmeDex.Application.Company;
using EvmeDex.Application.Contacts;
using EvmeDex.Application.DeliveryNotes;
using EvmeDex.Application.ElectronicInvoices;
using EvmeDex.Application.Invoices;
using EvmeDex.Application.Documents;
using EvmeDex.Application.Email;
using EvmeDex.Application.Licensing;
using EvmeDex.Application.Output;
using EvmeDex.Application.Payments;
using EvmeDex.Application.Quotes;
using EvmeDex.Application.Receivables;
using EvmeDex.Application.Taxes;
using EvmeDex.Infrastructure.Company;
using EvmeDex.Infrastructure.Contacts;
using EvmeDex.Infrastructure.Documents;
using EvmeDex.Infrastructure.DeliveryNotes;
using EvmeDex.Infrastructure.ElectronicInvoices;
using EvmeDex.Infrastructure.Invoices;
using EvmeDex.Infrastructure.Receivables;
using EvmeDex.Infrastructure.Output;
using EvmeDex.Infrastructure.Email;
using EvmeDex.Infrastructure.Licensing;
using EvmeDex.Infrastructure.Payments;
using EvmeDex.Infrastructure.Persistence;
using EvmeDex.Infrastructure.Quotes;
using EvmeDex.Infrastructure.Taxes;
using EvmeDex.Infrastructure.Services;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Infrastructure;

public static class DependencyInjection
{
    public static IServiceCollection AddEvmeDexInfrastructure(this IServiceCollection services)
    {
        // Registers the object returned by DatabaseSettings.CurrentDefault when this method runs.
        // The factory's options lambda below resolves the same instance from the provider.
        services.AddSingleton(DatabaseSettings.CurrentDefault);
        // The options lambda runs when context options are built, so DatabasePath is read from the
        // registered settings rather than fixed here. The connection string enables SQLite foreign
        // key enforcement, so relational constraints are checked on writes.
        services.AddDbContextFactory<EvmeDexDbContext>((provider, options) =>
        {
            var settings = provider.GetRequiredService<DatabaseSettings>();
            options.UseSqlite($"Data Source={settings.DatabasePath};Foreign Keys=True");
        }, ServiceLifetime.Singleton);
        services.AddSingleton<DatabaseInitializer>();
        services.AddSingleton<IArchiveService, SqliteArchiveService>();
        services.AddSingleton<ICredentialProtector, DpapiCredentialProtector>();
        services.AddSingleton<IAziendaSettingsService, SqliteAziendaSettingsService>();
        services.AddSingleton<IContactService, SqliteContactService>();
        services.AddSingleton<IPaymentTypeService, SqlitePaymentTypeService>();
        services.AddSingleton<IVatRateService, SqliteVatRateService>();
        services.AddSingleton<IPaymentScheduleCalculator, PaymentScheduleCalculator>();
        services.AddSingleton<IDocumentCalculationService, DocumentCalculationService>();
        services.AddSingleton<IDocumentNumberService, SqliteDocumentNumberService>();
        services.AddSingleton<IQuoteService, SqliteQuoteService>();
        services.AddSingleton<IDeliveryNoteService, SqliteDeliveryNoteService>();
        services.AddSingleton<IInvoiceService, SqliteInvoiceService>();
        services.AddSingleton<IReceivableService, SqliteReceivableService>();
        services.AddSingleton<ICommercialUsagePolicy, SqliteCommercialUsagePolicy>();
        services.AddSingleton<IDocumentHtmlService, SqliteDocumentHtmlService>();
        services.AddSingleton<IInvoiceXmlService, FatturaPaXmlService>();
        services.AddSingleton<IDocumentEmailSender, SmtpDocumentEmailSender>();

        return services;
    }
}
