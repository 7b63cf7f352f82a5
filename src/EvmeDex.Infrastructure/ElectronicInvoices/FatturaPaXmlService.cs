/*
 * Builds a FatturaPA XML file for one stored invoice or credit note, writes it to disk and marks
 * the invoice as exported. GenerateAsync loads the company and the invoice with its lines, payment
 * type, due dates, linked transport documents and origin invoice from one context, and checks them
 * with Validate. It then assembles the header and body elements and saves the file. Only after the
 * file is written does it set XmlGenerato on the same tracked invoice and save. The static helpers
 * give invariant-culture amounts, quantities, dates and codes, and strip signs for credit notes.
 */
using EvmeDex.Application.ElectronicInvoices;
using EvmeDex.Domain.Enums;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;
using System.Globalization;
using System.Xml.Linq;

namespace EvmeDex.Infrastructure.ElectronicInvoices;

public sealed class FatturaPaXmlService(IDbContextFactory<EvmeDexDbContext> factory) : IInvoiceXmlService
{
    /// <summary>
    /// Returns the absolute path of the written file. It throws InvalidOperationException when the
    /// invoice is missing or fails validation, and nothing is written or flagged in that case.
    /// </summary>
    public async Task<string> GenerateAsync(int invoiceId, string outputPath, CancellationToken ct = default)
    {
        await using var db = await factory.CreateDbContextAsync(ct);
        // The company is the row with the lowest IdAzienda, and FirstAsync throws if the table is
        // empty.
        var company = await db.Azienda.OrderBy(x => x.IdAzienda).FirstAsync(ct);
        var invoice = await db.Fatture.Include(x => x.Righe).Include(x => x.TipoPagamento).Include(x => x.Scadenze)
            .Include(x => x.Ddt).ThenInclude(x => x.Ddt)
            .Include(x => x.FatturaOrigine)
            .SingleOrDefaultAsync(x => x.IdFattura == invoiceId, ct) ?? throw new InvalidOperationException("Documento non trovato.");
        // Validation must run before the elements are built, because it guarantees that
        // invoice.Numero is set, which the `!` on the Numero element relies on.
        Validate(company, invoice);
        var isCredit = invoice.Tipo == TipoFattura.NotaCredito;
        XNamespace ns = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2";
        XNamespace ds = "http://www.w3.org/2000/09/xmldsig#";
        XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        // ProgressivoInvio pads the id to five digits, so id 42 becomes "00042". A blank
        // CodiceDestinatario becomes "0000000". A null child is ignored by LINQ to XML, so
        // PECDestinatario is left out when the client has no PEC.
        var trasmittente = new XElement("DatiTrasmissione",
            new XElement("IdTrasmittente", new XElement("IdPaese", company.CodiceNazione), new XElement("IdCodice", LettersAndDigits(company.PartitaIVA))),
            new XElement("ProgressivoInvio", invoice.IdFattura.ToString("D5", CultureInfo.InvariantCulture)),
            new XElement("FormatoTrasmissione", "FPR12"),
            new XElement("CodiceDestinatario", string.IsNullOrWhiteSpace(invoice.ClienteSnapshot.CodiceDestinatario) ? "0000000" : invoice.ClienteSnapshot.CodiceDestinatario),
            string.IsNullOrWhiteSpace(invoice.ClienteSnapshot.Pec) ? null : new XElement("PECDestinatario", invoice.ClienteSnapshot.Pec));
        var cedente = new XElement("CedentePrestatore",
            new XElement("DatiAnagrafici", new XElement("IdFiscaleIVA", new XElement("IdPaese", company.CodiceNazione), new XElement("IdCodice", LettersAndDigits(company.PartitaIVA))),
                new XElement("CodiceFiscale", company.CodiceFiscale),
                new XElement("Anagrafica", new XElement("Denominazione", company.RagioneSociale)),
                new XElement("RegimeFiscale", company.RegimeFiscale)),
            new XElement("Sede", new XElement("Indirizzo", company.Indirizzo), new XElement("CAP", company.CAP), new XElement("Comune", company.Comune),
                new XElement("Provincia", company.Provincia), new XElement("Nazione", company.CodiceNazione)));
        // IdFiscaleIVA appears only when the client has a VAT number, and CodiceFiscale only when
        // present. Validate ensures at least one of the two exists.
        var cliente = new XElement("DatiAnagrafici",
            !string.IsNullOrWhiteSpace(invoice.ClienteSnapshot.PartitaIva) ? new XElement("IdFiscaleIVA", new XElement("IdPaese", Country(invoice.ClienteSnapshot.Nazione)), new XElement("IdCodice", LettersAndDigits(invoice.ClienteSnapshot.PartitaIva))) : null,
            string.IsNullOrWhiteSpace(invoice.ClienteSnapshot.CodiceFiscale) ? null : new XElement("CodiceFiscale", invoice.ClienteSnapshot.CodiceFiscale),
            new XElement("Anagrafica", new XElement("Denominazione", invoice.ClienteSnapshot.RagioneSociale)));
        var committente = new XElement("CessionarioCommittente", cliente,
            new XElement("Sede", new XElement("Indirizzo", invoice.ClienteSnapshot.Indirizzo), new XElement("CAP", invoice.ClienteSnapshot.Cap),
                new XElement("Comune", invoice.ClienteSnapshot.Comune), string.IsNullOrWhiteSpace(invoice.ClienteSnapshot.Provincia) ? null : new XElement("Provincia", invoice.ClienteSnapshot.Provincia),
                new XElement("Nazione", Country(invoice.ClienteSnapshot.Nazione))));
        // TD04 marks a credit note and TD01 any other document. DatiBollo is emitted only for a
        // nonzero stamp, written as its absolute value.
        var generali = new XElement("DatiGeneraliDocumento", new XElement("TipoDocumento", isCredit ? "TD04" : "TD01"), new XElement("Divisa", "EUR"),
            new XElement("Data", Date(invoice.Data)), new XElement("Numero", invoice.Numero!.Value.ToString(CultureInfo.InvariantCulture)),
            Math.Abs(invoice.Bollo) > 0 ? new XElement("DatiBollo", new XElement("BolloVirtuale", "SI"), new XElement("ImportoBollo", Amount(Math.Abs(invoice.Bollo)))) : null,
            new XElement("ImportoTotaleDocumento", Amount(Fiscal(invoice.TotaleDocumento, isCredit))),
            string.IsNullOrWhiteSpace(invoice.Causale) ? null : new XElement("Causale", invoice.Causale));
        // The linked-invoice reference is added only for a credit note with an origin invoice.
        // Transport document references are added only for non-credit documents, and their
        // sequence of elements is flattened into DatiGenerali.
        var dati = new XElement("DatiGenerali", generali,
            isCredit && invoice.FatturaOrigine is not null ? new XElement("DatiFattureCollegate", new XElement("IdDocumento", invoice.FatturaOrigine.Numero!.Value.ToString(CultureInfo.InvariantCulture)), new XElement("Data", Date(invoice.FatturaOrigine.Data))) : null,
            isCredit ? null : invoice.Ddt.Select(x => new XElement("DatiDDT", new XElement("NumeroDDT", x.Ddt.Numero), new XElement("DataDDT", Date(x.Ddt.Data)))));
        // Detail lines follow Ordine, and a line can carry two discount elements, its own and the
        // global one. Summaries group lines by rate and nature, so one 22% line plus two 0% lines
        // with different natures yields three DatiRiepilogo blocks. Each block sums Imponibile and
        // Imposta.
        var righe = new XElement("DatiBeniServizi", invoice.Righe.OrderBy(x => x.Ordine).Select(x => new XElement("DettaglioLinee",
            new XElement("NumeroLinea", x.Ordine), new XElement("Descrizione", x.Descrizione), new XElement("Quantita", Qty(Fiscal(x.Quantita, isCredit))),
            string.IsNullOrWhiteSpace(x.UnitaMisura) ? null : new XElement("UnitaMisura", x.UnitaMisura),
            new XElement("PrezzoUnitario", Amount(Fiscal(x.PrezzoUnitario, isCredit))),
            x.ScontoPercentuale > 0 ? new XElement("ScontoMaggiorazione", new XElement("Tipo", "SC"), new XElement("Percentuale", Qty(x.ScontoPercentuale))) : null,
            // Imponibile includes the document's global discount, applied after the line's own.
            invoice.ScontoGlobalePercentuale > 0 ? new XElement("ScontoMaggiorazione", new XElement("Tipo", "SC"), new XElement("Percentuale", Qty(invoice.ScontoGlobalePercentuale))) : null,
            new XElement("PrezzoTotale", Amount(Fiscal(x.Imponibile, isCredit))), new XElement("AliquotaIVA", Qty(x.AliquotaIva)),
            x.AliquotaIva == 0 ? new XElement("Natura", x.NaturaIva) : null)),
            invoice.Righe.GroupBy(x => new { x.AliquotaIva, x.NaturaIva }).Select(g => new XElement("DatiRiepilogo", new XElement("AliquotaIVA", Qty(g.Key.AliquotaIva)),
                g.Key.AliquotaIva == 0 ? new XElement("Natura", g.Key.NaturaIva) : null,
                new XElement("ImponibileImporto", Amount(Fiscal(g.Sum(x => x.Imponibile), isCredit))),
                new XElement("Imposta", Amount(Fiscal(g.Sum(x => x.Imposta), isCredit))), new XElement("EsigibilitaIVA", "I"))));
        // The payment block is left out when there are no due dates. TP01 is used for more than
        // one installment and TP02 for a single one. The payment method falls back to MP05 when
        // the payment type has no code, and IBAN is added only if the company has one.
        var pagamento = invoice.Scadenze.Count == 0 ? null : new XElement("DatiPagamento",
                new XElement("CondizioniPagamento", invoice.Scadenze.Count > 1 ? "TP01" : "TP02"),
                invoice.Scadenze.OrderBy(x => x.NumeroRata).Select(x => new XElement("DettaglioPagamento", new XElement("ModalitaPagamento", invoice.TipoPagamento.CodicePagamentoFatturaElettronica ?? "MP05"),
                    new XElement("DataScadenzaPagamento", Date(x.DataScadenza)), new XElement("ImportoPagamento", Amount(Fiscal(x.Importo, isCredit))),
                    string.IsNullOrWhiteSpace(company.IBAN) ? null : new XElement("IBAN", company.IBAN))));
        // Only the root element is in the FatturaPA namespace, with prefix p. Its children are
        // created without a namespace, so they serialize unqualified.
        var doc = new XDocument(new XDeclaration("1.0", "utf-8", null), new XElement(ns + "FatturaElettronica",
            new XAttribute(XNamespace.Xmlns + "p", ns), new XAttribute(XNamespace.Xmlns + "ds", ds), new XAttribute(XNamespace.Xmlns + "xsi", xsi),
            new XAttribute("versione", "FPR12"),
            new XElement("FatturaElettronicaHeader", trasmittente, cedente, committente), new XElement("FatturaElettronicaBody", dati, righe, pagamento)));
        // A relative output path is resolved against the current directory, and any missing
        // folders are then created.
        var fullPath = Path.GetFullPath(outputPath);
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath)!);
        // File.Create overwrites an existing file. The stream is disposed before the database
        // update runs.
        await using (var stream = File.Create(fullPath))
        {
            await doc.SaveAsync(stream, SaveOptions.None, ct);
        }
        // If SaveChangesAsync fails here, the file already exists but the flag stays unset.
        invoice.XmlGenerato = true;
        await db.SaveChangesAsync(ct);
        return fullPath;
    }

    /// <summary>
    /// Collects every failed rule rather than stopping at the first one, then throws once with the
    /// messages joined by newlines.
    /// </summary>
    private static void Validate(EvmeDex.Domain.Entities.Azienda company, EvmeDex.Domain.Entities.Fattura invoice)
    {
        var errors = new List<string>();
        if (invoice.Stato != StatoFattura.Emessa || invoice.Numero is null) errors.Add("Il documento deve essere emesso.");
        if (invoice.Tipo == TipoFattura.NotaCredito && invoice.FatturaOrigine is null) errors.Add("La nota di credito deve riferirsi a una fattura.");
        if (string.IsNullOrWhiteSpace(company.PartitaIVA) || string.IsNullOrWhiteSpace(company.CodiceNazione) || string.IsNullOrWhiteSpace(company.RegimeFiscale))
            errors.Add("Completare Partita IVA, codice nazione e regime fiscale dell'azienda.");
        if (string.IsNullOrWhiteSpace(invoice.ClienteSnapshot.PartitaIva) && string.IsNullOrWhiteSpace(invoice.ClienteSnapshot.CodiceFiscale))
            errors.Add("Il cliente deve avere Partita IVA o codice fiscale.");
        if (invoice.Righe.Any(x => x.AliquotaIva == 0 && string.IsNullOrWhiteSpace(x.NaturaIva))) errors.Add("Indicare la natura IVA per tutte le righe a IVA zero.");
        if (errors.Count > 0) throw new InvalidOperationException(string.Join(Environment.NewLine, errors));
    }
    /// <summary>
    /// Credit-note values are made positive, so -100.50 becomes 100.50. Invoice values pass through
    /// unchanged, including negative ones.
    /// </summary>
    private static decimal Fiscal(decimal value, bool isCredit) => isCredit ? Math.Abs(value) : value;
    /// <summary>
    /// Always two decimals and no thousands separator, so 1234.5 becomes "1234.50".
    /// </summary>
    private static string Amount(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);
    /// <summary>
    /// Two to six decimals, so 22 becomes "22.00" and 0.125 becomes "0.125".
    /// </summary>
    private static string Qty(decimal value) => value.ToString("0.00####", CultureInfo.InvariantCulture);
    private static string Date(DateTime value) => value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    /// <summary>
    /// Keeps only letters and digits, so "IT-123 45" becomes "IT12345".
    /// </summary>
    private static string LettersAndDigits(string value) => new(value.Where(char.IsLetterOrDigit).ToArray());
    /// <summary>
    /// A blank value or any length other than two falls back to "IT", so "ITA" gives "IT" and "de"
    /// gives "DE".
    /// </summary>
    private static string Country(string? value) => string.IsNullOrWhiteSpace(value) ? "IT" : value.Length == 2 ? value.ToUpperInvariant() : "IT";
}
