/*
 * Renders the chosen document through IDocumentHtmlService, then shows the result in a modal
 * preview window. Rendering finishes before the window is built, so a rendering error opens
 * nothing, and the task completes only when the preview closes.
 */
using EvmeDex.Application.Output;
using EvmeDex.Services.Application;
using EvmeDex.ViewModels;
using EvmeDex.Views.Output;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Services;

public sealed class DocumentPreviewService : IDocumentPreviewService
{
    private readonly IDocumentHtmlService _html;
    private readonly IServiceProvider _services;

    public DocumentPreviewService(IDocumentHtmlService html, IServiceProvider services)
    {
        _html = html;
        _services = services;
    }

    public async Task ShowAsync(DocumentOutputKind kind, int id, int? archiveId = null)
    {
        var document = await _html.RenderAsync(kind, id, archiveId);
        // Every e-mail gets a fresh view model, because its window keeps the RequestClose handler.
        DialogWindows.ShowModal(new DocumentPreviewWindow(document, _services.GetRequiredService<EmailComposeViewModel>));
    }
}
