using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.ServiceModel;
using Pelrobex.Connectors.SageX3.X3WebService;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Pelrobex.Connectors.SageX3
{
    /// <summary>
    /// Implements the concept of a login which allows different casses to create secured
    /// transactions. This also handles setting up remote configuration file for secure communications.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All code is in use.")]
    internal class SageX3Logon
    {
        #region Const data

        /// <summary>
        /// Connection string token - Server
        /// </summary>
        public const string CONNECT_STR_SERVER = "server";

        /// <summary>
        /// Connection string token - Language
        /// </summary>
        public const string CONNECT_STR_LANG = "lang";

        /// <summary>
        /// Connection string token - version
        /// </summary>
        public const string CONNECT_STR_VERSION = "ver";

        /// <summary>
        /// Connection string token - timeout
        /// </summary>
        public const string CONNECT_STR_TIMEOUT = "timeout";

        /// <summary>
        /// The soap client configuration name
        /// </summary>
        private const string SOAP_CLIENT_CONFIG = "SOAPClient.config";

        /// <summary>
        /// Language option - English
        /// </summary>
        private const string DEFAULT_LANGUAGE = "ENG";

        /// <summary>
        /// The default version
        /// </summary>
        private const LogonVersion DEFAULT_VERSION = LogonVersion.v6;

        /// <summary>
        /// The default timeout secs
        /// </summary>
        private const int DEFAULT_TIMEOUT_SECONDS = 60;

        /// <summary>
        /// Context options used as the header of the soap call.
        /// </summary>
        private const string CONTEXT_OPTIONS_FMT = "adxwss.trace.on={0}&adxwss.trace.size=16384&adonix.trace.on={0}&adonix.trace.level=3&adonix.trace.size=8";

        /// <summary>
        /// Trace on flag
        /// </summary>
        private const string TRACE_ON = "on";

        /// <summary>
        /// Trace off flag
        /// </summary>
        private const string TRACE_OFF = "off";

        /// <summary>
        /// The URI path structure for V6
        /// </summary>
        private const string URI_PATH_V6 = "adxwsvc/services/CAdxWebServiceXmlCC";

        /// <summary>
        /// The URI path structure for V9
        /// </summary>
        private const string URI_PATH_V9 = "soap-generic/syracuse/collaboration/syracuse/CAdxWebServiceXmlCC";

        #endregion
        #region Fields

        /// <summary>
        /// The system
        /// </summary>
        private SystemConnectorDTO _system;

        /// <summary>
        /// The call context - this defines who can logon to the system and what environment they can logon to.
        /// </summary>
        private CAdxCallContext _callContext;

        /// <summary>
        /// The webservice version the request is for.
        /// </summary>
        private LogonVersion _logonVersion = LogonVersion.v6;

        /// <summary>
        /// The timeout of an webservice call
        /// </summary>
        private int _timeOutSeconds = DEFAULT_TIMEOUT_SECONDS;

        /// <summary>
        /// Context options
        /// </summary>
        private string _contextOptions;

        /// <summary>
        /// Was logon successful
        /// </summary>
        private bool _hasLoggedOn;

        /// <summary>
        /// Passed to ConfigurationFile each time a client is created.
        /// </summary>
        private ConfigurationServices _configurationServices;

        #endregion
                
        /// <summary>
        /// Initialise this instance.
        /// </summary>
        public SageX3Logon()
        {
            // The trace setting is read once, when the object is constructed, so changing
            // TraceWriter.Trace later does not affect this logon's requests.
            string traceOn = TraceWriter.Trace ? TRACE_ON : TRACE_OFF;
            _contextOptions = string.Format(CONTEXT_OPTIONS_FMT, traceOn);

            _configurationServices = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), new Pelrobex.Utils.Windows.Implementation.WindowsConfigurationProvider());
        }

        /// <summary>
        /// Gets the call context.
        /// </summary>
        public CAdxCallContext CallContext
        {
            get { return _callContext; }
        }

        /// <summary>
        /// Set by Logon; CreateClientPrivate reads it, so it must be assigned before any client is
        /// built.
        /// </summary>
        public string WebserviceUri { get; private set; }

        public string Language { get; private set; }

        /// <summary>
        /// Logons to x3 server.
        /// </summary>
        /// <param name="system">The system.</param>
        public void Logon(SystemConnectorDTO system)
        {
            _system = system;

            CAdxWebServiceXmlCCClient cll = null;

            try
            {
                CAdxResultXml ret = null;
                string serverString = system.ConnectionString;
                string server = string.Empty;

                #region Parse the connection string

                // Now parse the connection string.
                if (serverString.IndexOf(';') >= 0)
                {
                    Dictionary<string, string> connectionTokens = ConnectionStringParser.ParseStringIntoTokens(serverString);

                    // The server token is mandatory once the tokenised form is used; lang, ver and
                    // timeout fall back to ENG, v6 and 60 seconds.
                    ExceptionExtensions.Check<SageX3ImportException>(connectionTokens.ContainsKey(CONNECT_STR_SERVER), string.Format(SageX3Rsrc.CONNECT_STR_MISSING_TKN, CONNECT_STR_SERVER));
                    server = connectionTokens[CONNECT_STR_SERVER];
                    Language = connectionTokens.ContainsKey(CONNECT_STR_LANG) ? connectionTokens[CONNECT_STR_LANG] : DEFAULT_LANGUAGE;
                    _logonVersion = connectionTokens.ContainsKey(CONNECT_STR_VERSION) ? connectionTokens[CONNECT_STR_VERSION].ConvertTo<LogonVersion>() : DEFAULT_VERSION;
                    _timeOutSeconds = connectionTokens.ContainsKey(CONNECT_STR_TIMEOUT) ? connectionTokens[CONNECT_STR_TIMEOUT].ConvertTo<int>() : DEFAULT_TIMEOUT_SECONDS;
                }
                else
                {
                    server = serverString;
                    Language = DEFAULT_LANGUAGE;
                }

                #endregion

                // v6 sends the user and password inside the call context; v9 leaves them out and
                // sends them as a Basic authorization header added by the endpoint behaviour.
                if (_logonVersion == LogonVersion.v6)
                {
                    // Set the context for the connection.
                    _callContext = new CAdxCallContext
                    {
                        codeLang = Language,
                        codeUser = system.UserId,
                        password = system.Password,
                        poolAlias = system.Company,
                        requestConfig = _contextOptions
                    };

                    // We are posting to the wsdl endpoint which is used to describe the web service.
                    WebserviceUri = server.TrimEnd(new char[] { '/' }) + "/" + URI_PATH_V6;
                }
                else
                {
                    _callContext = new CAdxCallContext
                    {
                        codeLang = Language,
                        poolAlias = system.Company,
                        requestConfig = _contextOptions
                    };
                    // We are posting to the wsdl endpoint which is used to describe the web service.
                    WebserviceUri = server.TrimEnd(new char[] { '/' }) + "/" + URI_PATH_V9;
                }

                // Has to come after WebserviceUri is set, because the client endpoint is built
                // from it.
                cll = CreateClientPrivate(system);

                // If the logon works then all subsequent calls will work.
                ret = cll.getDescription(_callContext, SageX3Constants.WEBSERVICES_PUBLICATION_SVC);
                var retMsg = SageX3Message.ProcessResult(ret);

                // Marks the logon as done, which unlocks CreateClient; it is set only after the
                // server call has succeeded.
                _hasLoggedOn = true;
            }
            catch (MissingMethodException mme)
            {
                throw new SageX3ImportException("WCF binding configuration error due to API incompatibility. The current WCF implementation does not support all required properties.", mme);
            }
            catch (EntryPointNotFoundException epnfe)
            {
                throw new SageX3ImportException("WCF binding configuration error. This may be due to missing native dependencies or platform architecture mismatch. Ensure the application is running on a supported platform.", epnfe);
            }
            catch (CommunicationException commEx)
            {
                // Connection issues - network, wrong URL, SSL certificate problems
                throw new SageX3ImportException($"Failed to connect to Sage X3 server at {this.WebserviceUri}. Please verify the server is accessible and the URL is correct.", commEx);
            }
            catch (TimeoutException timeoutEx)
            {
                // Connection timed out
                throw new SageX3ImportException($"Connection to Sage X3 server at {this.WebserviceUri} timed out after {_timeOutSeconds} seconds.", timeoutEx);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The client used for the logon test is always closed, even on failure; later
                // calls create new clients through CreateClient.
                this.CloseClient(cll);
            }
        }

        /// <summary>
        /// Creates the client.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Portability", "CA1903:AvoidMultipleFlagsInEnums", Justification = "Used request option flags.")]
        public CAdxWebServiceXmlCCClient CreateClient()
        {
            // Guards against creating clients before Logon has succeeded.
            if (!_hasLoggedOn)
            {
                throw new LogonException(SageX3Rsrc.LOGON_NOT_LOGON_ERROR);
            }

            return CreateClientPrivate(_system);
        }

        [SuppressMessage("Microsoft.Portability", "CA1903:AvoidMultipleFlagsInEnums", Justification = "Used request option flags.")]
        private CAdxWebServiceXmlCCClient CreateClientPrivate(SystemConnectorDTO system)
        {
            var endpointAddr = new EndpointAddress(this.WebserviceUri);

            // Configure ssl if required.
            ConfigurationFile.CreateConfigFile(SOAP_CLIENT_CONFIG, this, _configurationServices);

            #region Define the binding (we are using http or https)
            // Create the binding based on the endpoint scheme
            HttpBindingBase binding = (endpointAddr.Uri.Scheme == Uri.UriSchemeHttps)
                                          ? new BasicHttpsBinding()
                                          : new BasicHttpBinding();

            // Message and reader limits are set to 10 MB, that is 10485760 bytes, so large
            // description and import replies are accepted.
            binding.MaxReceivedMessageSize = 10485760L;
            binding.MaxBufferSize = 10485760;
            binding.ReaderQuotas = new XmlDictionaryReaderQuotas() { MaxDepth = 64, MaxStringContentLength = 10485760, MaxArrayLength = 10485760, MaxBytesPerRead = 4096, MaxNameTableCharCount = 16384 };
            // The send, receive and open timeouts all use the configured timeout, while closing is
            // fixed at 30 seconds.
            binding.SendTimeout = new TimeSpan(0, 0, 0, _timeOutSeconds, 0);
            binding.ReceiveTimeout = new TimeSpan(0, 0, 0, _timeOutSeconds, 0);
            binding.OpenTimeout = new TimeSpan(0, 0, 0, _timeOutSeconds, 0);
            binding.CloseTimeout = new TimeSpan(0, 0, 0, 30, 0);
            #endregion


            switch (_logonVersion)
            {
                case LogonVersion.v6:
                    return new CAdxWebServiceXmlCCClient(binding, endpointAddr);
                case LogonVersion.v9:
                    // v9 clients add the Basic authentication behaviour because their call context
                    // carries no credentials.
                    CAdxWebServiceXmlCCClient proxy = new CAdxWebServiceXmlCCClient(binding, endpointAddr);
                    proxy.Endpoint.EndpointBehaviors.Add(new BasicAuthenticationEndpointBehavior(_system));
                    return proxy;
                default:
                    throw new NotImplementedException(string.Format("Unsupported Sage X3 logon version: {0}", _logonVersion));
            }
        }

        /// <summary>
        /// Safely closes the WCF client to prevent CommunicationObjectFaultedException
        /// </summary>
        /// <param name="client">The client to close</param>
        private void CloseClient(CAdxWebServiceXmlCCClient client)
        {
            if (client == null)
                return;

            try
            {
                // A faulted client cannot be closed cleanly, so it is aborted instead.
                if (client.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    client.Abort();
                }
                else if (client.State != System.ServiceModel.CommunicationState.Closed)
                {
                    try
                    {
                        client.Close();
                    }
                    catch
                    {
                        // If Close fails the client is aborted and the exception is rethrown to
                        // the outer handlers, which ignore communication and timeout errors and
                        // rethrow anything else.
                        client.Abort();
                        throw;
                    }
                }
            }
            catch (CommunicationException)
            {
                // Expected exceptions during communication
                client.Abort();
            }
            catch (TimeoutException)
            {
                // Expected timeout
                client.Abort();
            }
            catch (Exception)
            {
                // Unexpected exceptions - abort but still log/handle appropriately
                client.Abort();
                throw;
            }
        }

        /// <summary>
        /// The message inspector
        /// </summary>
        private class BasicAuthorisationClientMessageInspector : IClientMessageInspector
        {
            private SystemConnectorDTO _system;

            /// <summary>
            /// Initializes a new instance of the <see cref="BasicAuthorisationClientMessageInspector"/> class.
            /// </summary>
            /// <param name="system">The system.</param>
            public BasicAuthorisationClientMessageInspector(SystemConnectorDTO system)
            {
                _system = system;
            }

            /// <summary>
            /// Enables inspection or modification of a message before a request message is sent to a service.
            /// </summary>
            /// <param name="request">The message to be sent to the service.</param>
            /// <param name="channel">The WCF client object channel.</param>
            /// <returns>
            /// The object that is returned as the <paramref name="correlationState "/>argument of
            /// the <see cref="M:System.ServiceModel.Dispatcher.IClientMessageInspector.AfterReceiveReply(System.ServiceModel.Channels.Message@,System.Object)"/> method.
            /// This is null if no correlation state is used.The best practice is to make this a <see cref="T:System.Guid"/> to ensure that no two 
            /// <paramref name="correlationState"/> objects are the same.
            /// </returns>
            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                HttpRequestMessageProperty httpRequestProperty = null;
                // Reuses an HTTP property already on the message, so headers set elsewhere are
                // kept and only the ones below are overwritten.
                if (request.Properties.Count == 0 ||
                    request.Properties[HttpRequestMessageProperty.Name] == null)
                {
                    httpRequestProperty = new HttpRequestMessageProperty();
                    request.Properties.Add(HttpRequestMessageProperty.Name, httpRequestProperty);
                }
                else
                {
                    httpRequestProperty = (HttpRequestMessageProperty)request.Properties[HttpRequestMessageProperty.Name];
                }

                httpRequestProperty.Headers["User-Agent"] = "Mozilla/4.0 (compatible; MSIE 6.0; MS Web Services Client Protocol 4.0.30319.42000)";
                // Basic credentials are the base64 of user:password in UTF-8, added to every
                // request.
                httpRequestProperty.Headers["Authorization"] = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(_system.UserId + ":" + _system.Password));
                httpRequestProperty.Headers["Cookie"] = "BCSI-CS-2rtyueru7546356=1";
                httpRequestProperty.Headers["Cookie2"] = "$Version=1";

                return null;
            }

            /// <summary>
            /// Enables inspection or modification of a message after a reply message is received 
            /// but prior to passing it back to the client application.
            /// </summary>
            /// <param name="reply">The message to be transformed into types and handed back to the client application.</param>
            /// <param name="correlationState">Correlation state data.</param>
            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
            }
        }

        /// <summary>
        /// The endpoint behaviour to support authentication
        /// </summary>
        private class BasicAuthenticationEndpointBehavior : IEndpointBehavior
        {
            private SystemConnectorDTO _system;

            /// <summary>
            /// Initializes a new instance of the <see cref="BasicAuthenticationEndpointBehavior"/> class.
            /// </summary>
            /// <param name="system">The system.</param>
            public BasicAuthenticationEndpointBehavior(SystemConnectorDTO system)
            {
                _system = system;
            }

            /// <summary>
            /// Implement to pass data at runtime to bindings to support custom behavior.
            /// </summary>
            /// <param name="endpoint">The endpoint to modify.</param>
            /// <param name="clientRuntime">The client runtime to be customized.</param>
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
                clientRuntime.ClientMessageInspectors.Add(new BasicAuthorisationClientMessageInspector(_system));
            }

            /// <summary>
            /// Implement to pass data at runtime to bindings to support custom behavior.
            /// </summary>
            /// <param name="endpoint">The endpoint that exposes the contract.</param>
            /// <param name="bindingParameters">The objects that contain the parameters to pass.</param>
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
                // Do nothing
            }

            /// <summary>
            /// Implements a modification or extension of the service across an endpoint.
            /// </summary>
            /// <param name="endpoint">The endpoint that exposes the contract.</param>
            /// <param name="endpointDispatcher">The endpoint dispatcher to be modified or extended.</param>
            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                // Do nothing
            }

            /// <summary>
            /// Implement to confirm that the endpoint meets some intended criteria.
            /// </summary>
            /// <param name="endpoint">The endpoint to validate.</param>
            public void Validate(ServiceEndpoint endpoint)
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Parsed from the ver token by name; only v6 and v9 are handled when clients are created.
        /// </summary>
        private enum LogonVersion
        {
            v6,
            v9
        }
    }
}
