/*
 * Strips fields that are outside the factory's own record definitions from a transaction factory's
 * data. A field is removed when the input definition has it for a record but the factory's record
 * lacks it, matching records and fields by hash code. For each record with such fields, every node
 * of that record is selected by XPath and the matching child elements are deleted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    internal class SystemConnectorDataTranslator
    {
        public static void Translate(TransformDefinition inputDefinition, TransactionFactory fctry)
        {
            inputDefinition.CheckArgumentNotNull(nameof(inputDefinition));
            foreach (var recDef in fctry.TransformDefinition)
            {
                List<string> fieldsToDelete = FieldsToDelete(recDef, inputDefinition);
                if (fieldsToDelete.Count > 0)
                    DeleteFields(fctry, recDef.RecordId, fieldsToDelete);
            }
        }

        /// <summary>
        /// For example, when the input record has field hashes A, B and C and the factory record
        /// has A and C, the result is [B].
        /// </summary>
        private static List<string> FieldsToDelete(TransformRecordDefinition recDef, TransformDefinition inputDefinition) =>
            inputDefinition.RecordDefByHash(recDef.HashCode).Where(inputFld => recDef.FieldByHash(inputFld.HashCode) == null).Select(fldDef => fldDef.HashCode).ToList();
        
        private static void DeleteFields(TransactionFactory fctry, string recordId, List<string> fldsToDelete)
        {
            TransactionSelectorStringBuilder selBuilder = new TransactionSelectorStringBuilder(fctry.TransformDefinition);
            selBuilder.ReturnTransaction = recordId;
            // The "*" search selects every instance of the record, not just the first one.
            selBuilder.AddSearch(recordId, "*");
            foreach (XmlNode node in fctry.Data.SelectNodes(selBuilder.XPath))
            {
                foreach (string fieldName in fldsToDelete)
                {
                    // The hash is used as the child element name, and nodes that lack the field
                    // are skipped.
                    XmlNode fieldNode = node[fieldName];
                    if(fieldNode != null)
                        XmlHelper.DeleteNode(fieldNode);
                }
            }
        }
    }
}
