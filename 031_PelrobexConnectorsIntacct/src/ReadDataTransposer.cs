/*
 * Prepares a read definition for parsing Intacct XML responses. Reading starts at the /data node,
 * and every record and field, down through all child records, gets an xpath equal to its own
 * record id or field name.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using Pelrobex.Resources;
namespace Pelrobex.Connectors.Intacct
{
    internal class ReadDataTransposer
    {
        public static TransformDefinition Transpose(TransformDefinition transformDef, SystemConnectorDTO systemConnectorDTO)
        {
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT,"/data",false);
            TransposeFields(transformDef.TopRecordDefinition);
            return transformDef;
        }
        private static void TransposeFields(TransformRecordDefinition recordDefinition)
        {
            // Each record is matched by an element named after its record id, and its children are
            // handled recursively after its fields.
            recordDefinition.SetAttribute("xpath", recordDefinition.RecordId);
            foreach (var fieldDefinition in recordDefinition)
            {
                var fieldName = fieldDefinition.Name;
                SetFieldXPath(fieldDefinition, fieldName);
            }
            foreach (var childRecord in recordDefinition.ChildrenRecords)
            {
                TransposeFields(childRecord);
            }
        }
       
        private static void SetFieldXPath(TransformRecordField fieldDefinition, string fieldName)
        {
            fieldDefinition.SetAttribute("xpath", fieldName);
            // Marking the path relative means a field named X is read from the X element inside
            // its record's element.
            fieldDefinition.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, bool.TrueString);
        }
    }
}
