/*
 * Chooses, per record, between an insert writer and an update writer for pushing transformed
 * records to Intacct, and forwards the writer calls to the chosen one. The constructor reads the
 * update operation and import id from the definition options. InitClass must run before any record
 * is written, since it builds and transposes the delegate writers. For PODOCUMENT and SODOCUMENT
 * in update mode, WriteRecord runs a readByQuery on each top-level record to find an existing
 * document, stores its DOCID on the record as the key, and lets child records follow their
 * parent's outcome. Other entities are written by the plain IntacctXmlWriter.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Services;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Data.Model;

namespace Pelrobex.Connectors.Intacct
{
    internal class OuterXmlWriter : IOutputWriter
    {
        #region Private Members
        private IIntacctProcessRequester _intacctProcessRequester;
        private readonly HttpConnection _httpConnection;
        private readonly SystemConnectorDTO _systemConnectorDTO;
        private TransformDefinition _tfmDef;
        private eERPUpdateOperation _updateOp;
        private bool _isUpdateMode;
        private bool _useAdvancedUpdate;
        private EntityDescriptor _entityDescriptor;
        private IntacctXmlWriter _insertWriter;
        private UpdateXmlWriter _updateWriter;
        /// <summary>
        /// Delegate that receives every forwarded call. InitClass sets it for the insert path;
        /// otherwise WriteRecord assigns it once a top-level record has chosen its writer.
        /// </summary>
        private IntacctXmlWriter _currentWriter;
        /// <summary>
        /// Set by each top-level record's existence check and kept until the next top-level record,
        /// so the children of a skipped parent are dropped with it.
        /// </summary>
        private bool _isParentSkipped;

        #endregion

        #region Constructor

        public OuterXmlWriter(Assembly resourceAssembly, SystemConnectorDTO systemConnectorDTO, TransformDefinition tfmDef, IIntacctProcessRequester intacctProcessRequester, HttpConnection httpConnection)
        {
            _updateOp = tfmDef.Options.GetProperty<eERPUpdateOperation>(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
            // Flag test: update mode holds whenever the operation value contains every bit of
            // eUpdate, not only when it equals eUpdate.
            _isUpdateMode = ((int)_updateOp & (int)eERPUpdateOperation.eUpdate) == (int)eERPUpdateOperation.eUpdate;
            _intacctProcessRequester = intacctProcessRequester;
            _httpConnection = httpConnection;
            _systemConnectorDTO = systemConnectorDTO;
            var importId = tfmDef.Options.GetProperty("importid");
            _entityDescriptor = EntityDescriptor.Parse(importId);
            _tfmDef = tfmDef;
            // Existence checks and the update writer apply to PODOCUMENT and SODOCUMENT only. The
            // entity comes from the descriptor parsed from the importid option.
            _useAdvancedUpdate = _entityDescriptor.Entity == "PODOCUMENT" || _entityDescriptor.Entity == "SODOCUMENT";
        }
        #endregion

        #region IOutputWriter Methods

        public void InitClass(TransformDefinition tfmDefinition, IOControllerAdapter ioController, List<string> transactionExportSequence, WriteRecordCache wrcRecordCache, ITransformAuditController auditController)
        {
            // Plain entities, and any entity in insert mode, use a single IntacctXmlWriter fed the
            // insert transposition (getUpdate false).
            if(!_useAdvancedUpdate || _updateOp == eERPUpdateOperation.eInsert)
            {
                _currentWriter = new IntacctXmlWriter(typeof(PushDataInterop).Assembly, _systemConnectorDTO, _httpConnection);
                _currentWriter.InitClass(PushDataTransposer.Transpose(tfmDefinition,false), ioController, transactionExportSequence, wrcRecordCache, auditController);
            }
            
            else if(_useAdvancedUpdate && _updateOp == eERPUpdateOperation.eUpdate)
            {
                // For update only, just the update writer is built, from the metadata import with
                // the -Update suffix. _currentWriter stays unset until WriteRecord routes a
                // top-level record to this writer.
                _updateWriter = new UpdateXmlWriter(typeof(PushDataInterop).Assembly, _systemConnectorDTO, _httpConnection);
                _updateWriter.InitClass(PushDataTransposer.Transpose(tfmDefinition, true), ioController, transactionExportSequence, wrcRecordCache, auditController);
            }
            else if(_useAdvancedUpdate && _updateOp == eERPUpdateOperation.eUpdateInsert)
            {
                tfmDefinition.TransformType = TransformTypes.eWrite;
                _updateWriter = new UpdateXmlWriter(typeof(PushDataInterop).Assembly,  _systemConnectorDTO, _httpConnection);
                // The update writer transposes a copy rebuilt from the definition's XML, because
                // Transpose changes the definition it is given. The original is then transposed
                // separately for the insert writer.
                _updateWriter.InitClass(PushDataTransposer.Transpose(new TransformDefinition(tfmDefinition.GetXml()), true), ioController, transactionExportSequence, wrcRecordCache, auditController);
                tfmDefinition.TransformType = TransformTypes.eWrite;
                _insertWriter = new IntacctXmlWriter(typeof(PushDataInterop).Assembly, _systemConnectorDTO, _httpConnection);
                _insertWriter.InitClass(PushDataTransposer.Transpose(tfmDefinition, false),ioController,transactionExportSequence,wrcRecordCache,auditController);
                
            }
        }

        public int RecordCount
        {
            // Reads the count from whichever delegate is current at the time of the call.
            get {return _currentWriter.RecordCount;}
        }

        public void BeginTransaction()
        {
        }
        public void MoveChild(string transactionId)
        {
            _currentWriter.MoveChild(transactionId);
        }
        public void MoveNextRecord()
        {
        }
        public void MoveParent()
        {
            _currentWriter.MoveParent();
        }
        public void WriteCachedRecords()
        {
            _currentWriter.WriteCachedRecords();
        }
        public void WriteRecord(Transaction output)
        {
            // Only parent records trigger the existence check; child records keep the writer
            // chosen for their parent, and are skipped with a skipped parent.
            if(_isUpdateMode && _useAdvancedUpdate)
            {
                if(IsAtParent(output))
                {
                    // Receives the DOCID of the matching document, or stays empty when none is
                    // found.
                    var query = string.Empty;
                    // Only under eUpdate does a missing document cause the parent to be skipped.
                    _isParentSkipped = !CheckDataExist(_tfmDef, output, _entityDescriptor, out query) && _updateOp == eERPUpdateOperation.eUpdate;
                    if(_isParentSkipped)
                        return;

                    // The found DOCID is stored as the record's key attribute before the update
                    // writer takes the record.
                    output.SetTranAttribute("key", query);
                    _currentWriter = _updateWriter;
                }
                else if(_isParentSkipped)
                    return;
            }
            else
                _currentWriter = _insertWriter ?? _currentWriter;
            
            // Each written record begins a transaction on the delegate first, because this class's
            // own BeginTransaction does nothing.
            _currentWriter.BeginTransaction();
			_currentWriter.WriteRecord(output);
        }
        public void Commit(Transaction beingComitted, ConfigurationServices configurationServices)
        {
            _currentWriter.Commit(beingComitted, configurationServices);
        }
        public void Commit(Transaction beingComitted, TransactionIterator.IteratorState state, ConfigurationServices configurationServices)
        {
            _currentWriter.Commit(beingComitted, state, configurationServices);
        }

        #endregion

        #region Private Methods
        private bool CheckDataExist(TransformDefinition tfmDef, Transaction transaction, EntityDescriptor entityDescriptor, out string docId)
        {
            try
            {
                // The datacheckfield option lists candidate field names separated by commas, and
                // empty entries are dropped. For example, "A,,B" gives A and B, and the first of
                // them that is present and set on the record supplies the value.
                var dataCheckField = tfmDef.Options.GetProperty("datacheckfield");
                // docId is assigned before any return, as an out parameter must be, so every early
                // false leaves it empty.
                docId =  string.Empty;
                if(string.IsNullOrEmpty(dataCheckField))
                    return false;

                var fieldName = dataCheckField.Split(new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(delegate(string candidate) 
                {
                    return transaction.HasField(candidate) && transaction.IsFieldSet(candidate);
                });

                if(string.IsNullOrEmpty(fieldName))
                    return false;

                var fieldValue = transaction.GetValue<string>(fieldName);
                // The query always filters on DOCNO, whichever field supplied the value.
                fieldName = "DOCNO";
                var documentType =  GetDocumentType(tfmDef,transaction,entityDescriptor);

                if(!string.IsNullOrEmpty(documentType) && !string.IsNullOrEmpty(fieldValue) 
                    && fieldValue.StartsWith(documentType, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Strips a leading document type plus one separator character, matching
                    // case-insensitively. With type "Sales Order" (11 characters) and value "Sales
                    // Order-1001", Substring(12) gives "1001".
                    fieldValue = fieldValue.Substring(documentType.Length + 1);
                }

                // An apostrophe in the value is doubled inside the query's quotes, as the connector's
                // other queries quote it; values are then XML-escaped before being placed in the request.
                var postData =  string.Format(@"<readByQuery>
                    <object>{0}</object>
                    <fields>DOCID</fields>
                    <query>{1} = '{2}'</query>
                    <pagesize>1</pagesize>
                    <docparid>{3}</docparid>
                </readByQuery>", entityDescriptor.Entity, fieldName, SecurityElement.Escape(fieldValue?.Replace("'", "''")), SecurityElement.Escape(documentType));

                // GetRequestBody wraps the readByQuery function into a full request, and the reply
                // is read at its data node.
                postData = _intacctProcessRequester.GetRequestBody(postData);
                XmlNode result = _intacctProcessRequester.ProcessRequest(postData, "/response/operation/result/data");
                var nodeAttributes = new AttributeHelper(result);
                
                // A data node without a count attribute counts as not found.
                if(!nodeAttributes.HasAttribute("count"))
                   return false;

                // Any count above zero means found. The DOCID is then read from the first child of
                // the data node, and pagesize 1 asks for a single row.
                var dataExist =  Convert.ToInt32(nodeAttributes.AttributeByName("count")) > 0;
                if(dataExist)
                {
                    var DocIdNode = XmlHelper.GetNode("DOCID", result.ChildNodes[0]);
                    if(DocIdNode != null)
                    {
                        docId = XmlHelper.GetNodeValue(DocIdNode);
                    }
                }

                return dataExist;
            }
            catch (Exception ex)
            {
                // Any failure in the check, including request or count-parsing errors, is rethrown
                // as an IntacctException that carries the original message.
                throw new IntacctException(String.Format(IntacctRsrc.INTACCT_CHECKDATAEXIST_ERROR, Environment.NewLine, ex.Message));
            }
        }
        /// <summary>
        /// Picks the document type in this order: the record's own set transactiontype field, then
        /// the DocPairId from the importid, then the transactiontype option.
        /// </summary>
        private static string GetDocumentType(TransformDefinition tfmDef, Transaction transaction, EntityDescriptor entityDescriptor)
        {
            if(transaction.HasField("transactiontype") && transaction.IsFieldSet("transactiontype"))
            {
                return transaction.GetValue<string>("transactiontype");
            }else if(string.IsNullOrEmpty(entityDescriptor.DocPairId))
            {
                return tfmDef.Options.GetProperty("transactiontype");
            }
            
            return entityDescriptor.DocPairId;
        }
        private static bool IsAtParent(Transaction output)
        {
            // A record definition with no parent record is a top-level record.
            return output.Definition.ParentRecord == null;
        }
        #endregion
    }
}
