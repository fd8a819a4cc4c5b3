/*
 * Builds one shared connector factory lazily under a lock and passes every static member on to it.
 * The first use of any member creates it.
 */
using System.Collections.Generic;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// The process-wide connector factory: on first use the add-in directories are scanned into one
    /// <see cref="ConnectorFactoryInstance"/>, which every caller then shares.
    /// </summary>
    public static class ConnectorFactory
    {
        private static readonly object _syncLock = new object();
        private static ConnectorFactoryInstance _instance;

        public static ConnectorFactoryInstance Instance
        {
            get
            {
                // The null check and the creation happen under the same lock, so callers that
                // arrive together all get one instance. Every read takes the lock, even after the
                // instance exists.
                lock (_syncLock)
                {
                    if (_instance == null)
                    {
                        ConnectorFactoryInstance instance = new ConnectorFactoryInstance();
                        // _instance is set only after Reset returns, so no caller gets an instance
                        // that Reset has not run on. If Reset throws, _instance stays null and the
                        // next access starts over.
                        CustomConnectorLoader.Reset(instance);
                        _instance = instance;
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Each of these members reads Instance, so any one of them can be the call that creates
        /// the factory.
        /// </summary>
        public static List<Connector> Connectors => Instance.Connectors;

        public static Connector GetConnector(string assembly) => Instance.GetConnector(assembly);

        public static ICustomMetaExtender GetExtender(string assembly, bool readerExtender) => Instance.GetExtender(assembly, readerExtender);

        public static void LoadLanguage(string language) => Instance.LoadLanguage(language);
    }
}
