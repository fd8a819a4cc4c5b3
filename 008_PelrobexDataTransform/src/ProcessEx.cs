using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Diagnostics
{
    /// <summary>
    /// The exit code and output lines of a finished process.
    /// </summary>
    public class ProcessResults
    {
        public int ExitCode { get; set; }
        public List<string> StandardOutput { get; } = new List<string>();
        public List<string> StandardError { get; } = new List<string>();
    }

    public static class ProcessEx
    {
        /// <summary>
        /// Starts the process, collecting its output, and completes when it exits; cancelling kills it.
        /// </summary>
        public static async Task<ProcessResults> RunAsync(ProcessStartInfo startInfo, CancellationToken cancellationToken)
        {
            var results = new ProcessResults();
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            using (var process = new Process { StartInfo = startInfo })
            {
                process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (results) results.StandardOutput.Add(e.Data); };
                process.ErrorDataReceived += (sender, e) => { if (e.Data != null) lock (results) results.StandardError.Add(e.Data); };
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
#if NETFRAMEWORK
                // .NET Framework has no WaitForExitAsync nor Kill(entireProcessTree)
                var exited = new TaskCompletionSource<bool>();
                process.EnableRaisingEvents = true;
                process.Exited += (sender, e) => exited.TrySetResult(true);
                using (cancellationToken.Register(() => exited.TrySetCanceled()))
                {
                    if (!process.HasExited)
                    {
                        try
                        {
                            await exited.Task;
                        }
                        catch (System.OperationCanceledException)
                        {
                            process.Kill();
                            throw;
                        }
                    }
                }
                process.WaitForExit();
#else
                try
                {
                    await process.WaitForExitAsync(cancellationToken);
                }
                catch (System.OperationCanceledException)
                {
                    process.Kill(true);
                    throw;
                }
#endif
                results.ExitCode = process.ExitCode;
            }
            return results;
        }
    }
}

namespace Pelrobex.Utils.Security
{
    public static class SecureStringUtil
    {
        /// <summary>
        /// The stored (encrypted) password as a SecureString.
        /// </summary>
        public static SecureString ConvertFromEncrypted(string encrypted)
        {
            var secure = new SecureString();
            foreach (char c in Encryption.DecryptString(encrypted, string.Empty) ?? string.Empty)
            {
                secure.AppendChar(c);
            }
            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>
        /// A plain (already unprotected) password as a SecureString.
        /// </summary>
        public static SecureString ConvertFromPlain(string plain)
        {
            var secure = new SecureString();
            foreach (char c in plain ?? string.Empty)
            {
                secure.AppendChar(c);
            }
            secure.MakeReadOnly();
            return secure;
        }
    }
}
