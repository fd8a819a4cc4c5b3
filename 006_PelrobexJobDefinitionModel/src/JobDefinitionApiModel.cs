/*
 * Gathers string constants that pair controller base paths with method names, in three groups: the
 * job definition controller, a licensing controller and a features controller.
 */
namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Holds the paths needed by client code to access methods on the JobDefinition controller. 
    /// </summary>
    public class JobDefinitionApiModel
	{
        /// <summary>
        /// Because these are const, callers in other assemblies embed the values when they compile,
        /// so a change here reaches them only once they are rebuilt.
        /// </summary>
        public const string CONTROLLER_PATH = "api/jobdefinition";

        public const string GET_INTEGRATIONS = "integrationList";

        public const string GET_LOAD_INTEGRATION_METHOD = "getLoadedIntegration";
        public const string ADD_INTEGRATION_METHOD = "addIntegration";
        public const string LOAD_INTEGRATION_METHOD = "loadIntegration";
        public const string DELETE_INTEGRATION_METHOD = "deleteIntegration";
        public const string SAVE_INTEGRATION_METHOD = "saveIntegration";
        public const string UPDATE_SECURITY_INTEGRATION_METHOD = "updateIntegrationSecurity";
        public const string CLOSE_INTEGRATION_METHOD = "closeIntegration";
        public const string HAS_CHANGES_METHOD = "hasChanges";
        public const string SET_PROPERTIES_METHOD = "setProperties";
        public const string VALIDATE_TRANSFORM_METHOD = "validateTransform";
        public const string REFRESH_READER_SCHEMA_METHOD = "refreshReaderSchema";

        /// <summary>
        /// The licensing and features groups use an integration-api prefix rather than the api
        /// prefix of CONTROLLER_PATH, and each group has its own path and method pair.
        /// </summary>
        public const string LICENSING_CTLR_PATH = "integration-api/licenseInfo";
        public const string GET_LICENSING_INFO_METHOD = "licensingInfo";

        public const string FEATURES_CTLR_PATH = "integration-api/features";
        public const string GET_CHAT_ENABLED_METHOD = "chat-enabled";

    }
}
