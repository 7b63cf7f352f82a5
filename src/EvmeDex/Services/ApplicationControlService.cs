/*
 * Ends the running WPF application behind an interface callers can replace.
 */
using EvmeDex.Services.Application;

namespace EvmeDex.Services;

public sealed class ApplicationControlService : IApplicationControlService
{
    public void Shutdown() => System.Windows.Application.Current.Shutdown();
}
