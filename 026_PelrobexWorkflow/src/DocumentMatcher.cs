/*
 * Matches a source workflow document onto a destination document by copying field values across
 * the record hierarchies of two transform definitions. It can also test whether a configured
 * tolerance field agrees between the two documents. Each constructor resolves the source
 * WorkflowDocument. InitialiseSourceTransform then reads the match definition from the
 * destination's single document-match field, loads the source transform and rebuilds the source
 * transaction into _sourceDocument, which MatchTransaction and MatchedTransactionInTolerance both
 * read. MatchTransaction clears the destination's child records, then walks the source with a
 * TransactionIterator, filling or creating destination records as the matchrec and matchfld
 * attributes direct. The static helpers list candidate source documents and set or clear the links
 * between matched documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.Workflow
{
    public class DocumentMatcher
    {
        /// <summary>
        /// Attribute naming a source record id. On the top destination definition it must equal the
        /// source header's TransactionId; on a child definition it picks the source child to walk.
        /// </summary>
        public const string MATCH_REC_ATTRIB = @"matchrec";
        /// <summary>
        /// Field attribute naming the source field whose value is copied into this destination
        /// field; it is also used to find the source tolerance field.
        /// </summary>
        public const string MATCH_FLD_ATTRIB = @"matchfld";

        private readonly TransformDefinition _destinationDef;
        /// <summary>
        /// Built from the destination's document-match field; supplies the matching instance, the
        /// filter field and the tolerance settings.
        /// </summary>
        private DocumentMatchDefinition _matchDef;
        private TransformDefinition _sourceDef;
        private Transaction _sourceDocument;
        private WorkflowDocument _sourceWkflowDocument;
        private WorkflowInstance _sourceWkflowInstance;
        /// <summary>
        /// Source field compared in MatchedTransactionInTolerance; it is set only when the match
        /// definition names a tolerance field.
        /// </summary>
        private string _srcToleranceFieldId;

        /// <summary>
        /// Looks the source up by NaturalId among unmatched documents; zero or several hits throw
        /// DocumentMatchException.
        /// </summary>
        public DocumentMatcher(TransformDefinition destinationTfmDef, string sourceDocumentNo)
        {
            _destinationDef = destinationTfmDef;
            InitialiseSourceDocument(sourceDocumentNo);
        }

        /// <summary>
        /// Looks the source up by database id and accepts it only while its MatchingStatus is
        /// Unmatched.
        /// </summary>
        public DocumentMatcher(TransformDefinition destinationTfmDef, int sourceDocementId)
        {
            _destinationDef = destinationTfmDef;
            InitialiseSourceDocument(sourceDocementId);
        }

        /// <summary>
        /// Takes the source document as given, so no status check is made before its transform is
        /// loaded.
        /// </summary>
        public DocumentMatcher(TransformDefinition destinationTfmDef, WorkflowDocument sourceDocument)
        {
            _sourceWkflowDocument = sourceDocument;
            _destinationDef = destinationTfmDef;
            InitialiseSourceTransform();
        }

        /// <summary>
        /// Returns the unmatched documents of the source instance that are in the matching process,
        /// narrowed to those whose filter field holds the value found in context. The context key
        /// is the destination top record id, a dot and the FilterField, the same form UpdateContext
        /// writes; for record R1 and filter field F1 the key is R1.F1.
        /// </summary>
        public static List<WorkflowDocument> OpenDocumentsList(WorkflowInstance sourceInstance,
                                                               WorkflowInstance destinationInstance,
                                                               IDictionary<string, string> context)
        {
            List<WorkflowDocument> docs = HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder).Where(t => t.MatchingStatus == DocumentMatchingStatus.Unmatched && t.Status == WorkflowDocumentStatus.InMatchingProcess && t.Instance.Id == sourceInstance.Id).ToList();

            TransformDefinition sourceDef = TransformDefinitionFactory.GetDefinitionForWorkflow(sourceInstance);

            TransformDefinition destinationDef = TransformDefinitionFactory.GetDefinitionForWorkflow(destinationInstance);

            DocumentMatchDefinition destMatchDef = GetMatchDefinition(destinationDef);
            string filterField = GetFilterField(destinationDef, destMatchDef);
            string filterValue = context[filterField];

            // docs is passed to the filter and returned afterwards; the delegate hands the filter
            // each entry's Document to read field values from.
            DocumentListFilter.Filter(sourceDef,docs,destMatchDef.FilterField, filterValue,delegate(object o) { return ((WorkflowDocument) o).Document; });

            return docs;
        }

        /// <summary>
        /// Gives the source of a match the given status and points it back at this destination; a
        /// destination with no source link is left as is.
        /// </summary>
        public static void UpdateMatchedDocument(WorkflowDocument workflowDocument, DocumentMatchingStatus status)
        {
            if (workflowDocument.MatchingFromDocument != null)
            {
                workflowDocument.MatchingFromDocument.MatchingStatus = status;
                workflowDocument.MatchingFromDocument.MatchingToDocument = workflowDocument;
            }
        }

        /// <summary>
        /// Breaks both directions of a match and resets source and destination to Unmatched. A
        /// destination without a source link is left untouched, including its own status.
        /// </summary>
        public static void UnmatchDocument(WorkflowDocument workflowDocument)
        {
            if (workflowDocument.MatchingFromDocument != null)
            {
                workflowDocument.MatchingFromDocument.MatchingStatus = DocumentMatchingStatus.Unmatched;
                workflowDocument.MatchingFromDocument.MatchingToDocument = null;
                workflowDocument.MatchingFromDocument = null;
                workflowDocument.MatchingStatus = DocumentMatchingStatus.Unmatched;
            }
        }

        /// <summary>
        /// Rebuilds the destination transaction from its stored document and empties its child
        /// records, so they are rebuilt only from the source. The source header must carry the
        /// record id named by the destination's matchrec attribute, or DocumentMatchException is
        /// thrown before any copying. Afterwards the destination is linked to the source, and its
        /// match field value is written to context.
        /// </summary>
        public void MatchTransaction(WorkflowDocument destination, IDictionary<string,string> context)
        {
            Transaction transaction = TransactionFactory.ReconstructTransaction(_destinationDef, destination.Document, WorkflowServices.ConfigurationServices);
            DeleteAllChildRecords(transaction);
            TransactionIterator sourceIterator = GenerateSourceIterator(_sourceDocument);
        
            // Positions the iterator on the source header so the recursive walk starts with that
            // record as its current item.
            if (!sourceIterator.EOF) {
                sourceIterator.Read();
            }

            string matchRec = transaction.Definition.Attributes.AttributeByName(MATCH_REC_ATTRIB);

            if (_sourceDocument.TransactionId != matchRec)
            {
                throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_NO_MATCHING_REC, matchRec));
            }

            MatchTransactionRecursive(_sourceDocument, transaction, transaction, _destinationDef.TopRecordDefinition, sourceIterator);
            
            destination.MatchingFromDocument = _sourceWkflowDocument;

            UpdateContext(transaction, context);
        }

        /// <summary>
        /// Stores the destination's match field value under top record id, dot, field name, for
        /// example R1.F1, the key form OpenDocumentsList reads.
        /// </summary>
        private void UpdateContext(Transaction destinationTransaction, IDictionary<string, string> context)
        {
            string matchField = GetMatchField(_destinationDef).Name;
            
            string id = _destinationDef.TopRecordDefinition.RecordId + "." + matchField;

            context[id] = destinationTransaction.GetValue(matchField).ToString();
        }

        /// <summary>
        /// Returns true when no tolerance field is configured. Otherwise it compares the source and
        /// destination fields according to the source field's type and the configured operation;
        /// booleans and strings must be equal.
        /// </summary>
        public bool MatchedTransactionInTolerance(WorkflowDocument destination)
        {

            Transaction destination_transaction = TransactionFactory.ReconstructTransaction(_destinationDef, destination.Document, WorkflowServices.ConfigurationServices);
            
            string destTolField = _matchDef.MatchToleranceField;

            if (!string.IsNullOrEmpty(destTolField))
            {
                IntManFieldTypeEnum srcType = _sourceDocument.GetType(_srcToleranceFieldId);
                switch (srcType)
                {
                    case IntManFieldTypeEnum.eBoolean:
                        bool srcBoolVal = _sourceDocument.GetValue<bool>(_srcToleranceFieldId);
                        bool destBoolVal = destination_transaction.GetValue<bool>(_matchDef.MatchToleranceField);
                        return srcBoolVal == destBoolVal;

                    // Equality demands identical dates. Any other operation passes when the
                    // whole-day difference, destination minus source, is under the tolerance: with
                    // tolerance 3 a gap of 2 days passes and 3 fails, and any earlier destination
                    // date passes.
                    case IntManFieldTypeEnum.eDate:
                        DateTime srcDateVal = _sourceDocument.GetValue<System.DateTime>(_srcToleranceFieldId);
                        DateTime destDateVal = destination_transaction.GetValue<System.DateTime>(_matchDef.MatchToleranceField);
                        if (_matchDef.MatchToleranceOperation == MatchOperation.Equality)
                            return destDateVal == srcDateVal;
                        return (destDateVal - srcDateVal).Days < Converter.ConvertTo<int>(_matchDef.MatchToleranceValue.ToString());

                    case IntManFieldTypeEnum.eDecimal:
                    case IntManFieldTypeEnum.eLongInt:
                        decimal srcNumberVal = _sourceDocument.GetValue<decimal>(_srcToleranceFieldId);
                        decimal destNumberVal = destination_transaction.GetValue<decimal>(_matchDef.MatchToleranceField);
                        decimal tolerance = Converter.ConvertTo<decimal>(_matchDef.MatchToleranceValue.ToString());
                        if (_matchDef.MatchToleranceOperation == MatchOperation.Equality)
                            return destNumberVal == srcNumberVal;
                        // Amount passes when destination minus source lies in [0, tolerance):
                        // source 100, destination 104 and tolerance 5 give 4, which passes.
                        if (_matchDef.MatchToleranceOperation == MatchOperation.Amount)
                            return (destNumberVal - srcNumberVal) < tolerance &&
                                   (destNumberVal - srcNumberVal) >= 0;
                        // Any other operation is a percentage test: source 200, destination 210
                        // and tolerance 10 give 105, which is under 110 and passes. A zero source
                        // skips the division and requires a zero destination.
                        if (srcNumberVal == 0)
                            return destNumberVal == srcNumberVal;
                            return (destNumberVal/srcNumberVal*100) < (tolerance + 100);

                    case IntManFieldTypeEnum.eString:
                        string srcStringVal = _sourceDocument.GetValue<string>(_srcToleranceFieldId);
                        string destStringVal = destination_transaction.GetValue<string>(_matchDef.MatchToleranceField);
                        return destStringVal == srcStringVal;
                    case IntManFieldTypeEnum.eBinary:
                        throw new NotSupportedException();
                }
            }
            return true;
        }

        /// <summary>
        /// Walks the source records at one iterator level and gives each one a destination record.
        /// The first record uses destinationTransaction when one is passed; later ones are created
        /// and inserted under parentDestTran. For each destination child definition, the iterator
        /// moves into the source child named by matchrec and the method recurses; then it reads the
        /// next source sibling. On leaving, the iterator moves back to its parent so the caller's
        /// level continues where it stopped.
        /// </summary>
        private void MatchTransactionRecursive(Transaction sourceTransaction, Transaction parentDestTran, Transaction destinationTransaction, 
            TransformRecordDefinition destinationRecDef, TransactionIterator sourceIterator)
        {
            while (!sourceIterator.EOF)
            {
                string matchFld = string.Empty;

                if (destinationTransaction == null)
                {
                    destinationTransaction = TransactionFactory.CreateTransaction(destinationRecDef, WorkflowServices.ConfigurationServices);
                    TransactionFactory.InsertTransaction(parentDestTran, destinationTransaction);
                }
                // Only the top record copies the document-match field by name; child records pass
                // an empty name, so only their matchfld fields are copied.
                if (destinationTransaction.Definition.RecordId == _destinationDef.TopRecordDefinition.RecordId)
                {
                    matchFld = GetMatchField(_destinationDef).Name;
                }

                MatchFieldsToRecord(sourceTransaction, destinationTransaction, matchFld);

                // do child record processing here
                foreach (TransformRecordDefinition childRecordDef in destinationRecDef.ChildrenRecords)
                {
                    string destinationChildRecordId = childRecordDef.Attributes.AttributeByName(MATCH_REC_ATTRIB);

                    // A destination child whose matchrec names no child in the source definition
                    // stops the whole match with DocumentMatchException.
                    if (!sourceIterator.IsChildDefined(destinationChildRecordId))
                    {
                        throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_NO_MATCHING_REC, destinationChildRecordId));
                    }
                    
                    sourceIterator.MoveChild(destinationChildRecordId);

                    if (!sourceIterator.EOF)
                    {
                        sourceIterator.MoveFirst();
                        sourceIterator.Read();
                        MatchTransactionRecursive(sourceIterator.Item(), destinationTransaction, null, childRecordDef, sourceIterator);
                    }
                }
                if (!sourceIterator.EOF)
                {
                    sourceIterator.Read();
                    // Cleared so the next source sibling gets a new destination record instead of
                    // overwriting this one.
                    destinationTransaction = null;
                    if (!sourceIterator.EOF)
                    {
                        sourceTransaction = sourceIterator.Item();
                    }
                }
            }
            if (sourceIterator.HasParent())
            {
                sourceIterator.MoveParent();
            }
        }

        /// <summary>
        /// A field carrying matchfld takes the value of the source field it names. Otherwise only
        /// the field equal to matchFld is copied, from the same-named source field; all other
        /// destination fields keep their values.
        /// </summary>
        private void MatchFieldsToRecord(Transaction source, Transaction destination, string matchFld)
        {
            // go through each field in Transform def
            foreach (TransformRecordField destinationFld in destination.Definition)
            {
                if (destinationFld.Attributes.HasAttribute(MATCH_FLD_ATTRIB))
                {
                    string sourceFldId = destinationFld.Attributes.AttributeByName(MATCH_FLD_ATTRIB);

                    destination.SetFieldValue(destinationFld.Name, source.GetValueNullReturn(sourceFldId), true);
                }
                else if (destinationFld.Name == matchFld)
                {
                    destination.SetFieldValue(destinationFld.Name, source.GetValueNullReturn(matchFld), true);
                }
            }
         }

        #region Initialisation

        /// <summary>
        /// Only an Unmatched document with this id is accepted; no hit throws
        /// DocumentMatchException.
        /// </summary>
        private void InitialiseSourceDocument(int sourceDocumentId)
        {
            IQueryable<WorkflowDocument> q = HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder).Where(
                t => t.Id == sourceDocumentId && t.MatchingStatus == DocumentMatchingStatus.Unmatched);
            if (q.Count() == 0)
            {
                throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_INVALID_SRC_DOCUMENT, @"Id", sourceDocumentId));
            }
            _sourceWkflowDocument = q.First();
            InitialiseSourceTransform();
        }

        private void InitialiseSourceDocument(string sourceDocumentNo)
        {
            IQueryable<WorkflowDocument> q = HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder).
                                       Where(t => t.NaturalId == sourceDocumentNo && t.MatchingStatus == DocumentMatchingStatus.Unmatched);
            int noResults = q.Count();
            
            if (noResults == 0) {
                throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_INVALID_SRC_DOCUMENT, @"NaturalId", sourceDocumentNo));
            }
            
            if (noResults > 1) {
                throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_AMBIGUOUS_RESULT, @"NaturalId", sourceDocumentNo));
            }

            _sourceWkflowDocument = q.First();
            InitialiseSourceTransform();
        }

        private void InitialiseSourceTransaction()
        {
            _sourceDocument = TransactionFactory.ReconstructTransaction(_sourceDef, _sourceWkflowDocument.Document, WorkflowServices.ConfigurationServices);
        }

        /// <summary>
        /// The order matters. The match definition supplies the source instance, whose job and
        /// transform hash select the source transform, which is needed to rebuild _sourceDocument.
        /// The tolerance lookup then checks fields on that rebuilt transaction. The asynchronous
        /// job definition load is run synchronously.
        /// </summary>
        private void InitialiseSourceTransform()
        {                         
            // Open the Workflow instance of the source document
            _matchDef = GetMatchDefinition(_destinationDef);
            _sourceWkflowInstance = _matchDef.MatchingInstance;
            _sourceDef = AsyncHelpers.RunSync(() => WorkflowServices.Resolve<JobDefinitionLoader>().OpenJobDefinition(_sourceWkflowInstance.JobId)).TransformDefinitionByHash(_sourceWkflowInstance.TransformHash);
            InitialiseSourceTransaction();

            if (!string.IsNullOrEmpty(_matchDef.MatchToleranceField))
            {
                _srcToleranceFieldId = GetSourceToleranceField(_destinationDef.TopRecordDefinition, _matchDef.MatchToleranceField);

                CheckToleranceOperation(_srcToleranceFieldId);
            }
        }

        /// <summary>
        /// Finds the source field to compare with the destination tolerance field: the field named
        /// by its matchfld attribute if present, else the field with the same name. If the chosen
        /// name is absent from the source it throws, and a matchfld naming an absent field is not
        /// retried under the same name.
        /// </summary>
        private string GetSourceToleranceField(TransformRecordDefinition destRecDef, string destTolFldId)
        {
            string result = string.Empty;

            // check the destination match record transform for this field name
            TransformRecordField fld = destRecDef.FieldByName(destTolFldId);

            if (fld.Attributes.HasAttribute(MATCH_FLD_ATTRIB))
            {
                result = fld.Attributes.AttributeByName(MATCH_FLD_ATTRIB);
                if (_sourceDocument.HasField(result))
                {
                    return result;
                }
            }
            else if (_sourceDocument.HasField(destTolFldId))
            {
                return destTolFldId;
            }

            throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_TOL_FLD_NO_SRC_FLD, destTolFldId));
        }

        /// <summary>
        /// Rejects operations a type cannot use: booleans and strings need Equality, dates need
        /// Equality or Amount, and decimals and long integers accept any. Binary throws
        /// NotSupportedException and other types throw DocumentMatchException. It runs at
        /// construction, so MatchedTransactionInTolerance only meets accepted pairs.
        /// </summary>
        private void CheckToleranceOperation(string srcFieldId)
        {
            IntManFieldTypeEnum srcType = _sourceDocument.GetType(srcFieldId);
            switch (srcType)
            {
                case IntManFieldTypeEnum.eBoolean:
                case IntManFieldTypeEnum.eString:
                    if (_matchDef.MatchToleranceOperation != MatchOperation.Equality)
                    {
                        throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_TOL_INVALID_TOL_OP, srcFieldId));
                    }
                    break;
                case IntManFieldTypeEnum.eDate:
                    if (_matchDef.MatchToleranceOperation != MatchOperation.Equality && 
                        _matchDef.MatchToleranceOperation != MatchOperation.Amount)
                    {
                        throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_TOL_INVALID_TOL_OP, srcFieldId));
                    }
                    break;
                case IntManFieldTypeEnum.eDecimal:
                case IntManFieldTypeEnum.eLongInt:
                    break;
                case IntManFieldTypeEnum.eBinary:
                    throw new NotSupportedException();
                default:
                    throw new DocumentMatchException(string.Format(WorkflowRsrc.DOCUMENT_MATCH_TOL_INVALID_TOL_OP, srcFieldId));
            }
        }

        /// <summary>
        /// Iterates the whole source document that owns the header data, using the source transform
        /// definition.
        /// </summary>
        private TransactionIterator GenerateSourceIterator(Transaction headerTransaction)
        {
            return new TransactionIterator(headerTransaction.Data.OwnerDocument, _sourceDef, WorkflowServices.ConfigurationServices);
        }

        /// <summary>
        /// The match field's definition attribute is a pipe-delimited list of settings, parsed into
        /// a dictionary.
        /// </summary>
        private static DocumentMatchDefinition GetMatchDefinition(TransformDefinition transformDefinition)
        {
            TransformRecordField field = GetMatchField(transformDefinition);
            
            Dictionary<string, string> list = TextUtil.DeserializePipeDelimitedString(field.Attributes.AttributeByName(GlobalResources.XML_ATTR_WORKFLOW_FLD_DEFN));
            
            return new DocumentMatchDefinition(list);
        }

        /// <summary>
        /// Exactly one top-record field must have the document-match type; zero or several throw
        /// DocumentMatchException.
        /// </summary>
        private static TransformRecordField GetMatchField(TransformDefinition transformDefinition)
        {
            List<TransformRecordField> list = transformDefinition.TopRecordDefinition.FieldsByAttributeValue(GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE, ((int)DynamicFieldType.eDocumentMatch).ToString());
            if (list.Count != 1)
                throw new DocumentMatchException(WorkflowRsrc.DOCUMENT_MATCH_NO_MATCH_FIELD);
            return list[0];
        }

        private static string GetFilterField(TransformDefinition tfmDef, DocumentMatchDefinition matchDef)
        {
            return tfmDef.TopRecordDefinition.RecordId + @"." + matchDef.FilterField;
        }

        /// <summary>
        /// Deletes every record of each direct child type of the destination top record. The top
        /// record is read first so that MoveChild has a current parent, and a child type with no
        /// records is skipped.
        /// </summary>
        private void DeleteAllChildRecords(Transaction transaction)
        {
            TransactionIterator destIterator = new TransactionIterator(transaction.Data.OwnerDocument, _destinationDef, WorkflowServices.ConfigurationServices);
            destIterator.Read();
            foreach (TransformRecordDefinition childDef in transaction.Definition.ChildrenRecords)
            {
                if (destIterator.MoveChild(childDef.RecordId))
                {
                    destIterator.MoveFirst();
                    if (!destIterator.EOF) {
                        while (destIterator.Read()) {
                            destIterator.Delete();
                        }
                    }
                    destIterator.MoveParent();
                }
            }
        }
            
        #endregion
    }
}
