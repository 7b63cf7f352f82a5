/*
 * Opens a customer statement: a fresh view model is resolved and loaded for the contact and
 * archive before any window exists, so a loading error leaves no window, and the task ends only
 * when the modal window closes.
 */
using EvmeDex.Services.Application;
using EvmeDex.ViewModels;
using EvmeDex.Views.Receivables;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Services;

public sealed class CustomerStatementWindowService : ICustomerStatementWindowService
{
    private readonly IServiceProvider _services;

    public CustomerStatementWindowService(IServiceProvider services) => _services = services;

    public async Task ShowAsync(int contactId, int archiveId)
    {
        var viewModel = _services.GetRequiredService<CustomerStatementViewModel>();
        await viewModel.InitializeAsync(contactId, archiveId);
        DialogWindows.ShowModal(new CustomerStatementWindow { DataContext = viewModel });
    }
}
