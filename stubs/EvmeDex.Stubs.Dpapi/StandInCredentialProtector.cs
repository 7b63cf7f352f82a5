// Stand-in for Windows DPAPI (the host's ProtectedData service) used by DpapiCredentialProtector,
// for runs on Linux where DPAPI does not exist. Register it as ICredentialProtector after
// AddEvmeDexInfrastructure(). It only masks the text (XOR with a fixed key, then Base64): the
// stored value is not the plain text and reads back, but it is no protection.
using System.Text;
using EvmeDex.Application.Company;

namespace EvmeDex.Stubs.Dpapi;

public sealed class StandInCredentialProtector : ICredentialProtector
{
    private static readonly byte[] Key = Encoding.UTF8.GetBytes("EvmeDex.Credentials.v1");
    private const string Prefix = "stub:v1:";

    public string? Protect(string? plainText) =>
        string.IsNullOrEmpty(plainText) ? null : Prefix + Convert.ToBase64String(Mask(Encoding.UTF8.GetBytes(plainText)));

    /// <summary>
    /// Same rules as DpapiCredentialProtector: a value without the prefix is returned unchanged and
    /// a damaged value gives null.
    /// </summary>
    public string? Unprotect(string? protectedText)
    {
        if (string.IsNullOrEmpty(protectedText)) return null;
        if (!protectedText.StartsWith(Prefix, StringComparison.Ordinal)) return protectedText;
        try { return Encoding.UTF8.GetString(Mask(Convert.FromBase64String(protectedText[Prefix.Length..]))); }
        catch (FormatException) { return null; }
    }

    private static byte[] Mask(byte[] bytes)
    {
        for (var i = 0; i < bytes.Length; i++) bytes[i] ^= Key[i % Key.Length];
        return bytes;
    }
}
