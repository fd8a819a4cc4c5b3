/*
 * Points the inherited HTTP namespace setup at a ConnectionTester path on the same scheme, host
 * and port as the IMan data service URI.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Configuration
{
#pragma warning disable 618
    [Obsolete("Shouldn't be used as services use net.tcp now")]
    class HttpNamespaceConnectionTester : HttpNamespaceIManData
    {
	    private const string CONNECTOR_PRESENTER_SVC_PATH = "ConnectionTester";

#pragma warning restore 618
        /// <summary>
        /// Identifies the URI for the Connection test namespace
        /// ej. http://server:port/ConnectionTester/
        /// </summary>
        protected override Uri ServiceUri
        {
            get
            {
                return new Uri( new Uri( ConfigurationUtil.IManDataServiceURI().GetComponents( UriComponents.SchemeAndServer, UriFormat.Unescaped ) ), CONNECTOR_PRESENTER_SVC_PATH + "/" );
            }
        }
    }
}
