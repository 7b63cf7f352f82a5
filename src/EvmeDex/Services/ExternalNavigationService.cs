/*
 * Opens an absolute http or https address with the system's shell handler and throws
 * InvalidOperationException for relative text or any other scheme.
 */
using System;
using System.Diagnostics;
using EvmeDex.Services.Application;

namespace EvmeDex.Services;

public sealed class ExternalNavigationService : IExternalNavigationService
{
    public void Open(string address)
    {
        if(!Uri.TryCreate(address,UriKind.Absolute,out var uri)||
            (!string.Equals(uri.Scheme,Uri.UriSchemeHttp,StringComparison.OrdinalIgnoreCase)&&
             !string.Equals(uri.Scheme,Uri.UriSchemeHttps,StringComparison.OrdinalIgnoreCase)))
            throw new InvalidOperationException("L'indirizzo del manuale online non è valido.");
        Process.Start(new ProcessStartInfo(uri.AbsoluteUri){UseShellExecute=true});
    }
}
