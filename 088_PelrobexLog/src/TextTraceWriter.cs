/*
 * Registers one TextTraceListener per trace name in the process-wide Trace.Listeners collection,
 * writing to <DebugPath>\<name>.log, and writes through Trace. Instances with the same name share
 * the first listener registered under it, and disposing any of them flushes, closes and removes
 * that shared listener. Messages reach every registered Trace listener, not only this one.
 */
using System;
using System.Diagnostics;
using Pelrobex.Utils.Services;
using System.IO;

namespace Pelrobex.Log
{
    public class TextTraceWriter : IDisposable
    {
        private readonly string _jobId;
        private readonly string _tfmId;

        public string TraceName { get;}
        private bool disposed = false;

        public TextTraceWriter(string traceName, ConfigurationServices configurationServices)
        {            
            TraceName = traceName;

            // Another listener already has this name, so it is reused and no file is opened here.
            if (GetOpenTraceListener() != null)
            {
                return;
            }
            var textTrace = new TextTraceListener(Path.Combine(configurationServices.ConfigurationProvider.DebugPath, TraceName + ".log"), TraceName);
            Trace.Listeners.Add(textTrace);
            // Applies to all of Trace: every write is flushed to each listener at once.
            Trace.AutoFlush = true;
        }

        public void WriteLine  (string jobId, string tfmId, string message)
        {
            // Example: WriteLine("J1", "T2", "done") writes J1 - T2 - done, which
            // TextTraceListener then prefixes with the time and thread id.
            Trace.WriteLine(jobId + " - " + tfmId + " - " + message);
        }

        public void WriteLine(string message)
        {
            Trace.WriteLine(message);
        }
        private TraceListener GetOpenTraceListener()
        {
            try
            {
                for (var i = 0; i < Trace.Listeners.Count; i++)
                {
                    var listener = Trace.Listeners[i]; 
                    if (listener.Name == TraceName)
                    {
                        return listener;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while scanning are reported through Trace and treated as no listener
                // found.
                System.Diagnostics.Trace.WriteLine("Error accessing Trace Listeners: " + ex.Message);
            }
            return null;
        }

        protected virtual void Dispose(bool disposing )
        {
            if  (!disposed)
            {
                if (disposing)
                {                  
                    var listener = GetOpenTraceListener();

                    if (listener != null)
                    {
                        listener.Flush();
                        listener.Close();
                        Trace.Listeners.Remove(listener);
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
