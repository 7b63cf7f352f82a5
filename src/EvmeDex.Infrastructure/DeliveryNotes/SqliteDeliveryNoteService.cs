/*
 * Stores delivery notes and moves them through draft, issued and cancelled states, and turns a set
 * of issued notes into one invoice. Each public method opens its own short-lived context from the
 * factory. SaveAsync edits drafts only. IssueAsync assigns the number through Next inside a
 * transaction. CreateInvoiceAsync copies note rows into invoice rows, gets totals from the
 * calculation service, and links the notes to the new invoice.
 */
using EvmeDex.Application.DeliveryNotes;
using EvmeDex.Application.Documents;
using EvmeDex.Application.Licensing;
using EvmeDex.Domain.Entities;
using EvmeDex.Domain.Enums;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.DeliveryNotes;

/// <summary>
/// Keeps no state between calls: every operation creates and disposes its own context, so entities
/// are never shared across methods.
/// </summary>
public sealed class SqliteDeliveryNoteService(IDbContextFactory<EvmeDexDbContext> factory, IDocumentCalculationService calculations, ICommercialUsagePolicy usagePolicy) : IDeliveryNoteService
{
/// <summary>
/// Search matches the company name or the note number as text, so "12" also finds 112 and 120;
/// drafts have no number and match by name only. Newest date comes first, then the highest number.
/// The count is of linked invoices that are not cancelled.
/// </summary>
public async Task<IReadOnlyList<DeliveryNoteListItem>> SearchAsync(int archiveId, string? search, StatoDdt? state = null, CancellationToken ct = default){await using var db=await factory.CreateDbContextAsync(ct);var q=db.Ddt.AsNoTracking().Where(x=>x.IdArchivio==archiveId);if(state is not null)q=q.Where(x=>x.Stato==state);if(!string.IsNullOrWhiteSpace(search)){var s=search.Trim();q=q.Where(x=>x.Contatto.RagioneSociale.Contains(s)||(x.Numero!=null&&x.Numero.ToString()!.Contains(s)));}return await q.OrderByDescending(x=>x.Data).ThenByDescending(x=>x.Numero).Select(x=>new DeliveryNoteListItem(x.IdDdt,x.IdContatto,x.Numero,x.Data,x.Contatto.RagioneSociale,x.Destinazione,x.Causale,x.Stato,x.Fatture.Count(f=>f.Fattura.Stato!=StatoFattura.Annullata),x.IdPreventivoOrigine)).ToListAsync(ct);}
/// <summary>
/// Returns null for an unknown id. Rows are loaded here so ToDto can sort them by Ordine.
/// </summary>
public async Task<DeliveryNoteEditDto?> GetAsync(int id, CancellationToken ct = default){await using var db=await factory.CreateDbContextAsync(ct);var x=await db.Ddt.AsNoTracking().Include(v=>v.Righe).SingleOrDefaultAsync(v=>v.IdDdt==id,ct);return x is null?null:ToDto(x);}
/// <summary>
/// Id 0 inserts a new note; any other id must be an existing draft. Its old rows are removed and
/// rebuilt from the DTO with Ordine renumbered 1, 2, 3 in list order, so client-sent Ordine values
/// are ignored. Apply also refreshes the customer snapshot on every save.
/// </summary>
public async Task<DeliveryNoteEditDto> SaveAsync(DeliveryNoteEditDto dto, CancellationToken ct = default){Validate(dto);await using var db=await factory.CreateDbContextAsync(ct);var c=await db.Contatti.FindAsync([dto.IdContatto],ct)??throw new InvalidOperationException("Cliente non trovato.");Ddt x;if(dto.IdDdt==0){x=new Ddt();db.Ddt.Add(x);}else{x=await db.Ddt.Include(v=>v.Righe).SingleOrDefaultAsync(v=>v.IdDdt==dto.IdDdt,ct)??throw new InvalidOperationException("DDT non trovato.");if(x.Stato!=StatoDdt.Bozza)throw new InvalidOperationException("Solo un DDT in bozza è modificabile.");db.RigheDdt.RemoveRange(x.Righe);}Apply(dto,c,x);x.Righe=dto.Righe.Select((r,i)=>new RigaDdt{IdAliquotaIva=r.IdAliquotaIva,Ordine=i+1,Descrizione=r.Descrizione.Trim(),Quantita=r.Quantita,UnitaMisura=r.UnitaMisura,PrezzoUnitario=r.PrezzoUnitario,ScontoPercentuale=r.ScontoPercentuale,AliquotaIva=r.AliquotaIva,TotaleIndicativo=r.TotaleIndicativo,IdRigaPreventivoOrigine=r.IdRigaPreventivoOrigine}).ToList();await db.SaveChangesAsync(ct);return ToDto(x);}
/// <summary>
/// The draft must have rows and a destination address. Because Apply fills a blank address from the
/// customer, this check only fails when the customer has none either. The number from Next and the
/// state change are saved and committed together.
/// </summary>
public async Task IssueAsync(int id, CancellationToken ct = default){await using var db=await factory.CreateDbContextAsync(ct);await using var tx=await db.Database.BeginTransactionAsync(ct);var x=await db.Ddt.Include(v=>v.Righe).SingleOrDefaultAsync(v=>v.IdDdt==id,ct)??throw new InvalidOperationException("DDT non trovato.");if(x.Stato!=StatoDdt.Bozza)throw new InvalidOperationException("Il DDT non è in bozza.");if(x.Righe.Count==0||string.IsNullOrWhiteSpace(x.IndirizzoDestinazione))throw new InvalidOperationException("Indicare destinazione e almeno una riga.");x.Numero=await Next(db,x.IdArchivio,TipoDocumento.Ddt,x.Sezionale,ct);x.Stato=StatoDdt.Emesso;await db.SaveChangesAsync(ct);await tx.CommitAsync(ct);}
/// <summary>
/// Only issued notes can be cancelled, and none of their linked invoices may still be active. The
/// assigned number is kept on the cancelled note.
/// </summary>
public async Task CancelAsync(int id, CancellationToken ct = default){await using var db=await factory.CreateDbContextAsync(ct);var x=await db.Ddt.Include(v=>v.Fatture).ThenInclude(v=>v.Fattura).SingleOrDefaultAsync(v=>v.IdDdt==id,ct)??throw new InvalidOperationException("DDT non trovato.");if(x.Stato!=StatoDdt.Emesso)throw new InvalidOperationException("Solo un DDT emesso può essere annullato.");if(x.Fatture.Any(f=>f.Fattura.Stato!=StatoFattura.Annullata))throw new InvalidOperationException("Il DDT è collegato a una fattura emessa e non può essere annullato.");x.Stato=StatoDdt.Annullato;await db.SaveChangesAsync(ct);}
/// <summary>
/// Only drafts, which never received a number, can be deleted.
/// </summary>
public async Task DeleteAsync(int id, CancellationToken ct = default){await using var db=await factory.CreateDbContextAsync(ct);var x=await db.Ddt.FindAsync([id],ct)??throw new InvalidOperationException("DDT non trovato.");if(x.Stato!=StatoDdt.Bozza)throw new InvalidOperationException("È possibile eliminare soltanto una bozza.");db.Ddt.Remove(x);await db.SaveChangesAsync(ct);}
/// <summary>
/// The count check also rejects unknown ids, and duplicate ids too, since the query returns each
/// note once. The customer's default payment type wins; the argument is used only when that default
/// is null. Rows are concatenated note by note, each in Ordine order, and renumbered, so notes with
/// 2 and 3 rows give invoice rows 1 to 5. A missing price or discount becomes 0, and a missing rate
/// becomes 22. The invoice is dated today and gets no number here.
/// </summary>
public async Task<int> CreateInvoiceAsync(IReadOnlyCollection<int> ids, int paymentTypeId, CancellationToken ct = default){if(ids.Count==0)throw new InvalidOperationException("Selezionare almeno un DDT.");await using var db=await factory.CreateDbContextAsync(ct);await using var tx=await db.Database.BeginTransactionAsync(ct);var notes=await db.Ddt.Include(x=>x.Righe).ThenInclude(x=>x.AliquotaIvaAnagrafica).Include(x=>x.Fatture).ThenInclude(x=>x.Fattura).Where(x=>ids.Contains(x.IdDdt)).ToListAsync(ct);if(notes.Count!=ids.Count||notes.Any(x=>x.Stato!=StatoDdt.Emesso)||notes.Select(x=>x.IdContatto).Distinct().Count()!=1||notes.Any(x=>x.Fatture.Any(f=>f.Fattura.Stato!=StatoFattura.Annullata)))throw new InvalidOperationException("I DDT devono essere emessi, non fatturati e dello stesso cliente.");var first=notes[0];paymentTypeId=await db.Contatti.Where(x=>x.IdContatto==first.IdContatto).Select(x=>x.IdTipoPagamentoPredefinito).SingleAsync(ct)??paymentTypeId;var rows=notes.SelectMany(x=>x.Righe.OrderBy(r=>r.Ordine)).Select((r,i)=>new DocumentRowDto{IdAliquotaIva=r.IdAliquotaIva,Ordine=i+1,Descrizione=r.Descrizione,Quantita=r.Quantita,UnitaMisura=r.UnitaMisura,PrezzoUnitario=r.PrezzoUnitario??0,ScontoPercentuale=r.ScontoPercentuale??0,AliquotaIva=r.AliquotaIva??22,NaturaIva=r.AliquotaIvaAnagrafica?.Natura,Id=r.IdRigaDdt}).ToList();var totals=calculations.Calculate(rows,0,0,0,0);var inv=new Fattura{IdArchivio=first.IdArchivio,IdContatto=first.IdContatto,IdTipoPagamento=paymentTypeId,Data=DateTime.Today,ClienteSnapshot=Copy(first.ClienteSnapshot),TotaleLordo=totals.TotaleLordo,TotaleSconti=totals.TotaleSconti,TotaleImponibile=totals.TotaleImponibile,TotaleIva=totals.TotaleIva,TotaleDocumento=totals.TotaleDocumento,Righe=rows.Select(r=>new RigaFattura{IdAliquotaIva=r.IdAliquotaIva,Ordine=r.Ordine,Descrizione=r.Descrizione,Quantita=r.Quantita,UnitaMisura=r.UnitaMisura,PrezzoUnitario=r.PrezzoUnitario,ScontoPercentuale=r.ScontoPercentuale,AliquotaIva=r.AliquotaIva,NaturaIva=r.NaturaIva,Imponibile=r.Imponibile,Imposta=r.Imposta,Totale=r.Totale,IdRigaDdtOrigine=r.Id}).ToList(),Ddt=notes.Select(x=>new FatturaDdt{Ddt=x}).ToList()};db.Fatture.Add(inv);await db.SaveChangesAsync(ct);await tx.CommitAsync(ct);return inv.IdFattura;}
/// <summary>
/// Archive and customer ids must be positive. There must be at least one row, and every row needs a
/// description and a quantity above zero.
/// </summary>
private static void Validate(DeliveryNoteEditDto x){if(x.IdArchivio<=0||x.IdContatto<=0)throw new InvalidOperationException("Archivio e cliente sono obbligatori.");if(x.Righe.Count==0||x.Righe.Any(r=>string.IsNullOrWhiteSpace(r.Descrizione)||r.Quantita<=0))throw new InvalidOperationException("Inserire almeno una riga valida.");}
/// <summary>
/// Copies header fields and normalises the section, so " b1 " is stored as "B1" and shares a
/// counter with "B1". The snapshot freezes the customer's current data on the note. A blank
/// destination address takes the customer's whole address.
/// </summary>
private static void Apply(DeliveryNoteEditDto d,Contatto c,Ddt x){x.IdArchivio=d.IdArchivio;x.IdContatto=d.IdContatto;x.IdPreventivoOrigine=d.IdPreventivoOrigine;x.Sezionale=d.Sezionale.Trim().ToUpperInvariant();x.Data=d.Data.Date;x.Causale=d.Causale;x.Destinazione=d.Destinazione;x.AspettoEsteriore=d.AspettoEsteriore;x.NumeroColli=d.NumeroColli;x.Peso=d.Peso;x.UnitaPeso=d.UnitaPeso;x.Porto=d.Porto;x.Vettore=d.Vettore;x.DataInizioTrasporto=d.DataInizioTrasporto;x.OraInizioTrasporto=d.OraInizioTrasporto;x.IndirizzoDestinazione=d.IndirizzoDestinazione;x.CapDestinazione=d.CapDestinazione;x.ComuneDestinazione=d.ComuneDestinazione;x.ProvinciaDestinazione=d.ProvinciaDestinazione;x.NazioneDestinazione=d.NazioneDestinazione;x.Note=d.Note;x.ClienteSnapshot=new ClienteSnapshot{RagioneSociale=c.RagioneSociale,Nome=c.Nome,Cognome=c.Cognome,Indirizzo=c.Indirizzo,Cap=c.Cap,Comune=c.Comune,Provincia=c.Provincia,Nazione=c.Nazione,PartitaIva=c.PartitaIva,CodiceFiscale=c.CodiceFiscale,CodiceDestinatario=c.CodiceDestinatario,Pec=c.Pec,Email=c.Email};if(string.IsNullOrWhiteSpace(x.IndirizzoDestinazione)){x.IndirizzoDestinazione=c.Indirizzo;x.CapDestinazione=c.Cap;x.ComuneDestinazione=c.Comune;x.ProvinciaDestinazione=c.Provincia;x.NazioneDestinazione=c.Nazione;}}
/// <summary>
/// Maps the entity back to the edit DTO with rows sorted by Ordine. The customer snapshot is not
/// part of the DTO.
/// </summary>
private static DeliveryNoteEditDto ToDto(Ddt x)=>new(){IdDdt=x.IdDdt,IdArchivio=x.IdArchivio,IdContatto=x.IdContatto,IdPreventivoOrigine=x.IdPreventivoOrigine,Numero=x.Numero,Sezionale=x.Sezionale,Data=x.Data,Stato=x.Stato,Causale=x.Causale,Destinazione=x.Destinazione,AspettoEsteriore=x.AspettoEsteriore,NumeroColli=x.NumeroColli,Peso=x.Peso,UnitaPeso=x.UnitaPeso,Porto=x.Porto,Vettore=x.Vettore,DataInizioTrasporto=x.DataInizioTrasporto,OraInizioTrasporto=x.OraInizioTrasporto,IndirizzoDestinazione=x.IndirizzoDestinazione,CapDestinazione=x.CapDestinazione,ComuneDestinazione=x.ComuneDestinazione,ProvinciaDestinazione=x.ProvinciaDestinazione,NazioneDestinazione=x.NazioneDestinazione,Note=x.Note,Righe=x.Righe.OrderBy(r=>r.Ordine).Select(r=>new DeliveryNoteRowDto{IdRigaDdt=r.IdRigaDdt,IdAliquotaIva=r.IdAliquotaIva,Ordine=r.Ordine,Descrizione=r.Descrizione,Quantita=r.Quantita,UnitaMisura=r.UnitaMisura,PrezzoUnitario=r.PrezzoUnitario,ScontoPercentuale=r.ScontoPercentuale,AliquotaIva=r.AliquotaIva,TotaleIndicativo=r.TotaleIndicativo,IdRigaPreventivoOrigine=r.IdRigaPreventivoOrigine}).ToList()};
/// <summary>
/// Builds a separate snapshot object, so the invoice does not reference the note's instance.
/// </summary>
private static ClienteSnapshot Copy(ClienteSnapshot x)=>new(){RagioneSociale=x.RagioneSociale,Nome=x.Nome,Cognome=x.Cognome,Indirizzo=x.Indirizzo,Cap=x.Cap,Comune=x.Comune,Provincia=x.Provincia,Nazione=x.Nazione,PartitaIva=x.PartitaIva,CodiceFiscale=x.CodiceFiscale,CodiceDestinatario=x.CodiceDestinatario,Pec=x.Pec,Email=x.Email};
/// <summary>
/// The usage policy runs before the counter is read, so if it throws, no number is consumed.
/// Counters are keyed by archive, document type and section, and a missing one is created. A
/// counter at 41 hands out 42. Nothing is saved here; the caller's SaveChangesAsync inside its
/// transaction persists the counter together with the note.
/// </summary>
private async Task<int> Next(EvmeDexDbContext db,int archive,TipoDocumento type,string? section,CancellationToken ct){await usagePolicy.EnsureCanIssueAsync(type,ct);var n=await db.NumeratoriDocumento.SingleOrDefaultAsync(x=>x.IdArchivio==archive&&x.TipoDocumento==type&&x.Sezionale==section,ct);if(n is null){n=new NumeratoreDocumento{IdArchivio=archive,TipoDocumento=type,Sezionale=section};db.NumeratoriDocumento.Add(n);}n.UltimoNumero++;n.Versione++;return n.UltimoNumero;}
}
