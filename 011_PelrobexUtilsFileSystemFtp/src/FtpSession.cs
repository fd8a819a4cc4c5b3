namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pelrobex.Utils.FTP;

    /// <summary>
    /// Shared, lazily connected access to an FTP server via an
    /// <see cref="IFtpServerController"/>, caching the entries of every
    /// directory listed so a given directory is only queried once.
    /// </summary>
    internal sealed class FtpSession : IDisposable
    {
        private const string ROOT = "/";

        private const string LIST_ALL = "*";

        private readonly IFtpServerController _controller;

        /// <summary>
        /// Keys are normalised paths compared ordinally, so "/A" and "/a" are cached separately.
        /// </summary>
        private readonly Dictionary<string, IList<FtpEntry>> _listings =
            new Dictionary<string, IList<FtpEntry>>(StringComparer.Ordinal);

        /// <summary>
        /// Tracks the server's current directory so repeated requests in the same directory skip
        /// the change; null means unknown.
        /// </summary>
        private string _currentDirectory;

        private bool _connected;

        private bool _disposed;

        internal FtpSession(IFtpServerController controller)
        {
            this._controller = controller ?? throw new ArgumentNullException(nameof(controller));
        }

        /// <summary>
        /// The directory the session starts in, as reported by the server.
        /// </summary>
        internal string HomeDirectory
        {
            // Reading the home directory connects on first use.
            get
            {
                this.EnsureConnected();
                return FtpPath.Normalise(this._controller.HomeDirectory);
            }
        }

        /// <summary>
        /// The entries directly contained by <paramref name="directory"/>,
        /// fetched from the server at most once.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// Thrown if the session has been disposed.
        /// </exception>
        internal IList<FtpEntry> ListEntries(string directory)
        {
            var normalised = FtpPath.Normalise(directory);

            IList<FtpEntry> entries;

            // A cache hit returns the same list instance, so callers must not modify it. The cache
            // is never refreshed, only cleared on Dispose.
            if (this._listings.TryGetValue(normalised, out entries))
            {
                return entries;
            }

            // The listing is relative to the server's current directory, so the move must happen
            // before the list call.
            this.ChangeDirectory(normalised);

            var listed = this._controller.ListEntries(LIST_ALL);

            // A null listing is cached as empty, so that directory is never asked again.
            entries = listed == null ? new List<FtpEntry>() : listed.ToList();
            this._listings[normalised] = entries;

            return entries;
        }

        /// <summary>
        /// The entry named by the final segment of <paramref name="path"/>,
        /// or null if no such entry exists in its parent directory.
        /// </summary>
        internal FtpEntry FindEntry(string path)
        {
            var normalised = FtpPath.Normalise(path);

            // The root has no parent entry, so it yields null rather than a lookup.
            if (normalised == ROOT)
            {
                return null;
            }

            var parent = FtpPath.ParentOf(normalised);
            var name = FtpPath.NameOf(normalised);

            // The lookup is ordinal and case-sensitive; when names repeat, the first one listed
            // wins.
            return this.ListEntries(parent).FirstOrDefault(
                entry => string.Equals(entry.Name, name, StringComparison.Ordinal));
        }

        /// <summary>
        /// True if <paramref name="directory"/> exists, which is the case
        /// exactly when the server will move into it.
        /// </summary>
        internal bool DirectoryExists(string directory)
        {
            var normalised = FtpPath.Normalise(directory);

            // The root is assumed to exist without contacting the server.
            if (normalised == ROOT)
            {
                return true;
            }

            try
            {
                // As a side effect, a successful check leaves the server in that directory.
                this.ChangeDirectory(normalised);
                return true;
            }
            catch (Exception)
            {
                // Any failure, including a disposed session, reads as "does not exist".
                return false;
            }
        }

        /// <summary>
        /// Download the bytes of the file at <paramref name="path"/>.
        /// </summary>
        internal byte[] Download(string path)
        {
            var normalised = FtpPath.Normalise(path);

            // The download uses only the bare name, so the server must first be in the parent
            // directory.
            this.ChangeDirectory(FtpPath.ParentOf(normalised));

            var bytes = this._controller.DownloadBytes(
                FtpPath.NameOf(normalised));

            // A null result becomes an empty array, so callers never receive null.
            return bytes ?? new byte[0];
        }

        public void Dispose()
        {
            if (this._disposed)
            {
                return;
            }

            // Marked disposed first, so later calls through EnsureConnected throw
            // ObjectDisposedException.
            this._disposed = true;
            this._listings.Clear();

            // Errors raised while disposing the controller are swallowed so Dispose never throws.
            try
            {
                ((IDisposable)this._controller).Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The argument must already be normalised, because it is compared ordinally with the
        /// cached directory.
        /// </summary>
        private void ChangeDirectory(string normalisedDirectory)
        {
            this.EnsureConnected();

            if (string.Equals(this._currentDirectory, normalisedDirectory, StringComparison.Ordinal))
            {
                return;
            }

            // Drop the previous directory first: a failed move must not leave
            // a stale path to be reused by the next path-based request.
            this._currentDirectory = null;
            // If this assignment throws, _currentDirectory stays null and the next call retries
            // the move.
            this._controller.CurrentDirectory = normalisedDirectory;
            this._currentDirectory = normalisedDirectory;
        }

        private void EnsureConnected()
        {
            // Checked before connecting, so a disposed session never reconnects.
            if (this._disposed)
            {
                throw new ObjectDisposedException(nameof(FtpSession));
            }

            if (this._connected)
            {
                return;
            }

            // Connected is set only after Connect returns, so a failed connect is retried on the
            // next call.
            this._controller.Connect();
            this._connected = true;
        }
    }
}
