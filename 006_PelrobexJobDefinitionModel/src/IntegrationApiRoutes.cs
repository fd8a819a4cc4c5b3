/*
 * Route strings for the integration API, each made of the integration-api base, a slash and one
 * segment. The segments are lower case except in SCRIPT_EVALUATOR, which keeps a capital E, so a
 * case-sensitive comparison must use that route exactly as written.
 */
namespace Pelrobex.JobDefinition.Model
{
    public static class IntegrationApiRoutes
    {
        /// <summary>
        /// The other routes write this text out as literals instead of building on BASE_PATH, so
        /// changing it here leaves them unchanged.
        /// </summary>
        public const string BASE_PATH = "integration-api";

        /// <summary>
        /// Each route is a const, so its value is copied into any assembly that uses it when that
        /// assembly is compiled; after a change, those assemblies must be rebuilt to see the new
        /// value.
        /// </summary>
        public const string JOB_DEFINITION = "integration-api/jobdefinition";
        public const string TRANSFORM_VALIDATION = "integration-api/transformvalidation";
        public const string DIAGRAMMING = "integration-api/diagramming";
        public const string TRANSFORM_SYSTEM_CONNECTOR = "integration-api/transformsystemconnector";
        public const string READER_SETUP = "integration-api/readersetup";
        public const string READER_SCHEMA = "integration-api/readerschema";
        public const string CUSTOM_READER = "integration-api/customreader";
        public const string TRANSFORM_SETUP = "integration-api/transformsetup";
        public const string TRANSFORM_MAP = "integration-api/transformmap";
        public const string FIELD_MAP = "integration-api/fieldmap";
        public const string HIERARCHY_FIELD_MAP = "integration-api/hierarchyfieldmap";
        public const string FILTER_TRANSFORM = "integration-api/filtertransform";
        public const string FLATTEN_TRANSFORM = "integration-api/flattentransform";
        public const string AGGREGATE_TRANSFORM = "integration-api/aggregatetransform";
        public const string SYSTEM_CONNECTOR = "integration-api/systemconnector";
        public const string TRANSFORM_FIELDS = "integration-api/transformfields";
        public const string WRITER_SETUP = "integration-api/writersetup";
        public const string DB_WRITER = "integration-api/dbwriter";
        public const string FILE_TASK = "integration-api/filetask";
        public const string EMAIL_TASK = "integration-api/emailtask";
        public const string FTP_TASK = "integration-api/ftptask";
        public const string PROCESS_TASK = "integration-api/processtask";
        public const string SCRIPT_TASK = "integration-api/scripttask";
        public const string JOB_SECRET_REVEAL = "integration-api/jobsecretreveal";
        public const string SCRIPT_EVALUATOR = "integration-api/scriptEvaluator";
        public const string PATH_VALIDATOR = "integration-api/pathvalidator";
        public const string ENCODINGS = "integration-api/encodings";
    }
}
