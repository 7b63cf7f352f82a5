using EvmeDex.Application.Output;
using EvmeDex.Application.Receivables;

namespace EvmeDex.Services.Application;

public interface IUserDialogService
{
    void ShowError(string message, string title);
    void ShowWarning(string message, string title);
    bool Confirm(string message, string title);
}

public interface IApplicationControlService
{
    void Shutdown();
}

public interface IExternalNavigationService
{
    void Open(string address);
}

/// <summary>
/// Per-user choices kept between runs.
/// </summary>
public interface IUserPreferencesService
{
    int? GetLastArchiveYear();
    void SetLastArchiveYear(int year);
}

public interface IApplicationLog
{
    void Write(string context, Exception exception);
    void Write(string context, string message);
}

public interface IProductLicenseManagementService
{
    void ShowLicenseWindow();
}

/// <summary>
/// Each editor opens a modal window over a fresh edit view model and returns whether it saved.
/// </summary>
public interface IQuoteEditorService
{
    Task<bool> EditAsync(int archiveId, int? id);
}

public interface IDeliveryNoteEditorService
{
    Task<bool> EditAsync(int archiveId, int? id);
}

public interface IInvoiceEditorService
{
    Task<bool> EditAsync(int archiveId, int? id);
}

public interface IContactEditorService
{
    Task<bool> EditAsync(int? id);
}

public interface IPaymentEditorService
{
    Task<bool> EditAsync(PaymentEditDto payment);
}

public interface IDocumentPreviewService
{
    Task ShowAsync(DocumentOutputKind kind, int id, int? archiveId = null);
}

public interface ICustomerStatementWindowService
{
    Task ShowAsync(int contactId, int archiveId);
}

public interface IInvoiceXmlExportService
{
    /// <summary>
    /// Returns the path written, or null when nothing was saved.
    /// </summary>
    Task<string?> ExportAsync(int invoiceId, int? numero, DateTime data);
}
