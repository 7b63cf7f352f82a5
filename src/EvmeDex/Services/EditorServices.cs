/*
 * Opens modal editors for quotes, delivery notes, invoices, contacts and payments. Every editor
 * loads its view model completely before constructing the window, so a loading error reaches the
 * caller with no window shown, and each answer is the boolean DialogWindows.ShowModal derives from
 * DialogResult.
 */
using EvmeDex.Application.Receivables;
using EvmeDex.Services.Application;
using EvmeDex.ViewModels;
using EvmeDex.Views.Contacts;
using EvmeDex.Views.DeliveryNotes;
using EvmeDex.Views.Invoices;
using EvmeDex.Views.Quotes;
using EvmeDex.Views.Receivables;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Services;

// Each editor takes a fresh view model from the container, because its window keeps the
// RequestClose handler, and shows the window modally; the window's DialogResult is the answer.

public sealed class QuoteEditorService : IQuoteEditorService
{
    private readonly IServiceProvider _services;

    public QuoteEditorService(IServiceProvider services) => _services = services;

    public async Task<bool> EditAsync(int archiveId, int? id)
    {
        var viewModel = _services.GetRequiredService<QuoteEditViewModel>();
        // Awaited before the window is built, so the window binds to already loaded data.
        await viewModel.InitializeAsync(archiveId, id);
        // Closing through the title bar leaves DialogResult null, which counts as not saved.
        return DialogWindows.ShowModal(new QuoteEditWindow(viewModel));
    }
}

public sealed class DeliveryNoteEditorService : IDeliveryNoteEditorService
{
    private readonly IServiceProvider _services;

    public DeliveryNoteEditorService(IServiceProvider services) => _services = services;

    public async Task<bool> EditAsync(int archiveId, int? id)
    {
        var viewModel = _services.GetRequiredService<DeliveryNoteEditViewModel>();
        await viewModel.InitializeAsync(archiveId, id);
        return DialogWindows.ShowModal(new DeliveryNoteEditWindow(viewModel));
    }
}

public sealed class InvoiceEditorService : IInvoiceEditorService
{
    private readonly IServiceProvider _services;

    public InvoiceEditorService(IServiceProvider services) => _services = services;

    public async Task<bool> EditAsync(int archiveId, int? id)
    {
        var viewModel = _services.GetRequiredService<InvoiceEditViewModel>();
        await viewModel.InitializeAsync(archiveId, id);
        return DialogWindows.ShowModal(new InvoiceEditWindow(viewModel));
    }
}

public sealed class ContactEditorService : IContactEditorService
{
    private readonly IServiceProvider _services;

    public ContactEditorService(IServiceProvider services) => _services = services;

    public async Task<bool> EditAsync(int? id)
    {
        var viewModel = _services.GetRequiredService<ContactEditViewModel>();
        // Contacts take no archive id, unlike the three document editors.
        await viewModel.InitializeAsync(id);
        return DialogWindows.ShowModal(new ContactEditWindow(viewModel));
    }
}

public sealed class PaymentEditorService : IPaymentEditorService
{
    private readonly IServiceProvider _services;

    public PaymentEditorService(IServiceProvider services) => _services = services;

    /// <summary>
    /// Not async: Initialize is synchronous, so the modal loop runs inside this call and the
    /// finished result is wrapped with Task.FromResult.
    /// </summary>
    public Task<bool> EditAsync(PaymentEditDto payment)
    {
        var viewModel = _services.GetRequiredService<PaymentEditViewModel>();
        // The view model is filled from the DTO the caller passes, with no database load.
        viewModel.Initialize(payment);
        return Task.FromResult(DialogWindows.ShowModal(new PaymentEditWindow(viewModel)));
    }
}
