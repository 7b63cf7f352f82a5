/*
 * Wraps license validation and request creation for one product. The constructor checks the
 * options, builds this machine's request once and a validator bound to the product's public keys,
 * then validates the installed license. State caches the latest result; RefreshLicense replaces it
 * and raises LicenseChanged. Request and license files are written to a temporary file that is
 * then moved over the target, and demo limits are computed from State.
 */
using System.IO;
using System.Text.Json;
using System.Windows;

namespace Calvilor.Licensing.Client.Wpf;

public sealed class ProductLicensingClient
{
    private readonly LicensingProductOptions _options;
    private readonly LicenseRequest _request;
    private readonly LicenseValidator _validator;

    public event EventHandler<ProductLicenseState>? LicenseChanged;

    public ProductLicensingClient(LicensingProductOptions options)
    {
        ArgumentNullException.ThrowIfNull(options);
        ArgumentException.ThrowIfNullOrWhiteSpace(options.ProductId);
        ArgumentException.ThrowIfNullOrWhiteSpace(options.ProductName);
        ArgumentException.ThrowIfNullOrWhiteSpace(options.LicenseDirectory);
        if (options.DemoDocumentLimit < 0)
            throw new ArgumentOutOfRangeException(nameof(options.DemoDocumentLimit));
        if (options.PublicKeys.Count == 0)
            throw new ArgumentException("È necessaria almeno una chiave pubblica.", nameof(options));

        _options = options;
        // The directory must exist before the request is built from it and the clock state path
        // inside it is given to the validator.
        Directory.CreateDirectory(LicenseDirectory);
        _request = MachineIdentity.CreateRequest(
            options.ProductId,
            options.ProductVersion,
            LicenseDirectory);
        _validator = new LicenseValidator(new LicenseClientOptions
        {
            ProductId = options.ProductId,
            PublicKeys = options.PublicKeys,
            ClockStatePath = Path.Combine(LicenseDirectory, "license.clock")
        });
        // Runs before any handler can subscribe, so this first LicenseChanged raise reaches
        // nobody; it ensures State is set once construction ends.
        State = RefreshLicense();
    }

    /// <summary>
    /// Resolved against the current directory on every read, so a relative LicenseDirectory follows
    /// later working-directory changes.
    /// </summary>
    public string LicenseDirectory => Path.GetFullPath(_options.LicenseDirectory);
    public string RequestPath => Path.Combine(LicenseDirectory, _options.RequestFileName);
    public string LicensePath => Path.Combine(LicenseDirectory, _options.LicenseFileName);
    public int DemoDocumentLimit => _options.DemoDocumentLimit;
    public ProductLicenseState State { get; private set; }
    public bool IsLicensed => State.IsLicensed;
    public bool IsDemo => !IsLicensed;

    public bool CanCreateDocument(int totalDocuments)
    {
        if (totalDocuments < 0) throw new ArgumentOutOfRangeException(nameof(totalDocuments));
        // With a limit of 5, totals 0 to 4 are allowed and 5 is refused; a limit of 0 refuses
        // every document while unlicensed.
        return IsLicensed || totalDocuments < DemoDocumentLimit;
    }

    /// <summary>
    /// Negative totals count as 0 and the result never drops below 0: limit 5 with total 7 gives 0;
    /// when licensed it returns int.MaxValue.
    /// </summary>
    public int RemainingDemoDocuments(int totalDocuments) => IsLicensed
        ? int.MaxValue
        : Math.Max(0, DemoDocumentLimit - Math.Max(0, totalDocuments));

    public ProductLicenseState RefreshLicense()
    {
        var result = _validator.ValidateFile(LicensePath, _request.MachineId);
        State = ToState(result);
        LicenseChanged?.Invoke(this, State);
        return State;
    }

    /// <summary>
    /// Running the async method on the thread pool keeps its awaits from resuming on the caller's
    /// synchronization context, which would deadlock a UI thread blocked in GetResult.
    /// </summary>
    public string CreateOrReplaceRequest() =>
        Task.Run(() => CreateOrReplaceRequestAsync()).GetAwaiter().GetResult();

    public async Task<string> CreateOrReplaceRequestAsync(
        CancellationToken cancellationToken = default)
    {
        Directory.CreateDirectory(LicenseDirectory);
        var temporaryPath = RequestPath + ".tmp";
        var company = _options.CompanyDetailsProvider is null
            ? null
            : await _options.CompanyDetailsProvider(cancellationToken);
        // Copies the cached request with a fresh timestamp and the company details, leaving
        // _request unchanged for later calls.
        var request = _request with
        {
            CreatedAtUtc = DateTimeOffset.UtcNow,
            Company = company
        };
        await File.WriteAllTextAsync(
            temporaryPath,
            JsonSerializer.Serialize(request, LicenseJson.Options),
            cancellationToken);
        // The target is overwritten only after the whole JSON is written, so a failed write leaves
        // the previous request in place.
        File.Move(temporaryPath, RequestPath, true);
        return RequestPath;
    }

    public ProductLicenseState ImportLicense(string sourcePath)
    {
        if (!File.Exists(sourcePath))
            throw new FileNotFoundException("File licenza non trovato.", sourcePath);

        // The source is validated before copying, so a rejected file never replaces the installed
        // license.
        var result = _validator.ValidateFile(sourcePath, _request.MachineId);
        if (!result.IsValid)
            throw new InvalidOperationException(GetValidationMessage(result));

        Directory.CreateDirectory(LicenseDirectory);
        var temporaryPath = LicensePath + ".tmp";
        File.Copy(sourcePath, temporaryPath, true);
        File.Move(temporaryPath, LicensePath, true);
        // Re-validates the installed copy, updating State and raising LicenseChanged.
        return RefreshLicense();
    }

    public bool ShowLicenseWindow(Window? owner = null)
    {
        var window = new LicenseWindow(this, _options);
        if (owner is not null) window.Owner = owner;
        window.ShowDialog();
        // The window is modal; re-validating after it closes makes the result reflect any license
        // imported there.
        return RefreshLicense().IsLicensed;
    }

    /// <summary>
    /// Both branches keep result.License, so claims of a rejected license stay available; IsDemo is
    /// always the opposite of IsLicensed.
    /// </summary>
    private ProductLicenseState ToState(LicenseValidationResult result) => result.IsValid
        ? new ProductLicenseState(
            result.Status,
            true,
            false,
            _options.ProductName + " è attivato.",
            result.License)
        : new ProductLicenseState(
            result.Status,
            false,
            true,
            GetValidationMessage(result),
            result.License);

    /// <summary>
    /// Statuses not listed fall back to the validator's Detail text, then to a generic message.
    /// </summary>
    internal static string GetValidationMessage(LicenseValidationResult result) => result.Status switch
    {
        LicenseStatus.Missing => "Licenza non ancora installata.",
        LicenseStatus.Malformed => "Il file licenza non è valido.",
        LicenseStatus.WrongProduct => "La licenza appartiene a un altro prodotto.",
        LicenseStatus.WrongMachine => "La licenza appartiene a un'altra macchina o unità.",
        LicenseStatus.NotYetValid => "La licenza non è ancora valida.",
        LicenseStatus.Expired => "La licenza è scaduta.",
        LicenseStatus.ClockRollback => "È stata rilevata una modifica anomala dell'orologio.",
        LicenseStatus.UnknownKey => "La licenza usa una chiave pubblica non riconosciuta.",
        LicenseStatus.InvalidSignature => "La firma della licenza non è valida.",
        _ => result.Detail ?? "Licenza non valida."
    };
}
