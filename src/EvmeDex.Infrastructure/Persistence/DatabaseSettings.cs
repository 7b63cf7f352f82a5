namespace EvmeDex.Infrastructure.Persistence;

/// <summary>
/// Percorso database usato da API, UI Avalonia, backup e manutenzione.
/// Nessuna connessione usa percorsi relativi: se il file non esiste viene creato automaticamente
/// al primo avvio tramite Migrate.
/// </summary>
public sealed record DatabaseSettings(string DatabasePath)
{
    /// <summary>
    /// Absolute paths; the development path is only declared here and neither default property uses
    /// it.
    /// </summary>
    public const string DevelopmentDatabasePath = @"B:\DBApplicazioni\EvmeDex\EvmeDexDB.db";
    public const string InstallationDatabasePath = @"C:\EvmeDex\Data\EvmeDexDB.db";

    /// <summary>
    /// Posizione utilizzata nei rilasci installati.
    /// </summary>
    public static DatabaseSettings InstallationDefault { get; } = new(InstallationDatabasePath);

    /// <summary>
    /// Valore predefinito attuale del progetto: coincide con il percorso di installazione.
    /// </summary>
    public static DatabaseSettings CurrentDefault { get; } = new(InstallationDatabasePath);
}
