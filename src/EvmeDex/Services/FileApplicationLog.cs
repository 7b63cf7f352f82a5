/*
 * Appends diagnostic entries to a text file per local day, kept in a LOG folder beside the
 * application binaries. Both Write overloads go through WriteCore. WriteCore builds one block
 * holding a separator, a timestamp, the context, the entry assembly version, the process, the user
 * and the OS, then the details. It appends that block as UTF-8 while holding a lock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using EvmeDex.Services.Application;

namespace EvmeDex.Services;

public sealed class FileApplicationLog:IApplicationLog
{
    /// <summary>
    /// Serializes writers that share this instance, so that blocks from concurrent calls do not
    /// interleave in the file.
    /// </summary>
    private readonly object syncRoot=new();
    public string LogDirectory{get;}=Path.Combine(AppContext.BaseDirectory,"LOG");

    /// <summary>
    /// Exception.ToString includes the stack trace and any inner exceptions, so the log gets more
    /// than the message.
    /// </summary>
    public void Write(string context, Exception exception)=>WriteCore(context,exception.ToString());
    public void Write(string context, string message)=>WriteCore(context,message);

    private void WriteCore(string context,string details)
    {
        try
        {
            lock(syncRoot)
            {
                Directory.CreateDirectory(LogDirectory);
                // The name carries today's local date as yyyyMMdd, so entries written after
                // midnight start a new file.
                var file=Path.Combine(LogDirectory,$"EvmeDex-{DateTime.Today:yyyyMMdd}.log");
                var sb=new StringBuilder();
                sb.AppendLine(new string('=',90));
                sb.AppendLine($"Data: {DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss.fff zzz}");
                sb.AppendLine($"Contesto: {context}");
                sb.AppendLine($"Versione: {Assembly.GetEntryAssembly()?.GetName().Version}");
                sb.AppendLine($"Processo: {Environment.ProcessId} - {Process.GetCurrentProcess().ProcessName}");
                sb.AppendLine($"Utente: {Environment.UserName}");
                sb.AppendLine($"Sistema: {Environment.OSVersion}");
                sb.AppendLine("Dettagli:");
                sb.AppendLine(details);
                sb.AppendLine();
                File.AppendAllText(file,sb.ToString(),Encoding.UTF8);
            }
        }
        catch{}
    }
}
