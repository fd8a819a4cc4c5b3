using System;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;

using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;

namespace Pelrobex.Log
{
    /// <summary>
    /// Multi-process-safe replacement for <see cref="TraceLog"/>.
    /// Writes are serialized across processes by a Global named mutex whose name is a stable
    /// hash of the trace path. Each entry is appended and committed on its own, so no
    /// FileStream is held open between writes. The file is rotated when the day changes and
    /// archives older than the retained days are pruned.
    /// </summary>
    public class SharedTraceLog : IDisposable
    {
        /// <summary>
        /// Appends get up to four tries: one, plus one retry after each delay in milliseconds, so
        /// up to 350 ms of sleeping before the last IOException reaches WriteEntry and the entry is
        /// dropped.
        /// </summary>
        private static readonly int[] _ioRetryDelays = { 50, 100, 200 } ;

        private const string DATE_TIME_FMT = "yyyy-MM-dd HH:mm:ss:fffffff";
        private const string MUTEX_NAME_FMT = @"Global\IManTrace-{0}";
        private const int MUTEX_CREATE_ATTEMPTS = 3;
        private const int MUTEX_WAIT_MS = 5000;
        private const string RETAINED_DAYS_SETTING = "TRACERETAINEDDAYS";
        private const int DEFAULT_RETAINED_DAYS = 60;
        private const string ARCHIVE_DATE_FMT = "yyyyMMdd";

        private readonly IFileSystem _fileSystem;
        private readonly string _tracePath;
        private readonly Mutex _mutex;
        private readonly int _retainedDays;

        private bool _disposed = false;

        public SharedTraceLog(string traceName, ConfigurationServices configurationServices)
        {
            TraceName = traceName;

            _fileSystem = configurationServices.FileSystem;
            _tracePath = _fileSystem.Path.Combine(configurationServices.ConfigurationProvider.DebugPath, traceName + ".log");
            _mutex = CreateSharedMutex(_tracePath);
            _retainedDays = GetRetainedDays(configurationServices.ConfigurationProvider);
        }

        public string TraceName { get; }

        public void WriteLine(string jobId, string tfmId, string message)
        {
            // Fields are joined with " - ", so a message containing that separator cannot be split
            // back apart unambiguously.
            WriteLine(jobId + " - " + tfmId + " - " + message);
        }

        public void WriteLine(string message)
        {
            // Entries carry local time and the managed thread id, so interleaved lines from
            // several threads can be told apart; thread ids are not unique across processes.
            string entry = string.Format("{0} - {1} - {2}\r\n", DateTime.Now.ToString(DATE_TIME_FMT), Thread.CurrentThread.ManagedThreadId, message);
            // Each call opens, appends and closes the file under the mutex, so no handle is held
            // between writes.
            WriteEntry(_fileSystem, _mutex, _tracePath, entry, _retainedDays, MUTEX_WAIT_MS);
        }

        /// <summary>
        /// Creates the cross-process named mutex, granting Synchronize and Modify rights to
        /// authenticated users. An existing mutex is reused rather than created again. Creation
        /// is retried when access is refused, as the mutex may be closed by its owner in between;
        /// once the retries are exhausted the access error is thrown.
        /// </summary>
        internal static Mutex CreateSharedMutex(string tracePath)
        {
            string name = string.Format(MUTEX_NAME_FMT, HashPath(tracePath));

            MutexSecurity security = new MutexSecurity();
            SecurityIdentifier authenticatedUsers = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
            security.AddAccessRule(new MutexAccessRule(authenticatedUsers, MutexRights.Synchronize | MutexRights.Modify, AccessControlType.Allow));

            // The filter lets attempts 0 to 3 retry, so there are four tries; on the fourth
            // refusal the exception propagates to the caller.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    // Reuse an existing mutex rather than adopting one created under a different security descriptor.
                    if (Mutex.TryOpenExisting(name, out Mutex existing))
                    {
                        return existing;
                    }

                    // The initial owner is false; ownership is taken per entry in AcquireMutex,
                    // not at construction.
                    return MutexAcl.Create(false, name, out bool _, security);
                }
                catch (UnauthorizedAccessException) when (attempt < MUTEX_CREATE_ATTEMPTS)
                {
                    // Retry: the mutex may have been closed again before we could open it.
                }
            }
        }

        /// <summary>
        /// Falls back to the default number of retained days when the setting is absent from
        /// configuration or cannot be parsed.
        /// </summary>
        internal static int GetRetainedDays(IConfigurationProvider configurationProvider)
        {
            if (configurationProvider.HasConfigSetting(RETAINED_DAYS_SETTING)
                && int.TryParse(configurationProvider.ConfigurationSetting(RETAINED_DAYS_SETTING), out int retainedDays))
            {
                // Any integer is accepted, including zero or a negative value, and these disable
                // pruning in RotateWhenDayChanged.
                return retainedDays;
            }

            return DEFAULT_RETAINED_DAYS;
        }

        /// <summary>
        /// Single-entry write; all IO is wrapped so a trace failure can never propagate to the
        /// host. If the mutex cannot be acquired within the wait, the entry is dropped.
        /// Rotation is attempted only while holding the mutex, so concurrent processes cannot
        /// double-rename. A retainedDays value of 0 or less disables pruning of archives.
        /// </summary>
        internal static void WriteEntry(
            IFileSystem fileSystem,
            Mutex mutex,
            string tracePath,
            string entry,
            int retainedDays,
            int mutexWaitMs = MUTEX_WAIT_MS)
        {
            try
            {
                if (!AcquireMutex(mutex, mutexWaitMs))
                {
                    return;
                }

                try
                {
                    // Rotation runs before the append so that the first entry of a new day lands
                    // in a fresh file rather than in the one about to be archived.
                    TryRotate(fileSystem, tracePath, retainedDays);
                    AppendWithRetry(fileSystem, tracePath, entry);
                }
                finally
                {
                    // ReleaseMutex is called on the thread that acquired it; on timeout the early
                    // return skips this block, so an unowned mutex is never released.
                    mutex.ReleaseMutex();
                }
            }
            catch (Exception)
            {
                // Surface nothing to the host: a lost trace line must never fail the host.
            }
        }

        /// <summary>
        /// Rotation is best-effort and must never suppress the append: a failure here is
        /// swallowed and the entry is appended to the current file. The next write tries again.
        /// </summary>
        private static void TryRotate(IFileSystem fileSystem, string tracePath, int retainedDays)
        {
            try
            {
                RotateWhenDayChanged(fileSystem, tracePath, retainedDays);
            }
            catch (Exception)
            {
                // Rotation is best-effort, see the TryRotate comment
            }
        }

        private static void RotateWhenDayChanged(IFileSystem fileSystem, string tracePath, int retainedDays)
        {
            // With no file there is nothing to archive; the append that follows creates it.
            if (!fileSystem.File.Exists(tracePath))
            {
                return;
            }

            DateTime lastWriteDate = fileSystem.File.GetLastWriteTime(tracePath).Date;
            // The file is also kept when its timestamp is today or later, so a clock set back
            // never archives the live file.
            if (lastWriteDate >= DateTime.Now.Date)
            {
                return;
            }

            // The archive is named after the day of the last write, not the day of rotation, since
            // the file may have sat idle for several days.
            fileSystem.File.Move(tracePath, ArchivePath(fileSystem, tracePath, lastWriteDate));

            if (retainedDays > 0)
            {
                // Pruning runs only after a successful move, at most once per day per file.
                PruneArchives(fileSystem, tracePath, retainedDays);
            }
        }

        private static string ArchivePath(IFileSystem fileSystem, string tracePath, DateTime lastWriteDate)
        {
            string directory = fileSystem.Path.GetDirectoryName(tracePath);
            string baseName = fileSystem.Path.GetFileNameWithoutExtension(tracePath);
            string extension = fileSystem.Path.GetExtension(tracePath);
            string datePart = lastWriteDate.ToString(ARCHIVE_DATE_FMT);

            // A trace.log last written on a prior day becomes trace.<yyyyMMdd>.log. If that name
            // is taken, the suffixes -1, -2 and so on are tried in order.
            string archivePath = fileSystem.Path.Combine(directory, baseName + "." + datePart + extension);
            int suffix = 1;
            while (fileSystem.File.Exists(archivePath))
            {
                archivePath = fileSystem.Path.Combine(directory, string.Format("{0}.{1}-{2}{3}", baseName, datePart, suffix, extension));
                suffix++;
            }

            return archivePath;
        }

        /// <summary>
        /// Deletes archives whose name carries a date older than the retained days, counted
        /// back from midnight today, since the date in an archive name has day resolution.
        /// </summary>
        private static void PruneArchives(IFileSystem fileSystem, string tracePath, int retainedDays)
        {
            string directory = fileSystem.Path.GetDirectoryName(tracePath);
            string baseName = fileSystem.Path.GetFileNameWithoutExtension(tracePath);
            string extension = fileSystem.Path.GetExtension(tracePath);
            Regex archiveNamePattern = new Regex(
                "^" + Regex.Escape(baseName) + "\\.(\\d{8})(-\\d+)?" + Regex.Escape(extension) + "$",
                RegexOptions.IgnoreCase);
            // With 60 retained days, archives dated more than 60 days before today are deleted;
            // one dated exactly on the cutoff is kept.
            DateTime cutoff = DateTime.Now.Date.AddDays(-retainedDays);

            // The wildcard can match unrelated files such as trace.old.log, so only names that
            // match the regex and parse as a date are deleted.
            foreach (string archivePath in fileSystem.Directory.GetFiles(directory, baseName + ".*" + extension))
            {
                Match match = archiveNamePattern.Match(fileSystem.Path.GetFileName(archivePath));
                if (!match.Success)
                {
                    continue;
                }

                // Eight digits can still be an impossible date; such names fail the exact parse
                // and are left in place.
                if (!DateTime.TryParseExact(match.Groups[1].Value, ARCHIVE_DATE_FMT, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime archiveDate)
                    || archiveDate >= cutoff)
                {
                    continue;
                }

                try
                {
                    fileSystem.File.Delete(archivePath);
                }
                catch (Exception)
                {
                    // Best-effort: a held archive is pruned on a later rotation
                }
            }
        }
        
        /// <summary>
        /// Returns true if the mutex was acquired, including when a prior holder abandoned it.
        /// Returns false only if the wait timed out.
        /// </summary>
        private static bool AcquireMutex(Mutex mutex, int waitMs)
        {
            try
            {
                return mutex.WaitOne(waitMs);
            }
            catch (AbandonedMutexException)
            {
                return true;
            }
        }

        private static void AppendWithRetry(IFileSystem fileSystem, string tracePath, string entry)
        {
            for (int attempt = 0; attempt <= _ioRetryDelays.Length; attempt++)
            {
                try
                {
                    // AppendAllText creates the file when it is absent, which recreates the live
                    // trace right after a rotation moved it away.
                    fileSystem.File.AppendAllText(tracePath, entry);
                    return;
                }
                catch (IOException) when (attempt < _ioRetryDelays.Length)
                {
                    Thread.Sleep(_ioRetryDelays[attempt]);
                }
            }
        }

        private static string HashPath(string tracePath)
        {
            using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
            {
                // Lower-casing first makes paths that differ only in letter case share one mutex.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(tracePath.ToLowerInvariant());
                // Only the first 16 of the 32 hash bytes are kept, so the mutex name ends in 32
                // hex characters with the dashes removed.
                return BitConverter.ToString(sha.ComputeHash(bytes), 0, 16).Replace("-", string.Empty);
            }
        }

        public void Dispose()
        {
            if (_disposed == false)
            {
                // Disposing releases only this process's handle; the named mutex stays in use for
                // other processes that still hold it.
                _mutex.Dispose();
                _disposed = true;
            }
        }
    }
}
