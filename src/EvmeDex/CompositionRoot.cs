using System;
using System.IO;
using Calvilor.Licensing.Client;
using Calvilor.Licensing.Client.Wpf;
using EvmeDex.Application.Company;
using EvmeDex.Application.Licensing;
using EvmeDex.Infrastructure;
using EvmeDex.Services;
using EvmeDex.Services.Application;
using EvmeDex.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex;

/// <summary>
/// Registers the whole program. It derives from no WPF type, so App and the tests share it; a
/// registration added afterwards (database, credential protector, licence options) wins.
/// </summary>
public static class CompositionRoot
{
    /// <summary>
    /// The vendor's RSA public key that verifies licence signatures goes here. This placeholder was
    /// generated for the sources and its private half was kept nowhere, so no licence verifies
    /// against it and the program stays in demo mode.
    /// </summary>
    private const string LicensePublicKeyPem = """
        -----BEGIN PUBLIC KEY-----
        MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAttishqgSBeA+Gch80/Ri
        2fXY327rwVmfgAX3UPu34V8hmpNefomqUXQx3/i7Vc6BDQ/gR+7vjNrxdyuNtKwo
        Rb6HY/Q6hKZScAAaMPTBpd+DhRCw5Ni+l3zbyFOT0ALD5rnkeGviNizi7De7OJvx
        kjGUOXt4XJFxlIJQaZ5yx5x2hae7/7Gt/8OHZ9Hjw+JhaE4DfsaWEN4DIPPB1Gap
        EFF0WQN7/RwtDa26AXWMKtSZ9i8MeMMqIQsKc9mCmf8+iNhFuW8/0itTFhnILPrj
        D3aCR7w0rXTISIll6c0QMLvPyW1BOLNeOiZ9qtJYB/KhCk6KxkfriQrp+QkgwTJq
        RQIDAQAB
        -----END PUBLIC KEY-----
        """;

    public static IServiceCollection AddEvmeDex(this IServiceCollection services)
    {
        services.AddEvmeDexInfrastructure();

        // The options are built when first resolved, so a later registration replaces them before
        // the licensing client reads them.
        services.AddSingleton(provider => new LicensingProductOptions
        {
            ProductId = "EvmeDex",
            ProductName = "EvmeDex",
            ProductVersion = typeof(CompositionRoot).Assembly.GetName().Version?.ToString(3) ?? "1.0.0",
            LicenseDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "EvmeDex", "Licenza"),
            PublicKeys = [new PublicKeyInfo("EvmeDex-1", LicensePublicKeyPem)],
            // The same limit SqliteCommercialUsagePolicy names in its message.
            DemoDocumentLimit = 10,
            CompanyDetailsProvider = async cancellationToken =>
            {
                var company = await provider.GetRequiredService<IAziendaSettingsService>().GetAsync(cancellationToken);
                return new CompanyDetails
                {
                    CompanyName = company.RagioneSociale,
                    VatNumber = company.PartitaIVA,
                    TaxCode = company.CodiceFiscale,
                    Address = string.Join(" ", new[] { company.Indirizzo, company.CAP, company.Comune, company.Provincia }.Where(x => !string.IsNullOrWhiteSpace(x))),
                    Email = company.EmailAddress,
                    Phone = company.Telefono
                };
            }
        });
        services.AddSingleton<ProductLicensingClient>();
        // One instance answers both interfaces, so the status the policy reads is the one the
        // licence window refreshes.
        services.AddSingleton<ProductLicenseService>();
        services.AddSingleton<IProductLicenseStatusProvider>(provider => provider.GetRequiredService<ProductLicenseService>());
        services.AddSingleton<IProductLicenseManagementService>(provider => provider.GetRequiredService<ProductLicenseService>());
        services.AddSingleton<UpdateService>();

        services.AddSingleton<IApplicationLog, FileApplicationLog>();
        services.AddSingleton<IExternalNavigationService, ExternalNavigationService>();
        services.AddSingleton<IUserPreferencesService, UserPreferencesService>();
        services.AddSingleton<IUserDialogService, UserDialogService>();
        services.AddSingleton<IApplicationControlService, ApplicationControlService>();
        services.AddSingleton<IQuoteEditorService, QuoteEditorService>();
        services.AddSingleton<IDeliveryNoteEditorService, DeliveryNoteEditorService>();
        services.AddSingleton<IInvoiceEditorService, InvoiceEditorService>();
        services.AddSingleton<IContactEditorService, ContactEditorService>();
        services.AddSingleton<IPaymentEditorService, PaymentEditorService>();
        services.AddSingleton<IDocumentPreviewService, DocumentPreviewService>();
        services.AddSingleton<ICustomerStatementWindowService, CustomerStatementWindowService>();
        services.AddSingleton<IInvoiceXmlExportService, InvoiceXmlExportService>();

        // Screens live as long as the main window; every edit or dialog gets a fresh view model.
        services.AddSingleton<MainWindowViewModel>();
        services.AddSingleton<AziendaSettingsViewModel>();
        services.AddSingleton<ContactsViewModel>();
        services.AddSingleton<PaymentTypesViewModel>();
        services.AddSingleton<VatRatesViewModel>();
        services.AddSingleton<QuotesViewModel>();
        services.AddSingleton<DeliveryNotesViewModel>();
        services.AddSingleton<InvoicesViewModel>();
        services.AddSingleton<ReceivablesViewModel>();
        services.AddTransient<QuoteEditViewModel>();
        services.AddTransient<DeliveryNoteEditViewModel>();
        services.AddTransient<InvoiceEditViewModel>();
        services.AddTransient<ContactEditViewModel>();
        services.AddTransient<PaymentEditViewModel>();
        services.AddTransient<CustomerStatementViewModel>();
        services.AddTransient<EmailComposeViewModel>();

        return services;
    }
}
