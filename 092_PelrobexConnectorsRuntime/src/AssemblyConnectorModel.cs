using System;
using System.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    /// <summary>
    /// Models an assembly of connectors on disk
    /// </summary>
    public class AssemblyConnectorModel : IDisposable
    {
        /// <summary>
        /// The associated assembly
        /// </summary>
        public Assembly AssemblyFile { get; set; }

        /// <summary>
        /// The connector filename
        /// </summary>
        public string ConnectorFile { get; set; }

        /// <summary>
        /// The version description
        /// </summary>
        public string VersionDesc { get; set; }

        /// <summary>
        /// The version comment
        /// </summary>
        public string VersionComment { get; set; }

        /// <summary>
        /// The license group
        /// </summary>
        public string LicenseGroup { get; set; }

        /// <summary>
        /// The reader connector
        /// </summary>
        public ConnectorModel ReaderModel { get; set; }

        /// <summary>
        /// The transform connector
        /// </summary>
        public ConnectorModel ConnectorModel { get; set; }

        /// <summary>
        /// The authorisation check of the assembly
        /// </summary>
        public ConnectorAuthorise ConnectorAuthorise { get; set; }

        /// <summary>
        /// Dispose connectors
        /// </summary>
        ~AssemblyConnectorModel()
        {
            // Finaliser path: disposing is false, so nothing managed is touched here.
            Dispose(false);
        }

        /// <inheritdoc cref="IDisposable"/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Dispose the model
        /// </summary>
        /// <param name="disposing">we are disposing - not a finaliser</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Child models are disposed only when ConnectorModel implements IDisposable at
                // runtime. Otherwise this does nothing. AssemblyFile is never unloaded here.
                if (ReaderModel != null && ReaderModel is IDisposable disposableReader)
                {
                    disposableReader.Dispose();
                }

                if (ConnectorModel != null && ConnectorModel is IDisposable disposableConnector)
                {
                    disposableConnector.Dispose();
                }
            }
        }
    }
}
