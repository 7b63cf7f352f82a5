using EvmeDex.Domain.Enums;

using System.ComponentModel;

namespace EvmeDex.Application.DeliveryNotes;

/// <summary>
/// Voce della lista DDT, con opzione di selezione multipla per la fatturazione.
/// </summary>
/// <param name="IdDdt">Identificativo del DDT.</param>
/// <param name="IdContatto">Cliente/destinatario merce.</param>
/// <param name="Numero">Numero assegnato al documento.</param>
/// <param name="Data">Data documento.</param>
/// <param name="Cliente">Ragione sociale cliente.</param>
/// <param name="Destinazione">Destinazione merce sintesi.</param>
/// <param name="Causale">Causale vendita.</param>
/// <param name="Stato">Stato del DDT.</param>
/// <param name="FattureCollegate">Numero fatture che includono il DDT.</param>
/// <param name="IdPreventivoOrigine">Preventivo di origine, se presente.</param>
public sealed record DeliveryNoteListItem(
    int IdDdt,
    int IdContatto,
    int? Numero,
    DateTime Data,
    string Cliente,
    string? Destinazione,
    string? Causale,
    StatoDdt Stato,
    int FattureCollegate,
    int? IdPreventivoOrigine) : INotifyPropertyChanged
{
    /// <summary>
    /// Backing field for the selection flag. The flag lives outside the positional parameters, so
    /// record equality (Equals and GetHashCode below) never takes it into account, though the
    /// generated ToString shows it, and a `with` expression copies it along with the handlers.
    /// Two items that differ only in selection still compare equal.
    /// </summary>
    private bool selezionato;

    /// <summary>
    /// Indica se il DDT è selezionato per generare una fattura.
    /// </summary>
    public bool Selezionato
    {
        // Returns the current flag. A new instance starts unselected, because the field defaults
        // to false.
        get => selezionato;
        // The setter is the single point where the flag changes, so every change that should be
        // visible to bindings has to go through here rather than through the field.
        set
        {
            // Assigning the value the property already holds does nothing and raises no event.
            // This keeps a binding that writes back the same value from triggering a change
            // notification loop.
            if (selezionato == value)
                return;

            // Stores the value before raising the event, so handlers that read Selezionato see the
            // new state.
            selezionato = value;
            // Raised only for Selezionato, the one mutable member. The positional properties are
            // init-only and never notify, so a list that has to show a changed status or number
            // must be rebuilt.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selezionato)));
        }
    }

    /// <summary>
    /// Evento INotifyPropertyChanged per binding WPF.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Equality over the positional members only: the selection flag and the attached handlers
    /// change while WPF's selection holds the item, so they must not change its hash.
    /// </summary>
    public bool Equals(DeliveryNoteListItem? other) => other is not null && Key.Equals(other.Key);

    public override int GetHashCode() => Key.GetHashCode();

    private (int, int, int?, DateTime, string, string?, string?, StatoDdt, int, int?) Key
        => (IdDdt, IdContatto, Numero, Data, Cliente, Destinazione, Causale, Stato, FattureCollegate, IdPreventivoOrigine);
}

/// <summary>
/// Riga editabile di un DDT.
/// </summary>
public sealed class DeliveryNoteRowDto
{
    /// <summary>
    /// Identificativo riga DDT.
    /// </summary>
    public int IdRigaDdt { get; set; }

    /// <summary>
    /// Descrizione riga.
    /// </summary>
    public string Descrizione { get; set; } = string.Empty;

    /// <summary>
    /// Quantità della riga.
    /// </summary>
    public decimal Quantita { get; set; } = 1m;

    /// <summary>
    /// Unità di misura.
    /// </summary>
    public string UnitaMisura { get; set; } = "pz";

    /// <summary>
    /// Aliquota IVA associata alla riga.
    /// </summary>
    public int? IdAliquotaIva { get; set; }

    /// <summary>
    /// Ordine di visualizzazione.
    /// </summary>
    public int Ordine { get; set; }

    /// <summary>
    /// Prezzo unitario informativo.
    /// </summary>
    public decimal? PrezzoUnitario { get; set; }

    /// <summary>
    /// Sconto percentuale informativo.
    /// </summary>
    public decimal? ScontoPercentuale { get; set; }

    /// <summary>
    /// Aliquota informativa.
    /// </summary>
    public decimal? AliquotaIva { get; set; }

    /// <summary>
    /// Totale informativo.
    /// </summary>
    public decimal? TotaleIndicativo { get; set; }

    /// <summary>
    /// Riga preventivo di origine.
    /// </summary>
    public int? IdRigaPreventivoOrigine { get; set; }
}

/// <summary>
/// DTO editabile completo di un DDT.
/// </summary>
public sealed class DeliveryNoteEditDto
{
    /// <summary>
    /// Identificativo DDT.
    /// </summary>
    public int IdDdt { get; set; }

    /// <summary>
    /// Identificativo riga archivio coerente.
    /// </summary>
    public int IdArchivio { get; set; }

    /// <summary>
    /// Cliente/destinatario merce.
    /// </summary>
    public int IdContatto { get; set; }

    /// <summary>
    /// Preventivo di origine, se presente.
    /// </summary>
    public int? IdPreventivoOrigine { get; set; }

    /// <summary>
    /// Sezionale documento.
    /// </summary>
    public string Sezionale { get; set; } = string.Empty;

    /// <summary>
    /// Numero assegnato al salvataggio definitivo.
    /// </summary>
    public int? Numero { get; set; }

    /// <summary>
    /// Data documento.
    /// </summary>
    public DateTime Data { get; set; } = DateTime.Today;

    /// <summary>
    /// Stato del DDT.
    /// </summary>
    public StatoDdt Stato { get; set; }

    /// <summary>
    /// Causale vendita.
    /// </summary>
    public string? Causale { get; set; }

    /// <summary>
    /// Destinazione merce.
    /// </summary>
    public string? Destinazione { get; set; }

    /// <summary>
    /// Aspetto esteriore per A5.
    /// </summary>
    public string? AspettoEsteriore { get; set; }

    /// <summary>
    /// Numero colli.
    /// </summary>
    public int? NumeroColli { get; set; }

    /// <summary>
    /// Peso.
    /// </summary>
    public decimal? Peso { get; set; }

    /// <summary>
    /// Unità peso.
    /// </summary>
    public string? UnitaPeso { get; set; }

    /// <summary>
    /// Indirizzo merce alternativo.
    /// </summary>
    public string? IndirizzoDestinazione { get; set; }

    /// <summary>
    /// Porto.
    /// </summary>
    public string? Porto { get; set; }

    /// <summary>
    /// Vettore.
    /// </summary>
    public string? Vettore { get; set; }

    /// <summary>
    /// Nazione destinazione.
    /// </summary>
    public string NazioneDestinazione { get; set; } = "IT";

    /// <summary>
    /// CAP destinazione.
    /// </summary>
    public string? CapDestinazione { get; set; }

    /// <summary>
    /// Comune destinazione.
    /// </summary>
    public string? ComuneDestinazione { get; set; }

    /// <summary>
    /// Provincia destinazione.
    /// </summary>
    public string? ProvinciaDestinazione { get; set; }

    /// <summary>
    /// Data inizio trasporto.
    /// </summary>
    public DateTime? DataInizioTrasporto { get; set; }

    /// <summary>
    /// Ora inizio trasporto.
    /// </summary>
    public TimeSpan? OraInizioTrasporto { get; set; }

    /// <summary>
    /// Note.
    /// </summary>
    public string? Note { get; set; }

    /// <summary>
    /// Righe del documento.
    /// </summary>
    public List<DeliveryNoteRowDto> Righe { get; set; } = [];
}
