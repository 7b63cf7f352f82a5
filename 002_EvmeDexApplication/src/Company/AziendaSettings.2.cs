namespace EvmeDex.Application.Company;

public interface IAziendaSettingsService
{
    Task<AziendaSettingsDto> GetAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns the settings as saved, so callers should keep the result rather than the object they
    /// passed in.
    /// </summary>
    Task<AziendaSettingsDto> SaveAsync(AziendaSettingsDto settings, CancellationToken cancellationToken = default);
}

/// <summary>
/// Protect and Unprotect are a pair: text produced by Protect is read back only through Unprotect.
/// </summary>
public interface ICredentialProtector
{
    string Protect(string plainText);

    string Unprotect(string protectedText);
}
