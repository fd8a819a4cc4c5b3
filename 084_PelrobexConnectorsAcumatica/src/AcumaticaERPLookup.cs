/*
 * Resolves single values from Acumatica's REST interface for connector functions. AcumaticaLookup
 * queries an entity with an OData $filter, and AcumaticaInquiryLookup queries an inquiry with
 * $expand, passing its filter separately. Both fetch or create a cached lookup object keyed by
 * system id plus filter or expand, point its query URL at the current request, and run it with a
 * null transaction. Web service failures become AcumaticaException only when mustReturn is set;
 * otherwise they yield null. Initialise must run first, because it sets the system and HTTP
 * connection that every lookup and the logout in Dispose use.
 */
using System;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Model.WebserviceLookup;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using System.Collections.Generic;
using Pelrobex.Connectors.Function;
using Pelrobex.Connectors.Acumatica.Lookup;
using Pelrobex.Data.Transform.Lookup;
using Pelrobex.Resources;
using System.Net;

namespace Pelrobex.Connectors.Acumatica
{
    public class AcumaticaERPLookup : IConnectorFunctions, IDisposable
    {
        /// <summary>
        /// One connection shared by every cached lookup object and by the logout in Dispose.
        /// </summary>
        private HttpConnection _httpConnection;
        private SystemConnectorDTO _system;
        /// <summary>
        /// Keys are "SystemId-filter" or "SystemId-expand" and leave out the entity, so one entry
        /// can serve several entities; the QueryUrl reassigned on every call is what tells them
        /// apart.
        /// </summary>
        private Dictionary<string, LookupModel> _lookups = new Dictionary<string, LookupModel>();

        ConnectorFunctionInstancing IConnectorFunctions.ConnectorFunctionInstancing => ConnectorFunctionInstancing.OncePerSystemConnector;

        public void Initialise(SystemConnectorDTO system)
        {
            var configurationServices = new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
            _system = system;
            // Built once here; every later lookup reuses this connection.
            _httpConnection = new HttpConnection(new AuditProxy(), null,
                HandlerFactoryFactory.Create(null, new AuditProxy(), configurationServices));
        }

        public object AcumaticaLookup(string entity, string filter, string returnPath, bool mustReturn)
        {
            try
            {
                // The translated filter gets its "$filter=" prefix here, so GetUrl only joins it
                // to the entity path.
                var filterToEncode = "$filter=" + ODataFilterGenerator.TranslateFilter(filter);
                // For example, returnPath "OrderNbr" becomes "[]/OrderNbr", and this prefixed path
                // is the one passed to Lookup.
                var returnFiltered = "[]/" + returnPath;
                Transaction transaction = null;
                var lookup = GetCreateLookup(entity, filterToEncode, returnFiltered);
                var result = lookup.Lookup(transaction, returnFiltered);
                // A null result is an error only when the caller needs a value; the handlers below
                // do not catch this AcumaticaException, so it reaches the caller.
                if (mustReturn && result == null)
                {
                    throw new AcumaticaException(
                        string.Format(AcumaticaRsrc.LOOKUP_NO_MATCHING_DATA, entity, filter));
                }

                return result;
            }
            catch (WebserviceException<string> ex) when (ex.Response?.StatusCode == HttpStatusCode.NotFound)
            {
                if (mustReturn)
                {
                    throw new AcumaticaException(
                        string.Format(AcumaticaRsrc.LOOKUP_INVALID_RESOURCE, entity));
                }
            }
            catch (WebserviceException<string> ex)
            {
                // Any other web service failure carries the server's response body, which
                // ErrorResponseParser turns into readable lines for the message.
                if (mustReturn)
                {
                    throw new AcumaticaException(
                        string.Format(AcumaticaRsrc.LOOKUP_BAD_REQUEST, entity, ErrorResponseParser.GetErrors(ex.Response.Value)));
                }
            }

            return null;
        }


        public object AcumaticaInquiryLookup(string entity, string expand,string[] inquiryParameterFields, string[] inquiryValues, string returnFilter, string returnField, bool mustReturn)
        {
            try
            {
                // The parameter filter goes to Lookup as its own argument, not into the URL, which
                // carries only $expand.
                var filterToEncode = ODataFilterGenerator.TranslateFilter(inquiryParameterFields, inquiryValues);
                var returnFiltered = ODataFilterGenerator.TranslateReturnFields(returnFilter, returnField);
                Transaction transaction = null;
                // The cache key uses expand, so calls that differ only in parameter values share
                // one lookup object.
                var lookup = GetCreateInquiryLookup(entity, expand, returnFiltered);
                var result = lookup.Lookup(transaction, returnFiltered, filterToEncode, expand);
                if (mustReturn && result == null)
                {
                    // This message shows the translated filter, not the raw parameter arrays.
                    throw new AcumaticaException(
                        string.Format(AcumaticaRsrc.LOOKUP_NO_MATCHING_DATA, entity, filterToEncode));
                }

                return result;
                }
            catch (WebserviceException<string> ex) when (ex.Response?.StatusCode == HttpStatusCode.NotFound)
            {
                if (mustReturn)
                {
                    throw new AcumaticaException(
                        string.Format(AcumaticaRsrc.LOOKUP_INVALID_RESOURCE, entity));
                }
            }
            catch (WebserviceException<string> ex)
            {
                if (mustReturn)
                {
                    throw new AcumaticaException(
                        string.Format(AcumaticaRsrc.LOOKUP_BAD_REQUEST, entity, ErrorResponseParser.GetErrors(ex.Response.Value)));
                }
            }
            catch (Exception ex) when (!(ex is AcumaticaException))
            {
                if (mustReturn)
                {
                    throw new AcumaticaException(
                        string.Format(AcumaticaRsrc.LOOKUP_BAD_REQUEST, entity, ex.Message));
                }
            }

            return null;
        }

        private IWebServiceLookupForInquiry GetCreateInquiryLookup(string entity, string expand, string returnPath)
        {
            var lookupId = _system.SystemId + "-" + expand;
            if (!_lookups.TryGetValue(lookupId, out var lookup))
            {
                  // The DTO keeps the return path of the first call for this key; later calls
                  // reuse that DTO but pass their own return path to Lookup.
                  var webBehaviour = AcumaticaIOController.GetWebserviceBehaviour(_system);
                    var webserviceLookup = CreateEntity(webBehaviour, lookupId, returnPath);
                    lookup = new LookupModel
                    {
                        LookupInquiry = new WebServiceLookupForInquiry(_httpConnection, webserviceLookup),
                        LookupEntity = webserviceLookup
                    };
                    _lookups.Add(lookupId, lookup);
            }

            // Overwritten on every call because the cached DTO may have been built for another
            // entity with the same expand.
            lookup.LookupEntity.QueryUrl = GetInquiryUrl(entity,expand);
            return lookup.LookupInquiry;
        }


        private IWebserviceLookup GetCreateLookup(string entity, string filter, string returnPath)
        {
            var lookupId = _system.SystemId + "-" + filter;
            if (!_lookups.TryGetValue(lookupId, out var lookup))
            {
                var webBehaviour = AcumaticaIOController.GetWebserviceBehaviour(_system);
                var webserviceLookup = CreateEntity(webBehaviour, lookupId, returnPath);
                lookup = new LookupModel
                {
                    Lookup = new WebserviceLookup(_httpConnection, webserviceLookup),
                    LookupEntity = webserviceLookup
                };
                _lookups.Add(lookupId, lookup);
            }

            // Reassigned each call for the same reason as in GetCreateInquiryLookup.
            lookup.LookupEntity.QueryUrl = GetUrl(entity, filter);
            return lookup.Lookup;
        }


        /// <summary>
        /// Each DTO takes its id and return path from the first call for a cache key, and
        /// CacheLookup is set to false.
        /// </summary>
        internal WebserviceLookupDto CreateEntity(WebBehaviourDto webserviceBehaviour, string lookupId,
            string returnPath)
        {
            return new WebserviceLookupDto
            {
                LookupId = lookupId,
                ReturnPath = returnPath,
                ContentType = HttpContentType.eJSON,
                WebBehaviour = webserviceBehaviour,
                CacheLookup = false
            };
        }

        private string GetUrl(string entity, string filter)
        {
            // For example, entity "SalesOrder" and filter "$filter=X" give
            // "/SalesOrder?$filter=X".
            return $"/{entity}?{filter}";
        }

        private string GetInquiryUrl(string entity, string expand)
        {
           // Unlike GetUrl, this method adds the "$expand=" prefix itself, e.g. entity
           // "Attributes" with expand "Details" gives "/Attributes?$expand=Details".
           return $"/{entity}?$expand={expand}";
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Logout runs only on an explicit Dispose; the finalizer passes false, so it makes no
        /// network call. Any logout error is rethrown as a plain Exception holding the full text of
        /// the original.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    AcumaticaHttpConnection.Logout(_httpConnection, AcumaticaIOController.GetWebserviceBehaviour(_system),
                        string.Empty);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        ~AcumaticaERPLookup()
        {
            Dispose(false);
        }

        /// <summary>
        /// Holds either Lookup or LookupInquiry, depending on which GetCreate method built it, plus
        /// the DTO whose QueryUrl is set before each use.
        /// </summary>
        private class LookupModel
        {
            public WebserviceLookup Lookup { get; set; }
            public WebServiceLookupForInquiry LookupInquiry { get; set; }
            public WebserviceLookupDto LookupEntity { get; set; }
        }
    }
}
