/*
 * Resolves single values from the gateway as a connector function. IntacctLookup turns an entity,
 * a field and a filter into a read path and runs a web-service lookup for it. Lookups are built
 * once per system and filter, each with its own IntacctProcessRequester and web behaviour, and are
 * kept for the instance's lifetime. Initialise must run first to supply the system, URL provider
 * and HTTP connection. The public overload builds a connection itself and uses the default URL.
 */
using Pelrobex.Connectors.Intacct.Lookup;
using Pelrobex.Connectors.Function;
using Pelrobex.Utils.DTO;
using Pelrobex.Data.Model.WebserviceLookup;
using Pelrobex.Data.Model.WebBehaviours;
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Data.Transform;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Resources;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.Connectors.Intacct
{
    public class IntacctERPLookup : IConnectorFunctions
    {
        private HttpConnection _httpConnection;
        private SystemConnectorDTO _system;

        private class LookupModel
        {
            public WebServiceLookupForIntacct Lookup { get; set; }
            public WebserviceLookupDto LookupEntity { get; set; }
        }

        /// <summary>
        /// Keyed by system id and filter; the entity and return path are not part of the key.
        /// </summary>
        private Dictionary<string, LookupModel> _lookups = new Dictionary<string, LookupModel>();
        private IBaseUrlProvider _urlProvider;
        private string _transformId;

        ConnectorFunctionInstancing IConnectorFunctions.ConnectorFunctionInstancing
        {
            get { return ConnectorFunctionInstancing.Single; }
        }

        public void Initialise(SystemConnectorDTO system)
        {
            var auditProxy = new AuditProxy();
            // The HTTP connection and handler factory are built with no mediator.
            var mediator = (MediatR.IMediator)null;
            var frameworkHandlerFactory = HandlerFactoryFactory.Create(mediator, auditProxy, ConfigurationServices);
            var httpConnection = new HttpConnection(
                auditProxy, mediator, frameworkHandlerFactory);
            Initialise(system, new BaseUrlProvider(), httpConnection, string.Empty);
        }

        /// <summary>
        /// Internal initialise for testing to provide operant base url provider
        /// </summary>
        /// <param name="system"></param>
        /// <param name="urlProvider"></param>
        internal void Initialise(
            SystemConnectorDTO system,
            IBaseUrlProvider urlProvider,
            HttpConnection httpConnection,
            string transformId
            )
        {
            _system = system;
            _transformId = transformId;
            _httpConnection = httpConnection;
            _urlProvider = urlProvider;
        }

        public object IntacctLookup(string entity, string returnPath, string filter, bool mustReturn)
        {
            try
            {
                var descriptor = EntityDescriptor.Parse(entity);
                // Uses the entity without any bracketed document type. Entity 'EXCHANGERATE' with
                // field 'RECORDNO' gives /response/operation/result/data/EXCHANGERATE/RECORDNO,
                // while 'SODOCUMENT[Sales]' puts SODOCUMENT in the path and still passes the full
                // string to Lookup.
                returnPath = Constants.DATA_READ_RETURNPATH + "/" + descriptor.Entity.Trim() + "/" + returnPath;
                Object returnValue = null;
                IWebServiceLookupForIntacct intacctLookup = GetCreateLookup(filter, returnPath);
                returnValue = intacctLookup.Lookup(entity, filter, returnPath);

                // With mustReturn set, a null result is an error. The catch below wraps it again,
                // so the caller sees INTACCT_GENERAL_ERROR containing the no-match message.
                if (mustReturn && returnValue == null)
                {
                    throw new IntacctException(string.Format(IntacctRsrc.NO_MATCHING_DATA, entity));
                }

                return returnValue;
            }
            catch (Exception e)
            {
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GENERAL_ERROR, Environment.NewLine, e.Message));
            }
        }

        private IWebServiceLookupForIntacct GetCreateLookup(string filter, string returnPath)
        {
            // For example, system id 7 and filter RECORDNO = '3' give the key 7-RECORDNO = '3'.
            var lookupId = _system.SystemId + "-" + filter;

            LookupModel lookupModel;
            if (!_lookups.TryGetValue(lookupId, out lookupModel))
            {
                // Falls back to the default provider when Initialise received none.
                _urlProvider = _urlProvider ?? new BaseUrlProvider();
                IntacctProcessRequester intacctProcessRequester = new IntacctProcessRequester(_httpConnection, _system, _urlProvider.Url, _transformId);
                WebBehaviourDto webserviceBehaviour = intacctProcessRequester.CreateWebBehaviourDto(_system);

                WebserviceLookupDto lookupDto = CreateEntity(webserviceBehaviour, lookupId, returnPath);

                lookupModel = new LookupModel
                {
                    Lookup = new WebServiceLookupForIntacct(intacctProcessRequester, lookupDto),
                    LookupEntity = lookupDto
                };

                _lookups.Add(lookupId, lookupModel);
            }

            // Always override the base URL with the Connection String
            lookupModel.LookupEntity.QueryUrl = _urlProvider.Url;

            return lookupModel.Lookup;
        }

        internal WebserviceLookupDto CreateEntity(WebBehaviourDto webserviceBehaviour, string lookupId, string returnPath)
        {
            // Lookups created here ask for result caching and XML content, with the requester's
            // web behaviour attached.
            WebserviceLookupDto lookupEntity = new WebserviceLookupDto()
            {
                LookupId = lookupId,
                ReturnPath = returnPath,
                ContentType = HttpContentType.eXml,
                WebBehaviour = webserviceBehaviour,
                CacheLookup = true
            };
            return lookupEntity;
        }

        /// <summary>
        /// Builds new configuration services on every access, backed by the Windows file system and
        /// configuration provider.
        /// </summary>
        private ConfigurationServices ConfigurationServices
        {
            get
            {
                return new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
            }
        }

    }
}
