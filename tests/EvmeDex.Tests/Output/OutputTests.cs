/*
 * Exercises the program's output end to end: HTML rendering of quotes, delivery notes, invoices,
 * credit notes and customer statements, FatturaPA XML export, SMTP email with a PDF attachment,
 * and downloading an update from a loopback HTTP server. The nested Data class builds real
 * services on a seeded test database with one customer and the BON3060 payment type, and creates
 * documents on demand. Fake SMTP and HTTP servers bind to free loopback ports. Each test checks
 * both the produced output and the flags written back to the database, such as XmlGenerato and
 * EmailInviata.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using EvmeDex.Application.Company;
using EvmeDex.Application.Contacts;
using EvmeDex.Application.DeliveryNotes;
using EvmeDex.Application.Documents;
using EvmeDex.Application.ElectronicInvoices;
using EvmeDex.Application.Email;
using EvmeDex.Application.Invoices;
using EvmeDex.Application.Output;
using EvmeDex.Application.Quotes;
using EvmeDex.Services;
using EvmeDex.Tests.Documents;
using EvmeDex.Tests.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;
using netDumbster.smtp;

namespace EvmeDex.Tests.Output;

public sealed class OutputTests
{
    [Fact]
    public async Task Html_of_quote_delivery_note_invoice_credit_note_and_statement()
    {
        await using var d = await Data.CreateAsync();
        var html = d.Get<IDocumentHtmlService>();
        var quote = await html.RenderAsync(DocumentOutputKind.Preventivo, await d.QuoteAsync());
        // A quote still in draft has no number, so its suggested file name uses BOZZA and today's
        // date; the recipient comes from the customer's email.
        Assert.Equal(($"Preventivo_BOZZA-{DateTime.Today:yyyyMMdd}.pdf", "cliente@example.com"), (quote.SuggestedFileName, quote.Recipient));
        Assert.Contains("<h1>PREVENTIVO</h1>", quote.Html);
        // Two rows' worth of Caldaia at 500 give 1,000 net; the asserted total includes the tax
        // and uses Italian formatting, a dot for thousands and a comma for decimals.
        Assert.Contains("<b>Totale 1.220,00 €</b>", quote.Html);
        Assert.Contains("Bonifico 30/60 giorni", quote.Html);

        var ddt = await d.Get<IDeliveryNoteService>().SaveAsync(new DeliveryNoteEditDto { IdArchivio = d.Archive, IdContatto = d.Contact, Causale = "Vendita", Righe = [new() { Descrizione = "Caldaia <A>", Quantita = 2 }] });
        await d.Get<IDeliveryNoteService>().IssueAsync(ddt.IdDdt);
        var note = await html.RenderAsync(DocumentOutputKind.Ddt, ddt.IdDdt);
        Assert.Equal(("DDT 1", DocumentOutputKind.Ddt, ddt.IdDdt), (note.Title, note.Kind, note.EntityId));
        Assert.Contains("Via Verdi 3, 10100 Torino (TO)", note.Html);
        // The angle brackets in the row description must come out HTML-encoded, so document text
        // cannot add markup to the page.
        Assert.Contains("Caldaia &lt;A&gt;", note.Html);
        Assert.Contains("<th>Totale indicativo</th>", note.Html);

        var invoiceId = await d.InvoiceAsync();
        var invoice = await html.RenderAsync(DocumentOutputKind.Fattura, invoiceId);
        Assert.Equal(("Fattura 1", "Fattura_1.pdf"), (invoice.Title, invoice.SuggestedFileName));
        // The BON3060 payment splits the 1,220.00 total into two instalments, the second due 60
        // days after today: 1,220 / 2 = 610.
        Assert.Contains($"Rata 2/2: {DateTime.Today.AddDays(60):dd/MM/yyyy} - 610,00 €", invoice.Html);
        var statement = await html.RenderAsync(DocumentOutputKind.SituazioneCliente, d.Contact, d.Archive);
        // The file name is Situazione_ plus the company name, which already ends in a dot, hence
        // the double dot before pdf; a statement carries no recipient.
        Assert.Equal(("Situazione_Rossi Impianti S.r.l..pdf", null), (statement.SuggestedFileName, statement.Recipient));
        Assert.Contains("<b>Fatturato 1.220,00 €</b><br>Pagato 0,00 €<br>Residuo 1.220,00 €", statement.Html);

        // The credit note takes number 2 after invoice 1, negates the total and refers back to
        // invoice 1 with its date.
        var credit = await html.RenderAsync(DocumentOutputKind.Fattura, await d.Get<IInvoiceService>().CreateCreditNoteAsync(invoiceId));
        Assert.Equal(("Nota di credito 2", "NotaCredito_2.pdf"), (credit.Title, credit.SuggestedFileName));
        Assert.Contains($"<b>Riferimenti:</b> Fattura 1 del {DateTime.Today:dd/MM/yyyy}", credit.Html);
        Assert.Contains("<b>Totale -1.220,00 €</b>", credit.Html);
        // Id 999 matches no contact, so the statement is refused with an error message instead of
        // rendering.
        var missing = await Assert.ThrowsAsync<InvalidOperationException>(() => html.RenderAsync(DocumentOutputKind.SituazioneCliente, 999));
        Assert.Equal("Cliente non trovato.", missing.Message);
    }

    [Fact]
    public async Task FatturaPa_xml_of_an_issued_invoice_and_its_credit_note_is_written_and_marked()
    {
        await using var d = await Data.CreateAsync();
        // Worked numbers: 2 × 500 = 1,000, the 10% row discount gives 900, the 5% global discount
        // gives 855 as PrezzoTotale, tax 188.10 (22% of 855) and a document total of 1,043.10.
        var invoiceId = await d.InvoiceAsync(d.Invoice().With(x => { x.ScontoGlobalePercentuale = 5; x.Righe[0].ScontoPercentuale = 10; }));
        var creditId = await d.Get<IInvoiceService>().CreateCreditNoteAsync(invoiceId);
        var xml = d.Get<IInvoiceXmlService>();
        var dir = Directory.CreateTempSubdirectory("evmedex-xml-").FullName;

        // The first target sits in a sub folder that does not exist yet, so generation has to
        // create it.
        var invoice = XDocument.Load(await xml.GenerateAsync(invoiceId, Path.Combine(dir, "sub", "IT01234567890_00001.xml"))).Root!;
        var credit = XDocument.Load(await xml.GenerateAsync(creditId, Path.Combine(dir, "nc.xml"))).Root!;

        string V(XElement root, string name) => root.Descendants(name).First().Value;
        Assert.Equal(("FatturaElettronica", "FPR12", "01234567890", "RF01"), (invoice.Name.LocalName, invoice.Attribute("versione")!.Value, V(invoice, "IdCodice"), V(invoice, "RegimeFiscale")));
        Assert.Equal(("TD01", "1", "1043.10", "TP01", 2), (V(invoice, "TipoDocumento"), V(invoice, "Numero"), V(invoice, "ImportoTotaleDocumento"), V(invoice, "CondizioniPagamento"), invoice.Descendants("DettaglioPagamento").Count()));
        Assert.Equal(("2.00", "500.00", "855.00", "188.10"), (V(invoice, "Quantita"), V(invoice, "PrezzoUnitario"), V(invoice, "PrezzoTotale"), V(invoice, "Imposta")));
        // Both discounts appear as SC entries, the row's 10 first and then the global 5.
        Assert.Equal(["SC 10.00", "SC 5.00"], invoice.Descendants("ScontoMaggiorazione").Select(x => V(x, "Tipo") + " " + V(x, "Percentuale")));
        // The credit note is TD04, refers back to document 1 in IdDocumento, keeps a positive
        // 1,043.10 total and a 2.00 quantity, and its first instalment is half the total: 1,043.10
        // / 2 = 521.55.
        Assert.Equal(("TD04", "2", "1043.10", "1", "2.00", "521.55"), (V(credit, "TipoDocumento"), V(credit, "Numero"), V(credit, "ImportoTotaleDocumento"), V(credit.Element("FatturaElettronicaBody")!, "IdDocumento"), V(credit, "Quantita"), V(credit, "ImportoPagamento")));
        await using var db = d.Services.CreateContext();
        // Every invoice, the credit note included, has XmlGenerato set after its XML is written.
        Assert.All(await db.Fatture.ToListAsync(), x => Assert.True(x.XmlGenerato));
    }

    [Fact]
    public async Task FatturaPa_xml_refuses_a_draft_with_every_message_and_writes_nothing()
    {
        await using var d = await Data.CreateAsync();
        var invoices = d.Get<IInvoiceService>();
        var draft = await invoices.SaveAsync(d.Invoice());
        var settings = d.Get<IAziendaSettingsService>();
        // A blank regime fiscale and the draft state give two validation errors, which come back
        // joined by new lines in a single exception.
        await settings.SaveAsync(await settings.GetAsync() with { RegimeFiscale = " " });
        var path = Path.Combine(Directory.CreateTempSubdirectory("evmedex-xml-").FullName, "bozza.xml");

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => d.Get<IInvoiceXmlService>().GenerateAsync(draft.IdFattura, path));

        Assert.Equal(["Il documento deve essere emesso.", "Completare Partita IVA, codice nazione e regime fiscale dell'azienda."], error.Message.Split(Environment.NewLine));
        // On refusal no file is written and the draft's XmlGenerato flag stays false.
        Assert.False(File.Exists(path));
        Assert.False((await invoices.SearchAsync(d.Archive, "")).Single().XmlGenerato);
    }

    [Fact]
    public async Task Email_sends_the_pdf_through_smtp_and_marks_an_invoice_not_a_quote()
    {
        await using var d = await Data.CreateAsync();
        using var smtp = await d.SmtpAsync(ssl: true);
        var quote = await d.Get<IDocumentHtmlService>().RenderAsync(DocumentOutputKind.Preventivo, await d.QuoteAsync());
        var invoice = await d.Get<IDocumentHtmlService>().RenderAsync(DocumentOutputKind.Fattura, await d.InvoiceAsync());
        // The quote and the invoice both get id 1 in their own tables, so marking a document as
        // emailed must tell them apart by Kind and not by id alone.
        Assert.Equal(quote.EntityId, invoice.EntityId);
        // SSL on a port other than 465 needs STARTTLS, which the plain-text server does not offer.
        await Assert.ThrowsAsync<NotSupportedException>(() => d.Get<IDocumentEmailSender>().SendAsync(d.Message(invoice)));
        var settings = d.Get<IAziendaSettingsService>();
        // With SSL turned off the plain connection to the fake server succeeds.
        await settings.SaveAsync(await settings.GetAsync() with { EmailSMTPSSL = false });

        await d.Get<IDocumentEmailSender>().SendAsync(d.Message(quote));
        // Sending the quote must not set EmailInviata on the invoice that shares its id.
        Assert.False(await d.EmailSentAsync(invoice.EntityId));
        await d.Get<IDocumentEmailSender>().SendAsync(d.Message(invoice));
        Assert.True(await d.EmailSentAsync(invoice.EntityId));

        // Exactly two mails arrived, so the failed SSL attempt delivered nothing.
        Assert.Equal(2, smtp.ReceivedEmailCount);
        // The raw received text is parsed back into a MIME message to check sender, recipient and
        // the single attachment.
        var mail = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(smtp.ReceivedEmail.Single(x => x.Data.Contains("Subject: Fattura 1")).Data)));
        Assert.Equal(("amministrazione@example.com", "cliente@example.com"), (mail.From.Mailboxes.Single().Address, mail.To.Mailboxes.Single().Address));
        var pdf = Assert.IsType<MimePart>(Assert.Single(mail.Attachments));
        using var content = new MemoryStream();
        await pdf.Content.DecodeToAsync(content);
        // The attachment keeps the suggested file name and exactly the bytes Data.Message wrote.
        Assert.Equal(("Fattura_1.pdf", "%PDF-1.4 Fattura 1"), (pdf.FileName, Encoding.ASCII.GetString(content.ToArray())));
    }

    /// <summary>
    /// The first case has an existing PDF but an address without @; the second a valid address but
    /// a path pointing to no file. Either way nothing reaches the server and the invoice stays
    /// unmarked.
    /// </summary>
    [Theory]
    [InlineData("cliente.example.com", true, "Indicare un destinatario email valido.")]
    [InlineData("cliente@example.com", false, "Allegato PDF non trovato.")]
    public async Task Email_refuses_a_bad_recipient_or_missing_pdf_and_sends_nothing(string recipient, bool pdf, string message)
    {
        await using var d = await Data.CreateAsync();
        using var smtp = await d.SmtpAsync();
        var invoice = await d.Get<IDocumentHtmlService>().RenderAsync(DocumentOutputKind.Fattura, await d.InvoiceAsync());
        var request = d.Message(invoice);
        request.Recipient = recipient;
        if (!pdf) request.PdfPath += ".mancante";

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => d.Get<IDocumentEmailSender>().SendAsync(request));

        Assert.Equal(message, error.Message);
        Assert.Equal(0, smtp.ReceivedEmailCount);
        Assert.False(await d.EmailSentAsync(invoice.EntityId));
    }

    [Fact]
    public async Task Update_is_downloaded_from_a_loopback_server_and_checked()
    {
        // 100,000 bytes, served in 16 KiB chunks, give the client several reads and so several
        // progress reports.
        var setup = Encoding.ASCII.GetBytes(new string('x', 100_000));
        using var server = Serve(setup, out var url);
        // The manifest carries the lowercase hex SHA-256 of the body and its exact length, so both
        // checks pass.
        var manifest = Manifest(url, Convert.ToHexString(SHA256.HashData(setup)).ToLowerInvariant(), setup.Length);
        var progress = new Steps();
        try
        {
            var path = await new UpdateService().DownloadAsync(manifest, progress);
            // The setup lands in a folder named after the manifest's FileVersion and keeps the
            // setup's file name.
            Assert.Equal(("SetupEvmeDex.exe", manifest.FileVersion), (Path.GetFileName(path), Path.GetFileName(Path.GetDirectoryName(path))));
            Assert.Equal(setup, await File.ReadAllBytesAsync(path));
            Assert.Equal(100, progress[^1]);
            // Progress must end at 100, have more than two reports, and never decrease between
            // consecutive reports.
            Assert.True(progress.Count > 2 && progress.Zip(progress.Skip(1)).All(x => x.First <= x.Second));
        }
        finally { Clean(manifest); }
    }

    /// <summary>
    /// A hash of 00 or an empty hash fails verification; a size one byte short of the 100,000
    /// served fails the size check. With a size of 0 and a wrong hash, the hash failure is what
    /// gets reported.
    /// </summary>
    [Theory]
    [InlineData("00", 0, "Verifica SHA-256 non superata.")]
    [InlineData(null, 99_999, "Dimensione del setup non valida.")]
    [InlineData("", 0, "Verifica SHA-256 non superata.")]
    public async Task Update_download_refuses_a_wrong_hash_or_size(string? sha, long size, string message)
    {
        var setup = Encoding.ASCII.GetBytes(new string('x', 100_000));
        using var server = Serve(setup, out var url);
        // When sha is null the real hash is used, in uppercase hex, and the expected failure is
        // the size.
        var manifest = Manifest(url, sha ?? Convert.ToHexString(SHA256.HashData(setup)), size);
        try
        {
            var error = await Assert.ThrowsAsync<InvalidDataException>(() => new UpdateService().DownloadAsync(manifest));
            Assert.Equal(message, error.Message);
        }
        finally { Clean(manifest); }
    }

    /// <summary>
    /// Records every reported progress value in order, so the test can inspect the whole sequence.
    /// </summary>
    private sealed class Steps : List<double>, IProgress<double> { public void Report(double value) => Add(value); }

    /// <summary>
    /// A random FileVersion gives each run its own download folder, which Clean removes afterwards.
    /// </summary>
    private static UpdateManifest Manifest(string url, string sha, long size) =>
        new() { Product = "EvmeDex", FileVersion = "99.0.0." + Random.Shared.Next(1, 60000), DownloadUrl = url, Sha256 = sha, FileSizeBytes = size };

    private static void Clean(UpdateManifest manifest)
    {
        // The download folder is local application data, then the product's Updates folder, then
        // the manifest's FileVersion.
        var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvmeDex", "Updates", manifest.FileVersion);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    /// <summary>A loopback HTTP server that answers every request with the given bytes.</summary>
    private static HttpListener Serve(byte[] body, out string url)
    {
        url = $"http://127.0.0.1:{FreePort()}/setup/SetupEvmeDex.exe";
        var listener = new HttpListener();
        // The listener prefix is the URL up to and including its last slash, so it covers the
        // setup path.
        listener.Prefixes.Add(url[..(url.LastIndexOf('/') + 1)]);
        listener.Start();
        // The serving loop runs in the background without being awaited and ends once the listener
        // stops.
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                try
                {
                    // Exceptions are swallowed only after the listener has stopped, which also
                    // ends the loop.
                    var context = await listener.GetContextAsync();
                    context.Response.ContentLength64 = body.Length;
                    // The full Content-Length is declared first, then the body goes out in
                    // 16,384-byte chunks, so the client can report progress against a known size.
                    for (var i = 0; i < body.Length; i += 16_384) await context.Response.OutputStream.WriteAsync(body.AsMemory(i, Math.Min(16_384, body.Length - i)));
                    context.Response.Close();
                }
                catch (Exception) when (!listener.IsListening) { }
            }
        });
        return listener;
    }

    private static int FreePort()
    {
        // Binding to port 0 lets the operating system pick a free port; the probe is stopped at
        // once so the caller can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>The program's services on a seeded database, with one customer and the documents the output jobs print.</summary>
    private sealed class Data : IAsyncDisposable
    {
        public required ServiceProvider Services { get; init; }
        public int Archive { get; private init; }
        public int Contact { get; private init; }
        public int Payment { get; private init; }
        /// <summary>
        /// Temporary folder for the fake PDF files that Message writes.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("evmedex-pdf-").FullName;

        public static async Task<Data> CreateAsync()
        {
            var services = await TestDatabase.CreateServicesAsync();
            var contact = await services.GetRequiredService<IContactService>().SaveAsync(new ContactEditDto { RagioneSociale = "Rossi Impianti S.r.l.", PartitaIva = "09876543210", Indirizzo = "Via Verdi 3", Cap = "10100", Comune = "Torino", Provincia = "TO", Email = "cliente@example.com" });
            await using var db = services.CreateContext();
            // The seeded database must hold exactly one archive and a BON3060 payment type, or
            // SingleAsync throws.
            return new Data { Services = services, Contact = contact.IdContatto, Archive = (await db.Archivi.SingleAsync()).IdArchivio, Payment = (await db.TipiPagamento.SingleAsync(x => x.Codice == "BON3060")).IdTipoPagamento };
        }

        public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

        private static List<DocumentRowDto> Rows() => [new() { Descrizione = "Caldaia", Quantita = 2, PrezzoUnitario = 500m }];

        /// <summary>
        /// Saves a draft quote without issuing it, so it has no number.
        /// </summary>
        public async Task<int> QuoteAsync() => (await Get<IQuoteService>().SaveAsync(new QuoteEditDto { IdArchivio = Archive, IdContatto = Contact, IdTipoPagamento = Payment, Oggetto = "Impianto", Righe = Rows() })).IdPreventivo;

        public InvoiceEditDto Invoice() => new() { IdArchivio = Archive, IdContatto = Contact, IdTipoPagamento = Payment, Oggetto = "Impianto", Righe = Rows() };

        public async Task<int> InvoiceAsync(InvoiceEditDto? dto = null)
        {
            // Saves then issues, so the returned invoice already has its number.
            var id = (await Get<IInvoiceService>().SaveAsync(dto ?? Invoice())).IdFattura;
            await Get<IInvoiceService>().IssueAsync(id);
            return id;
        }

        /// <summary>Starts a fake plain-text SMTP server on a free loopback port and points the company settings at it.</summary>
        public async Task<SimpleSmtpServer> SmtpAsync(bool ssl = false)
        {
            var server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();
            var settings = Get<IAziendaSettingsService>();
            // The with expression copies the current settings, changing only server, port and SSL
            // flag.
            await settings.SaveAsync(await settings.GetAsync() with { EmailSMTPServer = "127.0.0.1", EmailSMTPPort = server.Configuration.Port, EmailSMTPSSL = ssl });
            return server;
        }

        /// <summary>The message as the compose window fills it, with a PDF written under the suggested name.</summary>
        public EmailMessageDto Message(RenderedDocument document)
        {
            var pdf = Path.Combine(_folder, document.SuggestedFileName);
            // The fake PDF is text starting with the PDF header followed by the title, which the
            // email test reads back from the attachment.
            File.WriteAllText(pdf, "%PDF-1.4 " + document.Title);
            // A null recipient becomes an empty string, as for a customer statement.
            return new() { Recipient = document.Recipient ?? "", Subject = document.Title, Body = "In allegato " + document.Title, PdfPath = pdf, Kind = document.Kind, EntityId = document.EntityId };
        }

        public async Task<bool> EmailSentAsync(int invoiceId)
        {
            await using var db = Services.CreateContext();
            // SingleAsync throws if no invoice has this id.
            return await db.Fatture.Where(x => x.IdFattura == invoiceId).Select(x => x.EmailInviata).SingleAsync();
        }

        public ValueTask DisposeAsync() => Services.DisposeAsync();
    }
}
