/*
 * Batches connector writes into calls that carry several functions and matches each answer back to
 * its write. Write queues a built function under a fresh control id. Once the pending count
 * reaches the batch size, Send posts the whole queue and hands the triggering write's result or
 * error straight back to its caller. Every other write in that call is reported through the
 * posted, late-failure and deferred callbacks. Post resends writes reported as still in process
 * until the requester's resend limit runs out, and PushGate wraps a monitor so writes can be
 * serialized and the lock given up around waits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Intacct
{
    /* Collects writes into one call of functions, each tagged with its own control id, and matches
     * every answer back to its write by that id. */
    sealed class PushBatch
    {
        /// <summary>
        /// An answer with this error number is sorted by its description text into a write that was
        /// already recorded or one still in process.
        /// </summary>
        internal const string ALREADY_RUN_ERROR = "XL03000010";
        const string ALREADY_RECORDED_TEXT = "already been recorded";
        const string IN_PROCESS_TEXT = "in process";

        readonly IntacctProcessRequester           _requester;
        readonly int                               _size;
        readonly string                            _controlIdPrefix;
        readonly Action<Transaction, Exception>    _onLateFailure;
        readonly Action<Transaction>               _onPosted;
        readonly Action<Transaction, string>       _onWarning;

        /* The key of the record being pushed; a repeat of it flushes the pending batch. */
        string _recordKey;

        readonly List<PendingWrite> _pending = new List<PendingWrite>();

        public PushBatch(IntacctProcessRequester requester, int size, string controlIdPrefix, Action<Transaction, Exception> onLateFailure, Action<Transaction> onPosted, Action<Transaction, string> onWarning)
        {
            _requester       = requester;
            _size            = size;
            _controlIdPrefix = controlIdPrefix;
            _onLateFailure   = onLateFailure;
            _onPosted        = onPosted;
            _onWarning       = onWarning;
        }

        /// <summary>
        /// With a size of 1 every Write is posted as soon as it is queued, so the only write in
        /// each call is the caller's own.
        /// </summary>
        public static PushBatch OneByOne(IntacctProcessRequester requester, Action<Transaction, string> onWarning = null) =>
            new PushBatch(requester, size: 1, controlIdPrefix: null, onLateFailure: null, onPosted: null, onWarning);

        /* Flushes the batch when a pending write already belongs to this record. */
        public void BeginRecord(string key)
        {
            _recordKey = key;
            // Flushing before the new record's writes are queued keeps two writes with the same
            // key out of one call.
            if (key != null && _pending.Any(write => write.Key == key))
            {
                Flush();
            }
        }

        public string Write(Transaction transaction, Func<string> buildFunction)
        {
            string function;
            try
            {
                function = buildFunction();
            }
            catch (Exception ex)
            {
                // A failing builder adds nothing to the batch, so the pending writes are
                // untouched.
                throw IntacctProcessRequester.WriteError(ex.Message);
            }

            // For example, the prefix "P" gives "P-" followed by a new GUID, and a null prefix
            // gives the GUID alone.
            var controlId = _controlIdPrefix == null
                ? Guid.NewGuid().ToString()
                : string.Format("{0}-{1}", _controlIdPrefix, Guid.NewGuid());
            var write = new PendingWrite(transaction, _recordKey, controlId, function);
            _pending.Add(write);

            if (_pending.Count < _size)
            {
                // An empty string only means the write is queued; its real result reaches
                // callbacks registered through Defer once the batch is sent.
                return string.Empty;
            }

            // The write that filled the batch is passed as caller, so its outcome is thrown or
            // returned here rather than through the late callbacks.
            Send(write);
            if (write.Error != null)
            {
                throw write.Error;
            }

            Posted(write);
            return write.Result;
        }

        /* Holds a callback until the pending write of the same data has answered. Returns false when
         * no such write is pending. */
        public bool Defer(Transaction transaction, Action<string> onWritten)
        {
            // Matching is by reference to the same Data object, and the most recently queued match
            // wins.
            var write = _pending.LastOrDefault(pending => ReferenceEquals(pending.Transaction.Data, transaction.Data));
            if (write == null)
            {
                return false;
            }

            write.OnWritten.Add(onWritten);
            return true;
        }

        public void Flush()
        {
            if (_pending.Count > 0)
            {
                Send(null);
            }
        }

        /* Posts the batch and completes every write other than the caller's. */
        void Send(PendingWrite caller)
        {
            // The queue is copied and cleared before posting, so writes made from callbacks during
            // completion start a new batch.
            var writes = new List<PendingWrite>(_pending);
            _pending.Clear();

            Post(writes);

            foreach (var write in writes.Where(write => write != caller))
            {
                Complete(write);
            }
        }

        void Post(List<PendingWrite> writes)
        {
            var unresolved = writes;
            Stopwatch resendTimer = null;

            while (true)
            {
                // Holds the message of an unanswered request so the final error can quote it if
                // the resend limit is reached.
                var unanswered = (string)null;
                try
                {
                    var functions = new StringBuilder();
                    unresolved.ForEach(write => functions.AppendFormat(
                        IntactXMLBodyTemplates.BATCHFUNCTIONTEMPLATE,
                        write.ControlId, write.Function));
                    var results = _requester.WriteFunctions(functions.ToString()).Cast<XmlNode>().ToList();
                    // Each write is tested against the same result list; the lone-result fallback
                    // applies only when exactly one write was sent.
                    unresolved.ForEach(write => SetOutcome(write, ResultFor(write, results, unresolved.Count == 1)));
                    // Only writes answered as still in process are sent again, under the control
                    // ids they already have.
                    unresolved = unresolved.Where(write => write.InProcess).ToList();
                }
                catch (UnansweredRequestException indeterminate)
                {
                    // An unanswered request leaves every unresolved write in place to be sent
                    // again.
                    unanswered = indeterminate.Message;
                }
                catch (Exception caught)
                {
                    // Any other failure ends the attempt and marks every still unresolved write
                    // with the same error.
                    unresolved.ForEach(write => write.Error = IntacctProcessRequester.WriteError(caught.Message));
                    return;
                }

                if (unresolved.Count == 0)
                {
                    return;
                }

                // The timer starts after the first attempt that leaves writes unresolved, so the
                // limit counts from the first resend.
                resendTimer = resendTimer ?? Stopwatch.StartNew();
                if (resendTimer.Elapsed >= _requester.ResendLimit)
                {
                    // The limit is shown in whole seconds; for example, 90.4 seconds is formatted
                    // as "90".
                    var fv = _requester.ResendLimit.TotalSeconds.ToString("0", CultureInfo.CurrentCulture);
                    var error = unanswered == null
                        ? string.Format(IntacctRsrc.WRITE_STILL_IN_PROCESS, fv)
                        : string.Format(IntacctRsrc.WRITE_UNANSWERED, fv, Environment.NewLine, unanswered);
                    unresolved.ForEach(write => write.Error = IntacctProcessRequester.WriteError(error));
                    return;
                }

                _requester.WaitToResend();
            }
        }

        /* The result carrying the write's control id; a lone write takes a lone result. */
        static XmlNode ResultFor(PendingWrite write, List<XmlNode> results, bool alone)
        {
            var result = results.FirstOrDefault(node => node.SelectSingleNode("controlid")?.InnerText == write.ControlId);
            // If no control id matches, a single write still takes a single result.
            return result ?? (alone && results.Count == 1 ? results[0] : null);
        }

        static void SetOutcome(PendingWrite write, XmlNode result)
        {
            // Cleared first so a write that was in process on an earlier attempt drops out of the
            // resend list once it gets a final answer.
            write.InProcess = false;
            if (result == null)
            {
                write.Error = IntacctProcessRequester.WriteError(string.Format(IntacctRsrc.BATCH_RESULT_MISSING, write.ControlId));
                return;
            }

            var errors = result.SelectSingleNode("errormessage");
            var message = IntacctProcessRequester.GetErrorTextFromNode(errors);
            if (string.IsNullOrEmpty(message))
            {
                write.Result = result.OuterXml;
            }
            else if (IsAlreadyRun(errors, ALREADY_RECORDED_TEXT))
            {
                // Already recorded counts as posted but leaves Result null, and Posted adds a
                // warning for it.
                write.PostedEarlier = true;
            }
            else if (IsAlreadyRun(errors, IN_PROCESS_TEXT))
            {
                // This write stays unresolved and Post sends it again after waiting.
                write.InProcess = true;
            }
            else
            {
                write.Error = IntacctProcessRequester.WriteError(message);
            }
        }

        static bool IsAlreadyRun(XmlNode errors, string text)
        {
            // Each error must carry the error number and contain the text, ignoring case, in its
            // description and description2 joined by a space.
            return errors.SelectNodes("error").Cast<XmlNode>().Any(error =>
                error.SelectSingleNode("errorno")?.InnerText == ALREADY_RUN_ERROR
                && ((error.SelectSingleNode("description")?.InnerText + " " + error.SelectSingleNode("description2")?.InnerText)
                        .IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        void Posted(PendingWrite write)
        {
            _onPosted?.Invoke(write.Transaction);
            // The posted callback still runs for an earlier posting, and the warning follows it.
            if (write.PostedEarlier)
            {
                _onWarning?.Invoke(write.Transaction, IntacctRsrc.WRITE_ALREADY_POSTED);
            }
        }

        void Complete(PendingWrite write)
        {
            if (write.Error != null)
            {
                // Callbacks waiting on a failed write are never run.
                _onLateFailure(write.Transaction, write.Error);
                return;
            }

            Posted(write);
            try
            {
                // A throwing callback is reported as a late failure, and callbacks after it in the
                // list do not run.
                write.OnWritten.ForEach(onWritten => onWritten(write.Result));
            }
            catch (Exception ex)
            {
                _onLateFailure(write.Transaction, ex);
            }
        }

        /// <summary>
        /// Holds one queued function with its outcome; exactly one of Result, Error or
        /// PostedEarlier is set once a final answer arrives.
        /// </summary>
        sealed class PendingWrite
        {
            /* Callbacks waiting on this write's result. */
            public List<Action<string>> OnWritten { get; } = new List<Action<string>>();

            public PendingWrite(Transaction transaction, string key, string controlId, string function)
            {
                Transaction = transaction;
                Key         = key;
                ControlId   = controlId;
                Function    = function;
            }

            public Transaction Transaction { get; }
            public string      Key         { get; }
            public string      ControlId   { get; }
            public string      Function    { get; }

            /// <summary>
            /// Result holds the whole result node's XML, including its control id.
            /// </summary>
            public string    Result        { get; set; }
            public Exception Error         { get; set; }
            public bool      PostedEarlier { get; set; }
            public bool      InProcess     { get; set; }
        }
    }
    /* Serializes writes on the connection through enter/exit pairs. */
    internal sealed class PushGate
    {
        readonly object _lock = new object();

        public void Enter() => Monitor.Enter(_lock);

        public void Exit() => Monitor.Exit(_lock);

        /* Releases the gate while the given work runs, when the current thread holds it. */
        public T Outside<T>(Func<T> wait)
        {
            // A thread that does not hold the gate runs the work without touching the monitor.
            if (!Monitor.IsEntered(_lock))
            {
                return wait();
            }

            // Monitor.Exit drops one level of entry, so a thread that entered more than once keeps
            // the gate while the work runs.
            Monitor.Exit(_lock);
            try
            {
                return wait();
            }
            finally
            {
                // Re-entering in finally means the caller holds the gate again even when the work
                // throws.
                Monitor.Enter(_lock);
            }
        }
    }
}
