/*
 * Looks up the invoice image URL for a connector id and entry id. It loads the stored connector
 * and webservice behaviour records, builds a relative request path from the escaped entry id, and
 * sends a GET through an HttpConnection taken from the current request's container.
 * ConcurResponseParser then pulls the URL out of the XML reply. HTTP 401, 403, 404 and 500
 * failures are rethrown with resource messages, and a DNS failure is rethrown with the path and
 * system id. Other errors propagate unchanged. An active HttpContext whose application implements
 * IContainerProviderAccessor is required.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Data.Transform;
using System.Text;
using System.Net;
using System.Security.Authentication;
using Autofac;
using Autofac.Integration.Web;
using Pelrobex.Data.Transform.Webservices;

namespace Pelrobex.IManWebUI.HttpHandlers.Concur
{
    internal class ConcurClient
    {
        const SslProtocols _Tls11 = SslProtocols.Tls11;
        const SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;
        const SslProtocols _Tls12 = SslProtocols.Tls12;
        const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
        /// <summary>
        /// Gets the Concur image URL.
        /// </summary>
        /// <param name="connectorId">The connector id.</param>
        /// <param name="entryId">The entry id.</param>
        /// <returns></returns>
        internal string GetImageURL(string connectorId, string entryId)
        {
            string imageURL = string.Empty;
            // These lookups run outside the try block, so their failures are not translated into
            // the messages below.
            SystemConnectorDTO system = GetSystemConnector(connectorId);
            // The behaviour is fetched with the connector's own id, so both records must share
            // that id.
            WebserviceBehaviour connector = GetWebServiceBehaviour(system);
            string requestURL = GetRequestURL(entryId);
            try
            {
                // the engine's HttpConnection, from the site's container (it registers the engine's types)
                HttpConnection httpConnection = ((IContainerProviderAccessor)HttpContext.Current.ApplicationInstance).ContainerProvider.RequestLifetime.Resolve<HttpConnection>();
                // The behaviour id is passed along with the relative path, and the body is read as
                // UTF-8.
                string response = httpConnection.Get(requestURL, connector.BehaviourId, Encoding.UTF8.WebName, null, null).Value;
                imageURL = ConcurResponseParser.GetURLFromResponse(response);
            }
            catch (HttpException ex)
            {
                // Each known status is rethrown with the same code but a readable message. The 401
                // and 403 messages name the connector, the 404 message names the entry, and the
                // 500 message wraps the original message.
                if (ex.GetHttpCode() == 401)
                {
                    throw new HttpException(401, string.Format(HttpHandlersRsrc.CONCUR_EXCEPTION_REQUEST_NOT_AUTHENTICATED, connectorId));
                }
                else if (ex.GetHttpCode() == 403)
                {
                    throw new HttpException(403, string.Format(HttpHandlersRsrc.CONCUR_EXCEPTION_REQUEST_FORBIDDEN, connectorId));
                }
                else if (ex.GetHttpCode() == 404)
                {
                    throw new HttpException(404, string.Format(HttpHandlersRsrc.CONCUR_EXCEPTION_REQUEST_NOT_FOUND, entryId));
                }
                else if (ex.GetHttpCode() == 500)
                {
                    throw new HttpException(500, string.Format(HttpHandlersRsrc.CONCUR_EXCEPTION_REQUEST_SERVER_ERROR, ex.Message));
                }
                else
                    throw;
            }
            catch (WebException wex)
            {
                // Only DNS failures get a new message; timeouts, refused connections and other
                // statuses fall through to the rethrow.
                if (wex.Status == WebExceptionStatus.NameResolutionFailure)
                {
                    throw new WebException(string.Format(HttpHandlersRsrc.CONCUR_EXCEPTION_REQUEST_DNS, requestURL, system.SystemId));
                }
                throw;
            }
            return imageURL;
        }

        private SystemConnectorDTO GetSystemConnector(string connectorId)
        {
            SystemConnector connector = HibernateQuery.Retrieve<SystemConnector>(SessionBuilderFactory.CurrentBuilder, connectorId, true);
            // Only the id is copied into the DTO, and GetWebServiceBehaviour relies on that id.
            return new SystemConnectorDTO { SystemId = connector.Id };
        }

        private WebserviceBehaviour GetWebServiceBehaviour(Utils.DTO.SystemConnectorDTO system)
        {
            return HibernateQuery.Retrieve<WebserviceBehaviour>(SessionBuilderFactory.CurrentBuilder, system.SystemId, true);
        }

        private string GetRequestURL(string entryId)
        {
            // The entry id is escaped as one path segment, so "A B/1" becomes
            // "/api/image/v1.0/invoice/A%20B%2F1" and cannot add extra segments.
            return "/api/image/v1.0/invoice/" + Uri.EscapeDataString(entryId);
        }
    }
}
