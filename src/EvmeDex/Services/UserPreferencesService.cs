using System;
using System.Globalization;
using System.IO;
using EvmeDex.Services.Application;

namespace EvmeDex.Services;

/// <summary>
/// Keeps the last archive year in a small text file under the user's local application data.
/// </summary>
public sealed class UserPreferencesService : IUserPreferencesService
{
    public UserPreferencesService()
        : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvmeDex", "ultimo-archivio.txt"))
    {
    }

    public UserPreferencesService(string filePath) => FilePath = filePath;

    public string FilePath { get; }

    public int? GetLastArchiveYear()
    {
        // A missing or unreadable file means no year has been kept yet.
        try
        {
            return int.TryParse(File.ReadAllText(FilePath).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var year) ? year : null;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    public void SetLastArchiveYear(int year)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
        File.WriteAllText(FilePath, year.ToString(CultureInfo.InvariantCulture));
    }
}
