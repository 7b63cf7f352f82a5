/*
 * Asks the user where to save an invoice's XML, then has IInvoiceXmlService write it there.
 */
using EvmeDex.Application.ElectronicInvoices;
using EvmeDex.Services.Application;

namespace EvmeDex.Services;

public sealed class InvoiceXmlExportService : IInvoiceXmlExportService
{
    private readonly IInvoiceXmlService _xml;

    public InvoiceXmlExportService(IInvoiceXmlService xml) => _xml = xml;

    public async Task<string?> ExportAsync(int invoiceId, int? numero, DateTime data)
    {
        var dialog = new Microsoft.Win32.SaveFileDialog
        {
            Filter = "Fattura elettronica XML (*.xml)|*.xml",
            FileName = $"Fattura_{numero}_{data:yyyy}.xml",
        };
        // Cancelling yields false and closing yields null; both mean nothing was saved.
        if (dialog.ShowDialog(DialogWindows.Owner) != true)
            return null;
        return await _xml.GenerateAsync(invoiceId, dialog.FileName);
    }
}
