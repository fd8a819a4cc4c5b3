/*
 * Collects the asynchronous signals for one transform of one job and turns them into one
 * ValidateTransformResult. The signals are status changes, a data payload and trace batches, each
 * filtered by exact transform hash. The subscriber callbacks only record state under a shared lock
 * and signal a completion source. WaitForResult waits for that signal or a timeout, lets trailing
 * traces settle, then has BuildResult snapshot the state. On a completed run the payload is
 * flattened into a capped preview for the wire and an uncapped full text for capture.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.JobDefinition.TransactionProvider
{
    /// <summary>
    /// Correlates one worker leaf task's asynchronous journey (output-mapper trace + terminal
    /// status) into a single <see cref="ValidateTransformResult"/>.
    /// </summary>
    /// <remarks>
    /// Routing is by <c>transformHash</c>; a terminal status (Completed, Unchanged or Errors)
    /// ends the wait. Subscriber callbacks MUST NOT block.
    /// </remarks>
    public class ValidationResultCollector : ITracingDataServiceSubscriber
    {
        private readonly string _jobId;
        private readonly string _transformHash;
        private readonly object _lock = new object();
        /// <summary>
        /// Continuations run asynchronously, so completing the source from a subscriber callback
        /// does not run the waiting caller's code on the callback's thread.
        /// </summary>
        private readonly TaskCompletionSource<bool> _completion
            = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly List<TraceEvent> _traces = new List<TraceEvent>();

        private TransformStatus _transformStatus;
        private DataServiceResult _dataServiceResult;
        /// <summary>
        /// Set when a second payload arrives for this transform. BuildResult turns it into a
        /// warning trace.
        /// </summary>
        private bool _duplicateDataPayloadObserved;

        // Post-terminal drain window: terminal-status may arrive before trailing domain traces.
        private const int TRACE_SETTLE_QUIET_MS = 150;
        /// <summary>
        /// The drain waits in 150 ms quiet windows and starts no new window once 750 ms have passed
        /// since it began.
        /// </summary>
        private const int TRACE_SETTLE_MAX_MS = 750;
        // Sample cap: at most this many rows OR bytes — whichever is hit first.
        private const int MAX_SAMPLE_ROWS = 20;
        /// <summary>
        /// These caps apply only to the wire preview; BuildFullData applies neither.
        /// </summary>
        private const int MAX_SAMPLE_BYTES = 4096;

        /// <summary>
        /// Both ids must be non-empty. The hash is the routing key that every callback compares
        /// against.
        /// </summary>
        public ValidationResultCollector(string jobId, string transformHash)
        {
            if (string.IsNullOrEmpty(jobId))
            {
                throw new ArgumentException("jobId must be non-empty.", nameof(jobId));
            }
            if (string.IsNullOrEmpty(transformHash))
            {
                throw new ArgumentException("transformHash must be non-empty.", nameof(transformHash));
            }
            this._jobId = jobId;
            this._transformHash = transformHash;
        }

        public string JobId { get { return this._jobId; } }
        public string TransformHash { get { return this._transformHash; } }

        public void TransformStatusChange(TransformStatus transformStatus)
        {
            if (transformStatus == null)
            {
                return;
            }
            if (!this.IsForThisTransform(transformStatus.TransformHash))
            {
                return;
            }
            lock (this._lock)
            {
                // Every matching status overwrites the stored one until a terminal status has
                // been stored; after that the terminal status is kept.
                TransformStatus stored = this._transformStatus;
                // Completed, Cancelled and Error count as terminal here. A non-terminal status
                // arriving after Completed leaves Completed stored, and a second terminal status
                // is ignored as well.
                if (stored == null
                 || (stored.Status != TransformStatusOptions.Completed
                  && stored.Status != TransformStatusOptions.Cancelled
                  && stored.Status != TransformStatusOptions.Error))
                {
                    this._transformStatus = transformStatus;
                }
            }
            // The status is stored before the completion is signalled, so a waiter woken here
            // finds it. TrySetResult makes repeated terminal statuses harmless.
            if (transformStatus.Status == TransformStatusOptions.Completed
             || transformStatus.Status == TransformStatusOptions.Cancelled
             || transformStatus.Status == TransformStatusOptions.Error)
            {
                this._completion.TrySetResult(true);
            }
        }

        public void OnDataServiceResult(DataServiceResult dataServiceResult)
        {
            if (dataServiceResult == null)
            {
                return;
            }
            if (!this.IsForThisTransform(dataServiceResult.TransformHash))
            {
                return;
            }
            lock (this._lock)
            {
                // A later payload replaces the earlier one, and the duplicate is flagged rather
                // than rejected.
                if (this._dataServiceResult != null)
                {
                    this._duplicateDataPayloadObserved = true;
                }
                this._dataServiceResult = dataServiceResult;
            }
        }

        public void OnTraceReceived(TraceEvent[] traceBatch)
        {
            if (traceBatch == null || traceBatch.Length == 0)
            {
                return;
            }
            lock (this._lock)
            {
                for (int i = 0; i < traceBatch.Length; i++)
                {
                    TraceEvent trace = traceBatch[i];
                    // Null entries and traces for other transforms are skipped one by one, so a
                    // batch may contribute only some of its events. The events that are kept stay
                    // in arrival order.
                    if (trace == null)
                    {
                        continue;
                    }
                    if (!this.IsForThisTransform(trace.TransformHash))
                    {
                        continue;
                    }
                    this._traces.Add(trace);
                }
            }
        }

        public async Task<ValidateTransformResult> WaitForResult(TimeSpan timeout, CancellationToken cancellationToken)
        {
            bool completed;
            try
            {
                // WaitAsync doesn't exist on netstandard2.0; WhenAny + Delay gives the same semantic.
                Task completedTask = await Task.WhenAny(this._completion.Task, Task.Delay(timeout, cancellationToken))
                                               .ConfigureAwait(false);
                // A cancelled token ends the delay task early, so WhenAny returns it. The run then
                // counts as not completed unless the terminal signal had already won.
                completed = (completedTask == this._completion.Task);
            }
            catch (OperationCanceledException)
            {
                // If cancellation surfaces as an exception instead, the run still counts as
                // completed when the terminal signal had already arrived.
                completed = this._completion.Task.IsCompleted;
            }

            // Only a run that reached a terminal status waits for trailing traces. A timed-out
            // wait returns at once with whatever was gathered.
            if (completed)
            {
                // Drain window: keep consuming batched events until events go quiet, bounded by
                // the maximum settle time.
                await this.DrainTrailingTraceAsync(cancellationToken).ConfigureAwait(false);
            }

            return this.BuildResult(completed);
        }

        private async Task DrainTrailingTraceAsync(CancellationToken cancellationToken)
        {
            // Environment.TickCount is in milliseconds. Subtracting two int readings still gives
            // the elapsed time if the counter wraps in between.
            int start = Environment.TickCount;
            int countBefore;
            int countAfter;
            // Each pass compares the trace count before and after one quiet window. For example,
            // if traces arrive during the first two windows but not the third, the loop ends after
            // about 450 ms. A steady stream stops it after the pass that crosses 750 ms.
            // Cancellation ends the drain early without raising an error.
            do
            {
                lock (this._lock)
                {
                    countBefore = this._traces.Count;
                }
                try
                {
                    await Task.Delay(TRACE_SETTLE_QUIET_MS, cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                lock (this._lock)
                {
                    countAfter = this._traces.Count;
                }
            }
            while (countAfter != countBefore && (Environment.TickCount - start) < TRACE_SETTLE_MAX_MS);
        }

        private ValidateTransformResult BuildResult(bool reachedTerminalStatus)
        {
            TransformStatus status;
            DataServiceResult dataSvcResult;
            bool duplicatePayload;
            List<TraceEvent> traces;
            lock (this._lock)
            {
                status = this._transformStatus;
                dataSvcResult = this._dataServiceResult;
                duplicatePayload = this._duplicateDataPayloadObserved;
                // The state is copied under the lock, so callbacks arriving during the build
                // cannot change the list being read.
                traces = new List<TraceEvent>(this._traces);
            }

            ValidateTransformStatus statusOut;
            string errorOut = null;

            // A timeout outranks everything stored: even a recorded payload is not projected
            // unless a terminal status was reached.
            if (!reachedTerminalStatus)
            {
                statusOut = ValidateTransformStatus.TimedOut;
            }
            else if (status == null)
            {
                statusOut = ValidateTransformStatus.Error;
                errorOut = "Terminal signal received but no status payload was recorded.";
            }
            else
            {
                switch (status.Status)
                {
                    case TransformStatusOptions.Completed:
                        statusOut = ValidateTransformStatus.Completed;
                        break;
                    case TransformStatusOptions.Cancelled:
                        // A cancelled transform is reported as Unchanged, with no error text.
                        statusOut = ValidateTransformStatus.Unchanged;
                        break;
                    default:
                        // Error, and any other status value, is reported as Error carrying the
                        // status's own error text.
                        statusOut = ValidateTransformStatus.Error;
                        errorOut = status.Error;
                        break;
                }
            }

            // Timeout / Error: deliver whatever the worker observed up to that moment, but
            // skip downstream projection (no Data → nothing to project). Always present the
            // Traces list so the wire field is stable.
            ValidateTransformResult result = new ValidateTransformResult
            {
                TransformHash = this._transformHash,
                Status = statusOut,
                Error = errorOut,
                Traces = new List<ValidateTransformTrace>(traces.Count),
            };

            // Traces are copied field by field into the wire type, keeping their arrival order,
            // before any warning trace is appended.
            for (int i = 0; i < traces.Count; i++)
            {
                TraceEvent src = traces[i];
                result.Traces.Add(new ValidateTransformTrace
                {
                    TransformId = src.TransformId,
                    TransformHash = src.TransformHash,
                    TraceType = src.TraceType,
                    Level = src.Level,
                    TraceName = src.TraceName,
                    Data = src.Data,
                });
            }

            // Only a completed run with a payload gets DataSample, DataSampleTruncated and
            // DataFull set; otherwise they keep their defaults.
            if (statusOut == ValidateTransformStatus.Completed && dataSvcResult != null)
            {
                ProjectDataSample(dataSvcResult, result);
            }

            if (duplicatePayload)
            {
                // Single-payload contract per leaf task — a second payload is anomalous. Keep
                // the most recent and signal the anomaly in the trace list rather than mutating
                // the envelope shape.
                result.Traces.Add(new ValidateTransformTrace
                {
                    TransformId = string.Empty,
                    TransformHash = this._transformHash,
                    TraceType = (int)Pelrobex.Log.TraceType.PlainText,
                    Level = 0,
                    TraceName = "ValidateTransform.Warning",
                    Data = "More than one data payload was emitted for this transform; only the last was retained.",
                });
            }

            return result;
        }

        private static void ProjectDataSample(DataServiceResult dataServiceResult, ValidateTransformResult result)
        {
            bool truncated = false;
            // Truncated starts false and is only raised when a cap drops a row or a character from
            // the preview.
            result.DataSample = BuildDataSample(dataServiceResult.Data, ref truncated);
            result.DataSampleTruncated = truncated;
            result.DataFull = BuildFullData(dataServiceResult.Data);
        }

        // Unbounded flatten for capture-file persistence. Same shapes as the sample
        // path, but every row is included — the capture must be the complete result-set, not
        // the 20-row / 4 KB preview that ships on the wire. Pure: inspects only the
        // payload object passed in.
        private static string BuildFullData(object data)
        {
            // Payload shapes are tried in order: JSON element, string, any other enumerable, then
            // ToString. String is tested before IEnumerable because a string is itself enumerable
            // as characters.
            if (data == null)
            {
                return string.Empty;
            }
            if (data is JsonElement element)
            {
                return FullFromJsonElement(element);
            }
            if (data is string dataString)
            {
                return dataString;
            }
            if (data is System.Collections.IEnumerable enumerable)
            {
                return string.Join("\n", EnumerableAsRowStrings(enumerable));
            }
            return data.ToString();
        }

        // Mirror of BuildSampleFromJsonElement, minus the row/byte cap. Same container rules: a sole
        // array property of an envelope (e.g. {"rows":[…]}) flattens; anything else falls back
        // to single-line raw JSON text.
        private static string FullFromJsonElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return string.Empty;
                case JsonValueKind.String:
                    return element.GetString() ?? string.Empty;
                case JsonValueKind.Array:
                    return string.Join("\n", JsonArrayAsRowStrings(element));
                case JsonValueKind.Object:
                    // For example, {"rows":["a","b"],"count":2} renders as two lines, a and b. An
                    // object with no array property, or with two of them, renders as its raw JSON.
                    if (TryGetSingleArrayProperty(element, out JsonElement arrayProperty))
                    {
                        return string.Join("\n", JsonArrayAsRowStrings(arrayProperty));
                    }
                    return element.GetRawText();
                default:
                    return element.GetRawText();
            }
        }

        // Rendering rules:
        //   • Envelope {"rows":[…]} → extract the array, row-ise.
        //   • Array  [<row>, …]      → row-ise each item (strings used as the cell value;
        //                              objects/scalars via RawValue string form).
        //   • String                 → cap bytes + rows along the newline split count.
        //   • Other / null           → ToString(), capped to max bytes.
        private static string BuildDataSample(object data, ref bool truncated)
        {
            if (data == null)
            {
                return string.Empty;
            }

            if (data is JsonElement element)
            {
                return BuildSampleFromJsonElement(element, ref truncated);
            }

            if (data is string dataString)
            {
                return CapText(dataString, ref truncated);
            }

            if (data is System.Collections.IEnumerable enumerable)
            {
                return CapRows(EnumerableAsRowStrings(enumerable), ref truncated);
            }

            // ToString may return null for some types, so the code falls back to an empty string.
            return CapText(data.ToString() ?? string.Empty, ref truncated);
        }

        private static string BuildSampleFromJsonElement(JsonElement element, ref bool truncated)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return string.Empty;

                case JsonValueKind.String:
                    return CapText(element.GetString() ?? string.Empty, ref truncated);

                case JsonValueKind.Array:
                    return CapRows(JsonArrayAsRowStrings(element), ref truncated);

                case JsonValueKind.Object:
                    if (TryGetSingleArrayProperty(element, out JsonElement arrayProperty))
                    {
                        return CapRows(JsonArrayAsRowStrings(arrayProperty), ref truncated);
                    }
                    return CapText(element.GetRawText(), ref truncated);

                default:
                    return CapText(element.GetRawText(), ref truncated);
            }
        }

        private static bool TryGetSingleArrayProperty(JsonElement obj, out JsonElement arrayValue)
        {
            // arrayValue is overwritten by each array met, but it is only reported when exactly
            // one array-valued property exists; zero or several return false.
            arrayValue = default;
            int arrayCount = 0;
            foreach (JsonProperty prop in obj.EnumerateObject())
            {
                if (prop.Value.ValueKind == JsonValueKind.Array)
                {
                    arrayValue = prop.Value;
                    arrayCount++;
                }
            }
            return arrayCount == 1;
        }

        private static IEnumerable<string> JsonArrayAsRowStrings(JsonElement array)
        {
            foreach (JsonElement item in array.EnumerateArray())
            {
                // Strings yield their unquoted value and every other item yields its raw JSON. For
                // example, ["x", 5, {"a":1}] gives the rows x, 5 and {"a":1}.
                yield return item.ValueKind switch
                {
                    JsonValueKind.String => item.GetString() ?? string.Empty,
                    _ => item.GetRawText(),
                };
            }
        }

        private static IEnumerable<string> EnumerableAsRowStrings(System.Collections.IEnumerable enumerable)
        {
            foreach (object item in enumerable)
            {
                // A null item becomes an empty row, so it still occupies its place in the output.
                if (item == null)
                {
                    yield return string.Empty;
                    continue;
                }
                if (item is string s)
                {
                    yield return s;
                    continue;
                }
                if (item is JsonElement itemElement)
                {
                    yield return itemElement.ValueKind switch
                    {
                        JsonValueKind.String => itemElement.GetString() ?? string.Empty,
                        _ => itemElement.GetRawText(),
                    };
                    continue;
                }
                yield return item.ToString();
            }
        }

        private static string CapRows(IEnumerable<string> rows, ref bool truncated)
        {
            List<string> picked = new List<string>(MAX_SAMPLE_ROWS);
            foreach (string r in rows)
            {
                // The check runs before adding, so exactly 20 rows are kept without truncation,
                // and truncated is raised only when a 21st row exists. Rows beyond that one are
                // never enumerated.
                if (picked.Count == MAX_SAMPLE_ROWS)
                {
                    truncated = true;
                    break;
                }
                picked.Add(r);
            }
            string joined = string.Join("\n", picked);
            // The joined rows then also face the size cap, so 20 long rows can still be cut.
            return CapBytes(joined, ref truncated);
        }

        private static string CapText(string text, ref bool truncated)
        {
            // Null or empty text returns empty and leaves truncated unchanged.
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            string candidate = text;
            // Lines are split on '\n' only, so a preceding '\r' stays attached to its line.
            string[] lines = candidate.Split('\n');
            if (lines.Length > MAX_SAMPLE_ROWS)
            {
                candidate = string.Join("\n", lines, 0, MAX_SAMPLE_ROWS);
                truncated = true;
            }
            return CapBytes(candidate, ref truncated);
        }

        private static string CapBytes(string sample, ref bool truncated)
        {
            // The limit is compared with the string's Length, which counts UTF-16 characters, and
            // the cut keeps the first 4096 of them.
            if (sample.Length > MAX_SAMPLE_BYTES)
            {
                sample = sample.Substring(0, MAX_SAMPLE_BYTES);
                truncated = true;
            }
            return sample;
        }

        private bool IsForThisTransform(string transformHash)
        {
            // The comparison is ordinal and case-sensitive. A null hash never matches, because the
            // constructor rejects an empty one.
            return string.Equals(transformHash, this._transformHash, StringComparison.Ordinal);
        }
    }
}
