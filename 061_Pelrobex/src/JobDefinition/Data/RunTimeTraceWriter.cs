/*
 * Writes trace events to text trace writers, one per trace name, each created on first use and
 * kept for the life of this object. Events whose Level lacks the Trace flag are dropped. The rest
 * are written as a line carrying the job id, the transform id and the data. Disposing disposes
 * every writer created so far, and later calls do nothing.
 */
using Pelrobex.Log;
using Pelrobex.Utils.Services;
using ThreadSafeDictionary = Pelrobex.Utils.Collections.ThreadSafeDictionary<string, Pelrobex.Log.TextTraceWriter>;

namespace Pelrobex.JobDefinition.Data
{
    public class RunTimeTraceWriter:ITraceWriter
    {
        private bool disposed=false;
        private ThreadSafeDictionary _traceWriters =
            new ThreadSafeDictionary();
        private ConfigurationServices _configurationServices;
        public RunTimeTraceWriter(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
        }
        public void WriteTrace(string jobId, TraceEventArgs tracerDto)
        {
            // HasFlag tests a single bit, so a combined Level that includes Trace is still
            // written.
            if (tracerDto.Level.HasFlag(TraceLevel.Trace))
            {
                TextTraceWriter traceWriter;
                // The lookup runs first without the lock, and only a miss takes it; the second
                // ContainsKey check stops two callers that both missed from each adding a writer
                // for the same name.
                if(!_traceWriters.TryGetValue(tracerDto.TraceName,out traceWriter))
                {
                    lock (_traceWriters)
                    {
                        if (!_traceWriters.ContainsKey(tracerDto.TraceName))
                        {
                            traceWriter = new TextTraceWriter(tracerDto.TraceName, _configurationServices);
                            _traceWriters.Add(tracerDto.TraceName, traceWriter);
                        }
                        else
                        {
                            traceWriter = _traceWriters[tracerDto.TraceName];
                        }
                    }
                }
                traceWriter.WriteLine(jobId, tracerDto.TransformId, tracerDto.Data);
            }
        }
        protected virtual void Dispose(bool disposing)
        {
            if(!disposed)
            {
                if(disposing)
                {
                    foreach (TextTraceWriter tw in _traceWriters.Values)
                    {
                        tw.Dispose();
                    }
                }
                disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
