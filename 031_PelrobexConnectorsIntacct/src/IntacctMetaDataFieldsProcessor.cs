/*
 * Static helpers that fetch Intacct metadata: the object list, an object's definition, and a
 * subtotal template. Each call builds its own IntacctProcessRequester from a connection, the
 * system connector and the URL of the current base URL provider. Any failure is rethrown as an
 * IntacctException whose message holds the formatted resource text plus the original exception
 * message. CreateHttpConnection supplies a connection when the caller does not pass one.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Services;
using System;
using System.Xml;

namespace Pelrobex.Connectors.Intacct
{
    public class IntacctMetaDataFieldsProcessor
    {

        /// <summary>
        /// Public field that can be set directly, bypassing the null check of the property below.
        /// </summary>
        public static IBaseUrlProvider _baseUrlProvider;
        public static IBaseUrlProvider baseUrlProvider
        {
            get
            {
                // When nothing is stored, each read returns a new BaseUrlProvider that is not
                // cached.
                return (_baseUrlProvider != null) ? _baseUrlProvider : new BaseUrlProvider();
            }
            set
            {
                // Assigning null stores a new BaseUrlProvider, so the field stays non-null after
                // any assignment through this setter.
                _baseUrlProvider = (value != null) ? value : new BaseUrlProvider();
            }
        }

        public static XmlNode GetObjectList(SystemConnectorDTO systemConnectorDTO)
        {
            try
            {
                // Uses a new connection and an empty transform id, because the object list is not
                // tied to a transform.
                var intactProcessRequest = new IntacctProcessRequester(CreateHttpConnection(), systemConnectorDTO, baseUrlProvider.Url, string.Empty);
                return intactProcessRequest.GetObjectList();
            }
            catch (Exception ex)
            {
                // Only the message text of the original exception is carried into the new
                // exception.
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GETOBJECTLIST_ERROR, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Unlike the other helpers, this one uses the connection supplied by the caller.
        /// </summary>
        public static XmlNode GetObjectDefinition(SystemConnectorDTO systemConnectorDTO, EntityDescriptor entityDescriptor, HttpConnection httpConnection, string transformId = "")
        {
            try
            {
                var intactProcessRequest = new IntacctProcessRequester(httpConnection, systemConnectorDTO, baseUrlProvider.Url, transformId);
                return intactProcessRequest.GetObjectDefinition(entityDescriptor.Entity, entityDescriptor.DocPairId);
            }
            catch (Exception ex)
            {
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GETOBJECTDEFINITION_ERROR, entityDescriptor.Entity, Environment.NewLine, ex.Message));
            }
        }

        public static XmlNode GetSubTotalTemplate(string importId, SystemConnectorDTO systemConnectorDTO, string transformId = "")
        {
            try
            {
                var entityDescriptor = EntityDescriptor.Parse(importId);
                var intactProcessRequest = new IntacctProcessRequester(CreateHttpConnection(), systemConnectorDTO, baseUrlProvider.Url, transformId);
                // The key lookup runs first. A null or empty key returns null without making the
                // template request.
                var subtotaltemplateKey = intactProcessRequest.GetSubTotalTemplateKey(importId);

                if (string.IsNullOrEmpty(subtotaltemplateKey))
                {
                    return null;
                }

                return intactProcessRequest.GetSubTotalTemplate(importId, subtotaltemplateKey);
            }
            catch (Exception ex)
            {
                // Reuses the object-definition error text, with the raw import id in place of an
                // entity name.
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GETOBJECTDEFINITION_ERROR, importId, Environment.NewLine, ex.Message));
            }
        }

        public static HttpConnection CreateHttpConnection()
        {
            var auditControllerProxy = new AuditProxy();
            // The same audit proxy is given to both the connection and its handler factory.
            return new HttpConnection(auditControllerProxy,
                null,
                HandlerFactoryFactory.Create(null, auditControllerProxy, ConfigurationServices));
        }

        /// <summary>
        /// Builds new configuration services on every access, backed by the Windows file system and
        /// configuration provider.
        /// </summary>
        private static ConfigurationServices ConfigurationServices =>
            new ConfigurationServices(new Utils.FileSystem.Windows.FileSystem(),
                                        new Utils.Windows.Implementation.WindowsConfigurationProvider());
    }
}
