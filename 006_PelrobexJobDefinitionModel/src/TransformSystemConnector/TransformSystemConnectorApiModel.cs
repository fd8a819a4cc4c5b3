/*
 * Holds the transform system connector controller base path and the names of its view-assignment,
 * field-mapping and record-initialisation methods.
 */
namespace Pelrobex.JobDefinition.Model.TransformSystemConnector
{
    public class TransformSystemConnectorApiModel
    {
        public const string CONTROLLER_PATH = "api/transformsystemconnector";

        public const string ASSIGN_VIEW_PATH = "assignView";
        public const string SAVE_FIELD_MAPPINGS_PATH = "saveFieldMappings";
        public const string INITIALISE_RECORDS_PATH = "initialiseRecords";
    }
}
