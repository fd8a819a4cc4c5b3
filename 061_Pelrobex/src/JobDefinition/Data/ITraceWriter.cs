/*
 * Disposable sink that writes trace event data under a job id.
 */
using System;

namespace Pelrobex.JobDefinition.Data
{
    public interface ITraceWriter : IDisposable
    {
        void WriteTrace(string jobId, TraceEventArgs tracerDto);
    }
}
