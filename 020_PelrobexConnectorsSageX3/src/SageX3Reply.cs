/*
 * Parses the XML returned by an X3 call and copies its values into a Transaction. Each GRP under
 * RESULT is walked: FLD children map to one field name and ITM children expand into one indexed
 * field per child. A FLD value is written only when the transaction has that field and it is still
 * unset, while ITM values overwrite any field the transaction has.
 */
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using GR = Pelrobex.Resources.GlobalResources;

namespace Pelrobex.Connectors.SageX3
{
    internal class SageX3Reply
    {
        private readonly XmlDocument _resultDocument;
        private readonly bool _isObjectReply;
        private readonly bool _isMultiplexSubprogram;

        public SageX3Reply(string xml, bool isObjectReply, bool isMultiplexSubprogram)
        {
            _resultDocument = new XmlDocument();
            _resultDocument.LoadXml(xml);
            _isObjectReply = isObjectReply;
            _isMultiplexSubprogram = isMultiplexSubprogram;
        }

        public void ReplayReplyOntoTransaction(Transaction transaction)
        {
            var groups = _resultDocument.SelectNodes("/RESULT/GRP");
                
            foreach (XmlNode group in groups)
            {
                // Only object replies use the group ID in field names; subprogram replies use an
                // empty group.
                var groupName = _isObjectReply
                    ? group.Attributes["ID"].Value
                    : string.Empty;

                foreach (XmlNode field in group.ChildNodes)
                {
                    if (field.Name == "FLD")
                    {
                        var fldName = field.Attributes["NAME"].Value;
                        // Multiplex subprograms use the raw NAME, matching the FLDn and RTNFLDn
                        // fields of the multiplex metadata.
                        var translatedFldName = _isMultiplexSubprogram
                            ? fldName
                            : SageX3FieldDefinition.GenerateFldName(groupName, fldName);

                        if (transaction.HasField(translatedFldName)
                            && ! transaction.IsFieldSet(translatedFldName))
                        {
                            var value = XmlHelper.GetNodeValue(field);
                            transaction.SetFieldValue(translatedFldName, value, true);
                        }
                    }
                    else if (field.Name == "ITM")
                    {
                        var fldName = field.Attributes["NAME"].Value;
                        var idx = 0;
                        var itms = field.ChildNodes.Count;

                        // Children are numbered from zero in document order, matching the indexes
                        // used when array fields were generated in the metadata.
                        foreach (XmlNode itemFld in field.ChildNodes)
                        {
                            var itemFldName = SageX3FieldDefinition.GenerateFldName(
                            	groupName, fldName, idx);
					
                            if (transaction.HasField(itemFldName))
                            {
                                var value = XmlHelper.GetNodeValue(itemFld);
                                transaction.SetFieldValue(itemFldName, value, true);
                            }

                            idx ++;
                        }
                    }
                }
            }
        }
    }
}
