/*
 * A trace listener that appends lines to one text file and opens it on first use. Every write goes
 * through EnsureWriter. If the file is locked, it retries once under a timestamped name. When no
 * file can be opened, the path is cleared and later writes are dropped silently. WriteLine
 * prefixes each line with a timestamp and the thread id.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Text;
using System.Threading;

namespace Pelrobex.Log
{
    [HostProtection(SecurityAction.LinkDemand, Synchronization = true)]
    public class TextTraceListener : TraceListener
    {
        /// <summary>
        /// Null until EnsureWriter opens the file, and null again after Close; a later write
        /// reopens the file while _fileName is still set.
        /// </summary>
        internal TextWriter _writer;         // the underlying TextWriter
        private string _fileName;
        private readonly object _sync = new object();

        public TextTraceListener(string fileName, string name): base(name)
        {
            _fileName = fileName;
        }
        public TextWriter Writer
        {
            get
            {
                // Opens the file if needed, so this can return null when no file could be opened.
                lock (_sync)
                {
                    EnsureWriter();
                    return _writer;
                }
            }
            set
            {
                _writer = value;
            }
        }
       
        /// <summary>
        /// TextTraceListener is always thread safe
        /// </summary>
        public override bool IsThreadSafe
        {
            get { return true; }
        }
        public override void Close()
        {
            lock (_sync)
            {
                if (_writer != null)
                {
                    try
                    {
                        _writer.Close();
                    }
                    catch (ObjectDisposedException) { }
                }
                _writer = null;
            }
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    Close();
                }
                else
                {
                    // Finalizer path: closes the writer without taking the lock.
                    if (_writer != null)
                    {
                        try
                        {
                            _writer.Close();
                        }
                        catch (ObjectDisposedException) { }
                    }
                    _writer = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <devdoc>
        /// Flushes output buffer to the underlying stream
        /// </devdoc>
        public override void Flush()
        {
            lock (_sync)
            {
                if (!EnsureWriter())
                {
                    return;
                }
                try
                {
                    _writer.Flush();
                }
                catch (ObjectDisposedException) { }
            }
        }

        [ResourceExposure(ResourceScope.None)]
        public override void Write(string message)
        {
            lock (_sync)
            {
                if (!EnsureWriter())
                {
                    return;
                }
                // WriteIndent calls Write again on this thread. The lock is reentrant and
                // NeedIndent is already false by then, so the nested call just writes the indent.
                if (NeedIndent) WriteIndent();
                try
                {
                    _writer.Write(message);
                }
                catch (ObjectDisposedException) { }
            }
        }

        [ResourceExposure(ResourceScope.None)]
        public override void WriteLine(string message)
        {
            lock (_sync)
            {
                if (!EnsureWriter())
                {
                    return;
                }
                if (NeedIndent)
                    WriteIndent();
                try
                {
                    // Example: each line reads as a time with seven fractional digits, a dash, the
                    // managed thread id, a dash and the message, e.g. <time> - 12 - Started.
                    var now = DateTime.Now;
                    var formMsg = String.Format("{0} - {1} - {2}", now.ToString("yyyy-MM-dd HH:mm:ss:fffffff"),
                        Thread.CurrentThread.ManagedThreadId, message);
                    _writer.WriteLine(formMsg);
                    // The next write starts a new line, so it is indented again.
                    NeedIndent = true;
                }
                catch (ObjectDisposedException) { }
            }
        }
        /// <summary>
        /// Clone gives a writable copy so the fallbacks can be set; characters the encoding cannot
        /// handle are then written as replacement characters instead of throwing.
        /// </summary>
        private static Encoding GetEncodingWithFallback(Encoding encoding)
        {
            Encoding fallbackEncoding = (Encoding)encoding.Clone();
            fallbackEncoding.EncoderFallback = EncoderFallback.ReplacementFallback;
            fallbackEncoding.DecoderFallback = DecoderFallback.ReplacementFallback;
            return fallbackEncoding;
        }

        /// <summary>
        /// Returns true when a writer is ready. An IOException on the first open, such as a file
        /// held by another process, switches to a name like trace-&lt;timestamp&gt;.log in the same
        /// folder and tries once more. Any other exception stops at once. If no attempt succeeds,
        /// _fileName is cleared, so later calls return false without trying again.
        /// </summary>
        internal bool EnsureWriter()
        {
            bool writerReady = true;
            if (_writer == null)
            {
                writerReady = false;
                if (_fileName == null)
                {
                    return writerReady;
                }
                Encoding encoding = GetEncodingWithFallback(new UTF8Encoding(false));
                string fullPath = Path.GetFullPath(_fileName);
                string dirName = Path.GetDirectoryName(fullPath);
                string fileName = Path.GetFileNameWithoutExtension(fullPath);
                string extension = Path.GetExtension(fullPath);
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        // Appends in UTF-8 without a byte order mark, with a 4096-byte buffer.
                        _writer = new StreamWriter(fullPath, true, encoding, 4096);
                        writerReady = true;
                    }
                    catch (IOException)
                    {
                        fileName = fileName + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fffffff") + extension;
                        fullPath = Path.Combine(dirName, fileName);
                        continue;
                    } catch (UnauthorizedAccessException)
                    {
                      
                    }
                    catch (Exception)
                    {                      
                    }
                    break;
                }
                if (!writerReady)
                {
                    _fileName = null;
                }               
            }
            return writerReady;
        }
    }
}
