/*
 * Holds the string identifiers used to register each back-end service with the authorization
 * server: a client ID, a scope name and a resource name for each service. Every resource value
 * equals its service's ID value, so the two groups give the same strings. Each scope swaps the
 * trailing _server of the ID for _scope, and yarppkce simply gains _scope.
 */
namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    /// <summary>
    /// Holds only const members, so their values are compiled into any calling assembly, and
    /// changing a value needs those callers rebuilt.
    /// </summary>
    public class OpenIdDictApplicationConstants
    {
        //********************************
        // IDs
        //********************************        
        public const string ENTITY_PERSISTANCE = "entity_persistence_server";
        public const string METADATA = "metaData_server";
        public const string ENTITY_CHECK = "entityCheck_server";
        public const string LOG_SERVICE = "logService_server";
        public const string AUDIT_LOG_SERVICE = "auditLog_server";
        public const string DATA_SERVICE = "dataService_server";
        public const string OAUTHBFF_SERVICE = "oauthBff_server";
        /// <summary>
        /// The only ID without the _server suffix; YARP_SCOPE and YARP_SERVICE_RESRC are built on
        /// the same stem, and OpenIdDictUtil gives this client the only display name it sets.
        /// </summary>
        public const string YARP_SERVICE = "yarppkce";
        public const string WEBFORM_SERVER = "webform_server";
        public const string INTEGRATION_SERVICE = "integration_server";
        /// <summary>
        /// OpenIdDictUtil registers this client unconditionally, even when ChatFeatureFlag keeps
        /// the chat route and cluster out of the proxy.
        /// </summary>
        public const string CHAT_ORCHESTRATOR = "chatOrchestrator_server";
        public const string HTTP_LISTENER_SERVICE = "httpListener_server";
        //********************************

        //********************************
        // Scopes
        //********************************
        public const string ENTITY_PERSISTANCE_SCOPE = "entity_persistence_scope";
        public const string METADATA_SCOPE = "metaData_scope";
        public const string ENTITY_CHECK_SCOPE = "entityCheck_scope";
        public const string LOG_SERVICE_SCOPE = "logService_scope";
        public const string AUDIT_LOG_SCOPE = "auditLog_scope";
        public const string DATA_SERVICE_SCOPE = "dataService_scope";
        public const string OAUTHBFF_SCOPE = "oauthBff_scope";
        public const string YARP_SCOPE = "yarppkce_scope";
        public const string WEBFORM_SCOPE = "webform_scope";
        public const string INTEGRATION_SCOPE = "integration_scope";
        public const string CHAT_ORCHESTRATOR_SCOPE = "chatOrchestrator_scope";
        public const string HTTP_LISTENER_SCOPE = "httpListener_scope";
        //********************************

        //********************************
        // Resources
        //********************************
        public const string ENTITY_PERSISTANCE_RESRC = "entity_persistence_server";
        public const string METADATA_RESRC = "metaData_server";
        public const string ENTITY_CHECK_RESRC = "entityCheck_server";
        public const string LOG_SERVICE_RESRC = "logService_server";
        /// <summary>
        /// OpenIdDictUtil uses this constant for the audit-log Resources, while every other entry
        /// uses its ID constant; the value equals AUDIT_LOG_SERVICE, so the registered resource is
        /// the same either way.
        /// </summary>
        public const string AUDIT_LOG_RESRC = "auditLog_server";
        public const string DATA_SERVICE_RESRC = "dataService_server";
        public const string OAUTHBFF_RESRC = "oauthBff_server";
        public const string YARP_SERVICE_RESRC = "yarppkce";
        public const string WEBFORM_RESRC = "webform_server";
        public const string INTEGRATION_RESRC = "integration_server";
        public const string CHAT_ORCHESTRATOR_RESRC = "chatOrchestrator_server";
        public const string HTTP_LISTENER_RESRC = "httpListener_server";
        //********************************

        //********************************
        // Legacy (pre-fleet) sentinel
        //********************************
        // Pre-rotation installations had the webformUi OIDC client secret
        // hardcoded. The Authorisation service should detect any client row
        // whose secret equals this sentinel and rotate it on upgraded installs.
        [System.Obsolete(
            "Historically-leaked sentinel. Resolve the WEBFORM_SERVER secret via " +
            "IEncryptProvider.GetClientSecret(). Retained for one release so the " +
            "Authorisation service can detect and rotate the leaked value on upgraded " +
            "installs; remove afterwards.")]
        public const string WEBCLIENT_SECRET = "<WEBCLIENT_SECRET>";
        //********************************
    }
}
