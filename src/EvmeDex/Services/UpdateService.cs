/*
 * Checks a remote JSON manifest for a newer build of the running program and downloads its
 * installer with size and SHA-256 checks. CheckAsync compares the entry assembly's file version
 * with the manifest's FileVersion, or with Version when that is blank, and turns any failure into
 * a result with no update. DownloadAsync takes the manifest from that result and streams the setup
 * into a folder per version while hashing it. StartInstaller then launches the file with
 * elevation. All HTTP calls share one static client with an 8-second timeout.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace EvmeDex.Services;

/// <summary>
/// Properties bind case-insensitively and missing fields keep these defaults, so a manifest with no
/// Sha256 makes DownloadAsync refuse the file.
/// </summary>
public sealed class UpdateManifest
{
    public string Product { get; set; } = "";
    public string Version { get; set; } = "";
    public string FileVersion { get; set; } = "";
    public string UpdateType { get; set; } = "free";
    public string Message { get; set; } = "";
    public string Description { get; set; } = "";
    public string DownloadUrl { get; set; } = "";
    public string Sha256 { get; set; } = "";
    public long FileSizeBytes { get; set; }
    public bool Mandatory { get; set; }
}

/// <summary>
/// Manifest stays null when the manifest was missing, named another product, or could not be
/// fetched or parsed.
/// </summary>
public sealed class UpdateCheckResult
{
    public bool IsAvailable { get; init; }
    public string CurrentVersion { get; init; } = "";
    public string RemoteVersion { get; init; } = "";
    public UpdateManifest? Manifest { get; init; }
}

public sealed class UpdateService
{
    private const string Product = "EvmeDex";
    private const string ManifestUrl = "https://www.software-updates.example/update/EvmeDex/version.json";
    private static readonly HttpClient Client = new() { Timeout = TimeSpan.FromSeconds(8) };

    public async Task<UpdateCheckResult> CheckAsync(CancellationToken cancellationToken = default)
    {
        var currentText = GetCurrentVersion();

        try
        {
            await using var stream = await Client.GetStreamAsync(ManifestUrl, cancellationToken);

            var manifest = await JsonSerializer.DeserializeAsync<UpdateManifest>(
                stream,
                new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                },
                cancellationToken);

            // A JSON literal null, or a manifest for another product, is reported as no update
            // rather than as an error.
            if (manifest == null ||
                !string.Equals(manifest.Product, Product, StringComparison.OrdinalIgnoreCase))
            {
                return new UpdateCheckResult
                {
                    CurrentVersion = currentText
                };
            }

            // For example, a blank FileVersion with Version "1.4.2" gives remoteText "1.4.2".
            var remoteText = string.IsNullOrWhiteSpace(manifest.FileVersion)
                ? manifest.Version
                : manifest.FileVersion;

            var isAvailable =
                Version.TryParse(currentText, out var current) &&
                Version.TryParse(remoteText, out var remote) &&
                remote > current;

            return new UpdateCheckResult
            {
                IsAvailable = isAvailable,
                CurrentVersion = currentText,
                RemoteVersion = remoteText,
                Manifest = manifest
            };
        }
        catch
        {
            return new UpdateCheckResult
            {
                CurrentVersion = currentText
            };
        }
    }

    private static string GetCurrentVersion()
    {
        var assemblyPath = System.Reflection.Assembly.GetEntryAssembly()?.Location;

        return string.IsNullOrWhiteSpace(assemblyPath)
            ? "0.0.0.0"
            : FileVersionInfo.GetVersionInfo(assemblyPath).FileVersion ?? "0.0.0.0";
    }

    public async Task<string> DownloadAsync(
        UpdateManifest manifest,
        IProgress<double>? progress = null,
        CancellationToken cancellationToken = default)
    {
        // Without a published hash the download is refused before any folder or file is created.
        if(string.IsNullOrWhiteSpace(manifest.Sha256))
            throw new InvalidDataException("Verifica SHA-256 non superata.");
        var version = string.IsNullOrWhiteSpace(manifest.FileVersion) ? manifest.Version : manifest.FileVersion;
        // The installer goes to LocalApplicationData/EvmeDex/Updates/<version>/SetupEvmeDex.exe.
        // File.Create overwrites an earlier download of the same version.
        var directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"EvmeDex","Updates",version);
        Directory.CreateDirectory(directory);
        var installer=Path.Combine(directory,"SetupEvmeDex.exe");

        using var response=await Client.GetAsync(manifest.DownloadUrl,HttpCompletionOption.ResponseHeadersRead,cancellationToken);
        response.EnsureSuccessStatusCode();
        // The total prefers the Content-Length header, then the manifest size. When the total is
        // 0, only the final 100 is reported.
        var total=response.Content.Headers.ContentLength ?? manifest.FileSizeBytes;
        long received=0;
        await using var input=await response.Content.ReadAsStreamAsync(cancellationToken);
        await using var output=File.Create(installer);
        using var sha=IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
        var buffer=new byte[81920];int read;
        while((read=await input.ReadAsync(buffer,cancellationToken))>0)
        {
            await output.WriteAsync(buffer.AsMemory(0,read),cancellationToken);
            sha.AppendData(buffer,0,read);
            received+=read;
            // Progress is a percentage; for example, 40,960 of 163,840 bytes reports 25.
            if(total>0) progress?.Report((double)received*100/total);
        }
        await output.FlushAsync(cancellationToken);
        // The byte count is checked only when the manifest declares a size.
        if(manifest.FileSizeBytes>0&&received!=manifest.FileSizeBytes)
            throw new InvalidDataException("Dimensione del setup non valida.");
        // Convert.ToHexString yields uppercase hex, so the comparison ignores case. The hash is
        // checked only after the whole file has been written.
        var hash=Convert.ToHexString(sha.GetHashAndReset());
        if(!string.Equals(hash,manifest.Sha256.Trim(),StringComparison.OrdinalIgnoreCase))
            throw new InvalidDataException("Verifica SHA-256 non superata.");
        progress?.Report(100);
        return installer;
    }
    /// <summary>
    /// The "runas" verb asks Windows for elevation. If the user declines the prompt, Process.Start
    /// throws.
    /// </summary>
    public static void StartInstaller(string path)=>Process.Start(new ProcessStartInfo(path){UseShellExecute=true,Verb="runas"});
}
