/*
 * Encrypts credential strings with Windows DPAPI for the current user, adding a fixed entropy and
 * a version prefix to the Base64 output; Unprotect uses that prefix to decide whether a stored
 * value needs decrypting.
 */
using System.Security.Cryptography;
using System.Text;
using EvmeDex.Application.Company;

namespace EvmeDex.Infrastructure.Company;

public sealed class DpapiCredentialProtector : ICredentialProtector
{
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("EvmeDex.Credentials.v1");
    /// <summary>
    /// Marks encrypted values; text without it is treated as not protected.
    /// </summary>
    private const string Prefix = "dpapi:v1:";

    public string? Protect(string? plainText)
    {
        // Null and empty both map to null, so an empty secret is stored as null.
        if (string.IsNullOrEmpty(plainText))
        {
            return null;
        }

        byte[] plain = Encoding.UTF8.GetBytes(plainText);
        try
        {
            byte[] protectedBytes = ProtectedData.Protect(plain, Entropy, DataProtectionScope.CurrentUser);
            return Prefix + Convert.ToBase64String(protectedBytes);
        }
        finally
        {
            // Clears the plaintext bytes even if encryption throws.
            CryptographicOperations.ZeroMemory(plain);
        }
    }

    public string? Unprotect(string? protectedText)
    {
        if (string.IsNullOrEmpty(protectedText))
        {
            return null;
        }

        if (!protectedText.StartsWith(Prefix, StringComparison.Ordinal))
        {
            // Unprefixed text is handed back unchanged.
            return protectedText;
        }

        try
        {
            byte[] blob = Convert.FromBase64String(protectedText[Prefix.Length..]);
            byte[] plain = ProtectedData.Unprotect(blob, Entropy, DataProtectionScope.CurrentUser);
            try
            {
                return Encoding.UTF8.GetString(plain);
            }
            finally
            {
                CryptographicOperations.ZeroMemory(plain);
            }
        }
        catch (Exception ex) when (ex is CryptographicException or FormatException)
        {
            // Malformed Base64, or data that this user cannot decrypt, yields null instead of an
            // exception.
            return null;
        }
    }
}
