using System;
using System.Diagnostics;
using System.Linq;
using System.Xml;

using Pelrobex.Utils;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// This class is used to convert version specific data into the current version
    /// </summary>
    internal class DataConverterV3_0 : IDataConverter
    {
        /// <summary>
        /// Prefixed to purely numeric hash codes so they can serve as XML node names.
        /// </summary>
        private const string HASH_CODE_NUMBER_PFX = "H";

        private TransactionFactory _factory;


        /// <summary>
        /// This method will convert the document into the transaction factory of the required type
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlDocument Convert(TransformDefinition tfmDef, XmlDocument document)
        {
            // Must run before the factory is built so that the new nodes use the prefixed hash
            // codes; it also changes tfmDef itself.
            CheckChangeTransformHashCodeValidity(tfmDef);
            //
            _factory = new TransactionFactory(tfmDef);

            // Top-level records of the old layout are found by the top record id.
            var nodes = document.SelectNodes(string.Format("/DATA/RECORDS[@id='{0}']/RECORD", tfmDef.TopRecordDefinition.RecordId));
            // With no top records, an empty placeholder record is still written so the output
            // always holds one top-level node.
            if (nodes.Count > 0 )
            {
                ConvertRecursive(tfmDef.TopRecordDefinition, nodes, _factory.Data, _factory);
            }
            else
            {
                //These are top level records so we need to add an empty record also
                var xh = new XmlHelper(_factory.Data);
                XmlNode newNode = xh.GenerateNode(tfmDef.TopRecordDefinition.HashCode);
                //We then need to set the record Attribute
                var ah = new AttributeHelper(newNode);
                // An empty record attribute marks the placeholder node.
                ah.SetAttribute("record", string.Empty);
                XmlHelper.InsertNode(newNode, _factory.Data.SelectSingleNode("/DATA"));
            }

            var dataHelper = new AttributeHelper(_factory.Data.SelectSingleNode("/DATA"));
            // Stamps the 3.0 version so that later loads recognise the converted format.
            dataHelper.SetAttribute(GlobalResources.XML_DATA_VERSION_ATTR, GlobalResources.XML_DATA_VERSION_3_0_VAL);
            return _factory.Data;
        }

        /// <summary>
        /// We need to make everything recursive, do this need to start from the top and work down
        /// </summary>
        /// <param name="recDef"></param>
        /// <param name="nodes"></param>
        private void ConvertRecursive(TransformRecordDefinition recDef, XmlNodeList nodes, object insertPoint, TransactionFactory transactionFactory)
        {
            foreach (XmlNode node in nodes)
            {
                // The challenge here is that the hashcodes have all changed from the original version if they started with a number - Which must occur in the V3.0 conversion
                // The lookup by record name must be retained, that is why we have this variable built through the code.
                // /DATA/RECORDS[@id='AR']/RECORD/FIELD/FIELD[@name='trantype']
                //  Transactions created and added to the parent transaction node
                Transaction tran = transactionFactory.CreateNewTransaction(recDef);
                // Top-level transactions go into the document and nested ones into their parent
                // transaction.
                if (insertPoint is XmlDocument)
                {
                    TransactionFactory.InsertTransaction(insertPoint as XmlDocument, tran);
                } else
                {
                    TransactionFactory.InsertTransaction(insertPoint as Transaction, tran);
                }

                foreach (XmlNode childNode in node.ChildNodes)
                {
                    //Child nodes will be either fields or records
                    if (childNode.Name == GlobalResources.XML_NODE_RECORDS_NAME)
                    {
                        //we pass the id as a param to the RECORDS node
                        var ah = new AttributeHelper(childNode);
                        string recordId = ah.AttributeByName("id");

                        // First throws if the record definition has no child with this id.
                        TransformRecordDefinition newRecDef = recDef.ChildrenRecords.First(i => i.RecordId == recordId);
                        var ln = childNode.SelectNodes("RECORD");
                        ConvertRecursive(newRecDef, ln, tran, transactionFactory);
                    }
                    else
                    {
                        // We know this must be a field
                        ExceptionExtensions.Check<DataConverterException>(childNode.Name == GlobalResources.XML_ATTR_FLD_NODE_NAME, TransformDataRsrc.DATA_CONVERTER30_UNEXPECTED_NODE, childNode.Name);

                        var ah = new AttributeHelper(childNode);
                        string fieldName = ah.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME);
                        // First we need to ensure the data value set into the transaction exists as a field
                        if (!tran.HasField(fieldName))
                        {
                            Trace.WriteLine(recDef.RecordId + " - " + fieldName);
                        }
                        else
                        {
                            var childNodeValueNodes = childNode.SelectNodes(GlobalResources.XML_NODE_TRAN_VALUES + "/*");
                            // Can be multiple value fields
                            foreach (XmlNode childNodeValueNode in childNodeValueNodes)
                            {
                                // Each value node is passed on in turn, so multi-value fields keep
                                // all their values.
                                tran.SetFieldValue(fieldName, XmlHelper.GetNodeValue(childNodeValueNode), true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// We need to change the hashcodes on the Record and its fields, before the RecursiveConvert can happen
        /// </summary>
        /// <param name="tfmDef"></param>
        private void CheckChangeTransformHashCodeValidity(TransformDefinition tfmDef)
        {
            // For example a record hash "123" becomes "H123"; "A12" or "H123" is left alone, which
            // makes a repeat run harmless.
            foreach (TransformRecordDefinition rec in tfmDef)
            {
                if (int.TryParse(rec.HashCode, out _))
                {
                    rec.HashCode = HASH_CODE_NUMBER_PFX + rec.HashCode;
                }
                foreach (TransformRecordField fld in rec)
                {
                    if (int.TryParse(fld.HashCode, out _))
                    {
                        fld.HashCode = HASH_CODE_NUMBER_PFX + fld.HashCode;
                    }
                }
            }
        }
    }
}
