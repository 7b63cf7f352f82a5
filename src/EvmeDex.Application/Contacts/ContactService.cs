namespace EvmeDex.Application.Contacts;

public enum ContactActivityFilter
{
    Attivi,
    Tutti,
    NonAttivi
}

public enum ContactDeleteResult
{
    Deleted,
    Deactivated
}

public interface IContactService
{
    /// <summary>
    /// The filter selects by active flag: Attivi, NonAttivi, or Tutti for both; with no arguments
    /// every active contact is listed, as the pickers need.
    /// </summary>
    Task<IReadOnlyList<ContactListItem>> SearchAsync(string search = "", ContactActivityFilter filter = ContactActivityFilter.Attivi, CancellationToken cancellationToken = default);
    Task<ContactEditDto> GetAsync(int id, CancellationToken cancellationToken = default);
    Task<ContactEditDto> SaveAsync(ContactEditDto contact, CancellationToken cancellationToken = default);
    /// <summary>
    /// The result tells the caller which path was taken: the contact is removed, or kept and marked
    /// inactive.
    /// </summary>
    Task<ContactDeleteResult> DeleteOrDeactivateAsync(int id, CancellationToken cancellationToken = default);
}
