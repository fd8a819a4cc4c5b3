/*
 * Fetches schema information from the ERP: an entity's ad hoc schema, the swagger document, or the
 * response to a PUT on an entity under the SOInvoices endpoint. Each call builds its own
 * HttpConnection and an AcumaticaHttpConnection wrapper with a new behaviour, and disposing the
 * wrapper logs the session out after the request. Failures are rethrown as plain exceptions that
 * carry the inner exception's full text.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Services;

namespace Pelrobex.Connectors.Acumatica
{
    internal class AcumaticaSchemaProvider
    {
        public static JObject GetAdhocSchema(string entityType, SystemConnectorDTO systemConnectorDTO, string transformId)
        {
            // Example: entity type Customer requests Customer/$adHocSchema.
            var url = entityType + "/$adHocSchema";
            IResponse<string> result = null;
            try
            {
                using (var httpconn = CreateHttpConnection())
                {
                    using (var htttpConnection = new AcumaticaHttpConnection(httpconn, AcumaticaIOController.GetWebserviceBehaviour(systemConnectorDTO, ""), transformId))
                    {
                        result = htttpConnection.Get(url);
                    }
                }
                // A non-OK status throws inside the try, so the catch below wraps it again and the
                // final message names the entity twice.
                return result.StatusCode != System.Net.HttpStatusCode.OK ? throw new System.Exception("Could not get adhoc schema " + entityType + ". Server responding with error code - " + result.StatusCode + ".") : (JObject)JToken.Parse(result.Value);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Could not get adhoc schema " + entityType + " - " + ex + ".");
            }
        }

        public static string GetSchema(SystemConnectorDTO connectorSettings)
        {
            IResponse<string> result = null;
            try
            {
                using (var httpconn = CreateHttpConnection())
                {
                    using (var htttpConnection = new AcumaticaHttpConnection(httpconn, AcumaticaIOController.GetWebserviceBehaviour(connectorSettings, ""), string.Empty))
                    {
                        result = htttpConnection.Get("swagger.json");
                    }
                }
                return result.Value;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.ToString());
            }
        }

        public static string GetInquiry(SystemConnectorDTO connectorSettings, string entity)
        {
            IResponse<string> result = null;
            try
            {
                using (var httpconn = CreateHttpConnection())
                {
                    // The endpoint name replaces Default in the connection URL, and the PUT sends
                    // an empty JSON object to the given entity path.
                    using (var htttpConnection = new AcumaticaHttpConnection(httpconn, AcumaticaIOController.GetWebserviceBehaviour(connectorSettings, "SOInvoices"), string.Empty))
                    {
                        result = htttpConnection.Put(entity);

                    }
                }
                return result.Value;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.ToString());
            }
        }

        private static HttpConnection CreateHttpConnection()
        {
            var configurationServices = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), new Pelrobex.Utils.Windows.Implementation.WindowsConfigurationProvider());
            // Each call builds new configuration services, audit proxies and handler factory, so
            // every schema request gets its own connection objects.
            return new HttpConnection(new AuditProxy(), null, HandlerFactoryFactory.Create(null, new AuditProxy(), configurationServices));
        }
    }
}
