/*
 * Copies header values from a transaction onto its workflow document by walking every field in the
 * transaction's definition. A field whose natural-id attribute converts to true supplies NaturalId
 * as the string form of its value. A field whose workflow type attribute equals the integer of
 * DynamicFieldType.eRule supplies a rule id, and that rule is loaded into WorkflowRule. If several
 * fields carry the same flag, the last one in definition order wins.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.Workflow
{
    internal class DocumentFieldSetter
    {
        public static void SetDocumentHeaderFields(WorkflowDocument workflowDocument, Transaction transaction)
        {
            foreach (var field in transaction.Definition)
            {
                string fieldId = field.Name;
                if (field.Attributes.HasAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_NATURALID) && Converter.ConvertTo<bool>(field.Attributes.AttributeByName(GlobalResources.XML_ATTR_WORKFLOW_FLD_NATURALID)))
                {
                    workflowDocument.NaturalId = transaction.GetValue(fieldId).ToString();
                }
                if (field.Attributes.HasAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE) && field.Attributes.AttributeByName(GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE) == ((int)DynamicFieldType.eRule).ToString())
                {
                    int ruleId = transaction.GetValue<int>(fieldId);
                    workflowDocument.WorkflowRule = HibernateQuery.Retrieve<WorkflowRule>(
                            SessionBuilderFactory.CurrentBuilder, ruleId);
                }
            }
        }
    }
}
