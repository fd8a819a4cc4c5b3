/*
 * Hosts one job's transform process in its own AppDomain named after the job id. The constructor
 * creates the domain and a TransformProcess inside it, and Dispose releases that process and
 * unloads the domain. IsRunning is a plain flag that callers set and read.
 */
using System;
using System.IO;
using System.Reflection;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.DataService
{
    public class LoadedTransformProcess : ILoadedTransformProcess, IDisposable
    {
        public LoadedTransformProcess(string jobId)
        {
            JobId = jobId;
            // Loading runs inside the constructor, so if it fails no object is returned.
            LoadProcess();
        }

        private AppDomain _appDomain;
        public ITransformProcess TransformProcess { get; private set; }

        public string JobId { get; }

        public bool IsRunning { get; set; }

        private void LoadProcess()
        {
            // The new domain probes for assemblies in the folder that holds this assembly, so it
            // can load TransformProcess.
            AppDomainSetup appDomainSetup = new AppDomainSetup()
            {
                ApplicationBase = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
            };

            _appDomain = AppDomain.CreateDomain(JobId, AppDomain.CurrentDomain.Evidence, appDomainSetup);

            try
            {
                TransformProcess = (TransformProcess)_appDomain.CreateInstanceAndUnwrap(
                    Assembly.GetExecutingAssembly().FullName,
                    typeof(TransformProcess).FullName,
                    true,
                    BindingFlags.Default,
                    null,
                    new object[] { JobId },
                    null,
                    null);
            }
            catch
            {
                // The half-built domain is unloaded before rethrowing, because no Dispose call can
                // follow a failed constructor.
                AppDomain.Unload(_appDomain);
                throw;
            }
        }

        private void WriteToTrace(string method, string message)
        {
            Tracer.WriteTrace(JobId, nameof(LoadedTransformProcess), method, message);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the process and the domain; the finalizer path
            // does nothing.
            if (disposing)
            {
                (TransformProcess as TransformProcess).Dispose();
                TransformProcess = null;
                AppDomain.Unload(_appDomain);
            }
        }

        ~LoadedTransformProcess()
        {
            Dispose(false);
        }
    }
}
