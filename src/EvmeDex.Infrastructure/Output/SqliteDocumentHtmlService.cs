/*
 * Builds complete printable HTML pages for quotes, transport documents (DDT), invoices and credit
 * notes, and customer account statements. RenderAsync opens a fresh context, loads the first
 * company row, then either loads the requested document with its related rows or asks the
 * receivables service for a statement, and passes both to the matching renderer. Each renderer
 * assembles its body from shared helpers (company and customer header, line table, totals block)
 * and wraps it in Page's fixed A4 stylesheet. It returns a RenderedDocument with a subject, a .pdf
 * file name, the HTML, a recipient email, and the kind and id. Free text passes through H or Nl
 * for HTML encoding, and amounts pass through Money.
 */
using System.Globalization;
using System.Text;
using EvmeDex.Application.Output;
using EvmeDex.Application.Receivables;
using EvmeDex.Domain.Entities;
using EvmeDex.Domain.Enums;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Output;

/// <summary>
/// Holds no per-call state apart from the two injected dependencies, so each RenderAsync call
/// builds its output from freshly queried data.
/// </summary>
public sealed class SqliteDocumentHtmlService : IDocumentHtmlService
{
    private readonly IDbContextFactory<EvmeDexDbContext> _factory;

    /// <summary>
    /// Used only for the SituazioneCliente kind; the other kinds query the database directly.
    /// </summary>
    private readonly IReceivableService _receivables;

    public SqliteDocumentHtmlService(IDbContextFactory<EvmeDexDbContext> factory, IReceivableService receivables)
    {
        _factory = factory;
        _receivables = receivables;
    }

    public async Task<RenderedDocument> RenderAsync(DocumentOutputKind kind, int id, int? archiveId = null, CancellationToken cancellationToken = default)
    {
        // Each render uses its own short-lived context from the factory, disposed whether the
        // query succeeds, throws or is cancelled.
        await using EvmeDexDbContext db = await _factory.CreateDbContextAsync(cancellationToken);
        // The issuing company is the row with the lowest IdAzienda. FirstAsync throws when the
        // table is empty, before any document is looked up.
        Azienda azienda = await db.Azienda.AsNoTracking().OrderBy(x => x.IdAzienda).FirstAsync(cancellationToken);
        switch (kind)
        {
            case DocumentOutputKind.Preventivo:
                {
                    // SingleAsync throws when no quote has this id. The includes load exactly the
                    // lines and payment type that RenderQuote reads.
                    Preventivo quote = await db.Preventivi.AsNoTracking().Include(x => x.Righe).Include(x => x.TipoPagamento).Where(x => x.IdPreventivo == id).SingleAsync(cancellationToken);
                    return RenderQuote(azienda, quote);
                }
            case DocumentOutputKind.Ddt:
                {
                    Ddt ddt = await db.Ddt.AsNoTracking().Include(x => x.Righe).Where(x => x.IdDdt == id).SingleAsync(cancellationToken);
                    return RenderDdt(azienda, ddt);
                }
            case DocumentOutputKind.Fattura:
                {
                    // Loads the installments, the DDT links together with each linked DDT, and the
                    // origin invoice, all of which RenderInvoice reads for its payment and
                    // reference lines.
                    Fattura invoice = await db.Fatture.AsNoTracking().Include(x => x.Righe).Include(x => x.TipoPagamento).Include(x => x.Scadenze).Include(x => x.Ddt).ThenInclude(x => x.Ddt).Include(x => x.FatturaOrigine).Where(x => x.IdFattura == id).SingleAsync(cancellationToken);
                    return RenderInvoice(azienda, invoice);
                }
            case DocumentOutputKind.SituazioneCliente:
                {
                    // archiveId is forwarded only here; the other kinds ignore it.
                    CustomerStatement statement = await _receivables.GetCustomerStatementAsync(id, archiveId, cancellationToken);
                    return RenderStatement(azienda, statement);
                }
            default:
                // An unknown kind throws only after the company query has already run.
                throw new ArgumentOutOfRangeException(nameof(kind));
        }
    }

    private static RenderedDocument RenderQuote(Azienda c, Preventivo d)
    {
        string number = DocumentNumber(d.Numero, d.Data);
        // DataValidita is formatted with the current culture's separators, and a missing payment
        // type prints as an empty string.
        string body = Header(c, "PREVENTIVO", number, d.Data, d.ClienteSnapshot) + "<h2>" + H(d.Oggetto) + "</h2>" + Rows(d.Righe.Select(x => (x.Descrizione, x.Quantita, x.UnitaMisura, x.PrezzoUnitario, x.ScontoPercentuale, x.AliquotaIva, x.Imponibile, x.Imposta, x.Totale))) + Totals(d.TotaleImponibile, d.TotaleIva, d.Spese, 0m, d.Arrotondamento, d.TotaleDocumento) + $"<section><b>Validità:</b> {d.DataValidita:dd/MM/yyyy}<br><b>Pagamento:</b> {H(d.TipoPagamento?.Descrizione)}<br><b>Condizioni:</b> {Nl(d.CondizioniCommerciali)}<br><b>Note:</b> {Nl(d.Note)}</section>";
        // The recipient is the customer snapshot's email. A numbered quote 42 gets the file name
        // "Preventivo_42.pdf".
        return new RenderedDocument("Preventivo " + number, "Preventivo_" + Safe(number) + ".pdf", Page(body), d.ClienteSnapshot.Email, DocumentOutputKind.Preventivo, d.IdPreventivo);
    }

    private static RenderedDocument RenderDdt(Azienda c, Ddt d)
    {
        string number = DocumentNumber(d.Numero, d.Data);
        // Nullable DDT prices, discounts and VAT default to zero, and tax is fixed at 0m. prices:
        // false then shows only TotaleIndicativo as the total column. Peso is formatted with the
        // current culture.
        string body = Header(c, "DOCUMENTO DI TRASPORTO", number, d.Data, d.ClienteSnapshot) + $"<section><b>Destinazione:</b> {H(d.IndirizzoDestinazione)}, {H(d.CapDestinazione)} {H(d.ComuneDestinazione)} ({H(d.ProvinciaDestinazione)})<br><b>Causale:</b> {H(d.Causale)}</section>" + Rows(d.Righe.Select(x => (x.Descrizione, x.Quantita, x.UnitaMisura, x.PrezzoUnitario.GetValueOrDefault(), x.ScontoPercentuale.GetValueOrDefault(), x.AliquotaIva.GetValueOrDefault(), x.TotaleIndicativo.GetValueOrDefault(), 0m, x.TotaleIndicativo.GetValueOrDefault())), prices: false) + $"<section><b>Colli:</b> {d.NumeroColli} &nbsp; <b>Peso:</b> {d.Peso} {H(d.UnitaPeso)} &nbsp; <b>Vettore:</b> {H(d.Vettore)}<br><b>Note:</b> {Nl(d.Note)}</section><div class='signatures'><span>Firma conducente</span><span>Firma destinatario</span></div>";
        return new RenderedDocument("DDT " + number, "DDT_" + Safe(number) + ".pdf", Page(body), d.ClienteSnapshot.Email, DocumentOutputKind.Ddt, d.IdDdt);
    }

    private static RenderedDocument RenderInvoice(Azienda c, Fattura d)
    {
        // This one flag drives the heading, the file-name prefix and the subject, while the kind
        // stays Fattura for both.
        bool isCreditNote = d.Tipo == TipoFattura.NotaCredito;
        string title = !isCreditNote ? "FATTURA" : "NOTA DI CREDITO";
        string filePrefix = isCreditNote ? "NotaCredito" : "Fattura";
        string number = DocumentNumber(d.Numero, d.Data);
        // Installments are sorted by NumeroRata and separated by <br>, giving lines such as "Rata
        // 1/3: <date> - 1.220,00 €". They are not HTML-encoded, but they are built only from
        // numbers, dates and Money output.
        string installments = string.Join("<br>", from x in d.Scadenze
            orderby x.NumeroRata
            select $"Rata {x.NumeroRata}/{x.NumeroRate}: {x.DataScadenza:dd/MM/yyyy} - {Money(x.Importo)}");
        // Lists the linked DDTs in load order, separated by commas. The result is an empty string
        // when the invoice has none.
        string references = string.Join(", ", from x in d.Ddt
            select $"DDT {x.Ddt.Numero} del {x.Ddt.Data:dd/MM/yyyy}");
        // For a credit note with a known origin invoice, the origin reference replaces the DDT
        // list entirely rather than being appended to it.
        if (isCreditNote && d.FatturaOrigine != null)
        {
            references = $"Fattura {d.FatturaOrigine.Numero} del {d.FatturaOrigine.Data:dd/MM/yyyy}";
        }

        // The whole references string is encoded at once. The invoice totals include the stamp
        // duty (Bollo), unlike quotes.
        string body = Header(c, title, number, d.Data, d.ClienteSnapshot) + Rows(d.Righe.Select(x => (x.Descrizione, x.Quantita, x.UnitaMisura, x.PrezzoUnitario, x.ScontoPercentuale, x.AliquotaIva, x.Imponibile, x.Imposta, x.Totale))) + Totals(d.TotaleImponibile, d.TotaleIva, d.Spese, d.Bollo, d.Arrotondamento, d.TotaleDocumento) + $"<section><b>Pagamento:</b> {H(d.TipoPagamento.Descrizione)}<br>{installments}<br><b>Riferimenti:</b> {H(references)}<br><b>IBAN:</b> {H(c.IBAN)}<br><b>Note:</b> {Nl(d.Note)}</section>";
        return new RenderedDocument((isCreditNote ? "Nota di credito" : "Fattura") + " " + number, filePrefix + "_" + Safe(number) + ".pdf", Page(body), d.ClienteSnapshot.Email, DocumentOutputKind.Fattura, d.IdFattura);
    }

    private static RenderedDocument RenderStatement(Azienda c, CustomerStatement s)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (ReceivableListItem scadenza in s.Scadenze)
        {
            // One table row per receivable item, in the order the service returned them. Stato is
            // printed through its default string conversion.
            stringBuilder.Append($"<tr><td>{((scadenza.TipoDocumento == TipoFattura.NotaCredito) ? "Nota di credito" : "Fattura")}</td><td>{scadenza.NumeroFattura}</td><td>{scadenza.DataScadenza:dd/MM/yyyy}</td><td>{Money(scadenza.Importo)}</td><td>{Money(scadenza.Pagato)}</td><td>{Money(scadenza.Residuo)}</td><td>{scadenza.Stato}</td></tr>");
        }

        string body = CompanyHeader(c) + $"<h1>Situazione cliente</h1><h2>{H(s.Cliente)}</h2><table><thead><tr><th>Tipo</th><th>Numero</th><th>Scadenza</th><th>Importo</th><th>Pagato</th><th>Residuo</th><th>Stato</th></tr></thead><tbody>{stringBuilder}</tbody></table>" + $"<div class='totals'><b>Fatturato {Money(s.Summary.TotaleFatturato)}</b><br>Pagato {Money(s.Summary.TotalePagato)}<br>Residuo {Money(s.Summary.TotaleResiduo)}<br>Scaduto {Money(s.Summary.TotaleScaduto)}</div>";
        // A statement has no email recipient and reports id 0. Its file name comes from the
        // customer name, so "A/B S.r.l." becomes "Situazione_A_B S.r.l..pdf".
        return new RenderedDocument("Situazione " + s.Cliente, "Situazione_" + Safe(s.Cliente) + ".pdf", Page(body), null, DocumentOutputKind.SituazioneCliente, 0);
    }

    private static string Header(Azienda c, string type, string number, DateTime date, ClienteSnapshot customer)
    {
        // The title block sits right-aligned after the company header. Every customer field is
        // encoded, so missing values print as empty text.
        return CompanyHeader(c) + $"<div class='doc'><h1>{type}</h1><b>N. {H(number)}</b><br>del {date:dd/MM/yyyy}</div><section><b>Cliente</b><br>{H(customer.RagioneSociale)}<br>{H(customer.Indirizzo)}<br>{H(customer.Cap)} {H(customer.Comune)} ({H(customer.Provincia)})<br>P.IVA {H(customer.PartitaIva)} &nbsp; CF {H(customer.CodiceFiscale)}</section>";
    }

    private static string CompanyHeader(Azienda c)
    {
        // The logo is embedded as a base64 data URI labelled image/png, and only when there are
        // logo bytes; otherwise the header holds only the company text.
        return "<header>" + ((c.Logo != null && c.Logo.Length != 0) ? ("<img class='logo' src='data:image/png;base64," + Convert.ToBase64String(c.Logo) + "'>") : "") + $"<div><b>{H(c.RagioneSociale)}</b><br>{H(c.Indirizzo)} - {H(c.CAP)} {H(c.Comune)} ({H(c.Provincia)})<br>P.IVA {H(c.PartitaIVA)} - {H(c.EmailAddress)}</div></header>";
    }

    private static string Rows(IEnumerable<(string Description, decimal Qty, string UoM, decimal Price, decimal Discount, decimal Vat, decimal Taxable, decimal Tax, decimal Total)> items, bool prices = true)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (var row in items)
        {
            // Quantity, discount and VAT use N2 in the current culture, while amounts go through
            // Money with fixed Italian formatting. When prices is false, only the total column is
            // emitted, so it matches the shorter header below.
            stringBuilder.Append($"<tr><td>{H(row.Description)}</td><td>{row.Qty:N2}</td><td>{H(row.UoM)}</td>" + (prices ? $"<td>{Money(row.Price)}</td><td>{row.Discount:N2}%</td><td>{row.Vat:N2}%</td><td>{Money(row.Taxable)}</td><td>{Money(row.Total)}</td>" : $"<td>{Money(row.Total)}</td>") + "</tr>");
        }

        string headerCells = prices ? "<th>Descrizione</th><th>Q.tà</th><th>UM</th><th>Prezzo</th><th>Sc.</th><th>IVA</th><th>Imponibile</th><th>Totale</th>" : "<th>Descrizione</th><th>Q.tà</th><th>UM</th><th>Totale indicativo</th>";
        return $"<table><thead><tr>{headerCells}</tr></thead><tbody>{stringBuilder}</tbody></table>";
    }

    private static string Totals(decimal taxable, decimal vat, decimal expenses, decimal stamp, decimal rounding, decimal total)
    {
        // Every line prints even when zero. Quotes pass 0m for the stamp, so they show "Bollo 0,00
        // €".
        return $"<div class='totals'>Imponibile {Money(taxable)}<br>IVA {Money(vat)}<br>Spese {Money(expenses)}<br>Bollo {Money(stamp)}<br>Arrotondamento {Money(rounding)}<br><b>Totale {Money(total)}</b></div>";
    }

    private static string Page(string body)
    {
        // The negative top margin on .doc lifts the title block up beside the company header.
        // .totals serves both Totals and the statement summary, and .signatures is used only by
        // DDTs.
        return "<!doctype html><html><head><meta charset='utf-8'><style>@page{size:A4;margin:14mm}body{font:12px Segoe UI,Arial;color:#17212b}header{display:flex;gap:20px;border-bottom:2px solid #1f5d8f;padding-bottom:12px}.logo{width:130px;height:70px;object-fit:contain}.doc{text-align:right;margin:-65px 0 35px auto}section{margin:16px 0;line-height:1.5}table{width:100%;border-collapse:collapse;margin:16px 0}th{background:#1f5d8f;color:white}th,td{padding:7px;border:1px solid #cad2d9;text-align:right}th:first-child,td:first-child{text-align:left}.totals{margin-left:auto;width:260px;text-align:right;line-height:1.7}.signatures{display:flex;justify-content:space-between;margin-top:70px}.signatures span{width:40%;border-top:1px solid #333;padding-top:5px}</style></head><body>" + body + "</body></html>";
    }

    private static string H(string? value)
    {
        return System.Net.WebUtility.HtmlEncode(value ?? string.Empty);
    }

    private static string Nl(string? value)
    {
        // Encoding runs first so that the inserted <br> tags stay markup. Only \n is replaced, so
        // a \r from Windows line endings stays in the text.
        return H(value).Replace("\n", "<br>");
    }

    private static string Money(decimal x)
    {
        // Always uses Italian separators, whatever the thread culture: 1234.5m becomes "1.234,50
        // €".
        return x.ToString("N2", CultureInfo.GetCultureInfo("it-IT")) + " €";
    }

    private static string DocumentNumber(int? n, DateTime d)
    {
        // A numbered document prints its number in invariant form, such as "42". A draft with no
        // number prints "BOZZA-" followed by its date as yyyyMMdd.
        return n?.ToString(CultureInfo.InvariantCulture) ?? $"BOZZA-{d:yyyyMMdd}";
    }

    private static string Safe(string x)
    {
        // Replaces each character the platform rejects in file names with '_', keeping the length
        // unchanged; "A/B" becomes "A_B".
        return new string(x.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
    }
}
