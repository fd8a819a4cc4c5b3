/*
 * Holds the transform map controller base path and the names of its field-saving and field-adding
 * methods.
 */
namespace Pelrobex.JobDefinition.Model.TransformMap
{
    public class TransformMapApiModel
    {
        public const string CONTROLLER_PATH = "api/transformmap";

        public const string SAVE_FIELD_EXPRESSION_PATH                  = "saveFieldExpression";

        public const string ADD_FIELD_PATH = "addField";
    }
}
