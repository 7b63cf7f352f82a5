using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Calvilor.Licensing.Client;

/// <summary>
/// Builds the hardware fingerprint a licence is bound to: machine name, the operating system's
/// machine id and the drive holding the licence directory, so moving to another machine or drive
/// changes it.
/// </summary>
public static class MachineIdentity
{
    public static LicenseRequest CreateRequest(string productId, string productVersion, string licenseDirectory) =>
        new(productId, productVersion, GetMachineId(licenseDirectory), DateTimeOffset.UtcNow);

    private static string GetMachineId(string licenseDirectory)
    {
        var drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(licenseDirectory))!);
        var source = string.Join("|",
            Environment.MachineName,
            GetOsMachineId(),
            drive.Name,
            drive.DriveFormat,
            drive.TotalSize);
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(source)));
    }

    private static string GetOsMachineId()
    {
        if (OperatingSystem.IsWindows())
            return Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography", "MachineGuid", null) as string ?? "";
        foreach (var path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            if (File.Exists(path))
                return File.ReadAllText(path).Trim();
        return "";
    }
}
