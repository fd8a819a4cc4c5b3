using System;
using System.ServiceModel;
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;

using Pelrobex.Utils;
using Pelrobex.Utils.DTO;



namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Owns one SOAP client and one CRM session. Dispose logs off and closes the client.
    /// </summary>
    internal class SOAPLogon : IDisposable
    {
        private const string SOAP_CLIENT_CONFIG = "SOAPClient.config";

        private const string SOAP_URI_FMT = "{0}eware.dll/WebServices/SOAP";

        private SessionHeader _sessionHeader;
        private WebServiceSoapPortClient _webService;


        /// <summary>
        /// Web Service proxy
        /// </summary>
        internal WebServiceSoapPort WebService
        {
            get { return _webService; }
        }


        /// <summary>
        /// Session Header
        /// </summary>
        public SessionHeader SessionHeader
        {
            get { return _sessionHeader; }
        }

        /// <summary>
        ///  Get the system id
        /// </summary>
        public string SystemId { get; private set; }

        /// <summary>
        /// Get The User Id
        /// </summary>
        public string UserId { get;  private set; }


        /// <summary>
        ///     Perform logon activity
        /// </summary>
        /// <param name="system"></param>
        internal void Logon(SystemConnectorDTO system)
        {
            // The connection string holds the (decrypted) CRM base address. A base ending in "crm"
            // becomes "crm/eware.dll/WebServices/SOAP".
            string uri = system.ConnectionString;
            // ensure a trailing / to standardise
            uri = uri.EndsWith("/") ? uri : uri + "/";
            // build the string using the required sageCRM suffix
            uri = string.Format(SOAP_URI_FMT, uri);
            // create the binding
            EndpointAddress endPointAddress = new EndpointAddress(uri);
            BasicHttpBinding binding = NetUtil.CreateHttpBinding(SOAP_CLIENT_CONFIG, this, String.Empty, endPointAddress);
            UserId = system.UserId;
            _webService = new WebServiceSoapPortClient(binding, endPointAddress);

            // The session id returned here must go in the header of every later call, which is why
            // it is kept in _sessionHeader.
            logonresult result = _webService.logon(UserId, system.Password);
            TraceWriter.WriteTrace("SOAP Logon - Logon - " + UserId);
            _sessionHeader = new SessionHeader();
            _sessionHeader.sessionId = result.sessionid;
            SystemId = system.SystemId;
        }


        /// <summary>
        /// Return the URI the current service points to
        /// </summary>
        public string Uri
        {
            get
            {
                try
                {
                    // Returns empty unless the client is open. Any exception while reading the
                    // address also yields empty.
                    if (_webService != null && _webService.State == CommunicationState.Opened)
                    {
                        return _webService.Endpoint.Address.Uri.ToString();
                    }
                    return string.Empty;
                }
                catch (Exception )
                {
                    return string.Empty;
                }
            }
        }


        /// <summary>
        ///     Perform logoff activity
        /// </summary>
        internal void Logoff()
        {

            if (_webService != null)
            {
                if (_sessionHeader != null)
                {
                    // Logoff is sent only while a session exists, but the client is closed either
                    // way.
                    _webService.logoff(_sessionHeader, _sessionHeader.sessionId);
                    TraceWriter.WriteTrace("SOAP Logoff - Logged Off");
                    _sessionHeader = null;
                }
                _webService.Close();
                _webService = null;
            }
        }


        /// <summary>
        /// The finalizer passes false, so it never logs off. A session ends only through Dispose or
        /// Logoff.
        /// </summary>
        ~SOAPLogon()
        {
            Dispose(false);
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Logoff();
            }
        }

    }
}
