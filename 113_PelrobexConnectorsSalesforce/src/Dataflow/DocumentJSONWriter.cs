/*
 * Builds a multipart/form-data body for creating ContentVersion records: a JSON part named
 * collection holding allOrNone and a records array, followed by one binary part per accepted
 * transaction. Process walks the transactions, and for each one ProcessSingleTransaction checks
 * FilePath, collects the file part, then writes the record object whose attributes name that file
 * part. A failure on a record is either written to the audit log or stops everything with
 * DocumentException, depending on the error action. Process sets _description and _errAction
 * before the per-record callbacks read them, and Writer, Result and CurrentTransactionCount come
 * from the base handler.
 */
using Newtonsoft.Json;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using static Pelrobex.Data.Transform.TransactionIterator;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class DocumentJSONWriter : JSONWriterTransactionHandler
    {
        /// <summary>
        /// DocumentProcessor passes this same constant to PostMultipart, so the body and the
        /// request header agree on the boundary.
        /// </summary>
        public const string BOUNDARY_NAME = "boundary_string";
        public const string FLD_FILE_NAME = "FilePath";

        private const string FLD_PATH_ON_CLIENT = "PathOnClient";
        private const string FLD_CONTENT_DOC_ID = "ContentDocumentId";
        private const string FLD_ID = "Id";
        private const string FLD_BINARY_DATA = "VersionData";
        private const int MAXIMUM_OBJECT_CLASS_COUNT = 5; 

        /// <summary>
        /// These fields are never copied into a record's JSON. FilePath only feeds the file part,
        /// and ContentDocumentId is written separately as null by WriteFields.
        /// </summary>
        private static string[] _fieldsDoNotWrite = new string[] { GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG, GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG, FLD_FILE_NAME, FLD_CONTENT_DOC_ID, FLD_ID };

        private DescribeSObjectResultSmall _description; 
        private eTransformErrorAction _errAction;

        public DocumentJSONWriter(IForceClient client, eERPUpdateOperation updateOp, string batchTag = null)
            : base(client, batchTag, updateOp, 200, MAXIMUM_OBJECT_CLASS_COUNT, false)
        {
        }

        /// <summary>
        /// Returns the whole multipart body as bytes. File parts are collected in fileContents
        /// during the loop and appended only after the JSON part, so the collection part always
        /// comes first. The loop also stops when the base handler's ContinueIteration turns false.
        /// </summary>
        public byte[] Process(IteratorState state, DescribeSObjectResultSmall description, ITransformAuditController auditController, eTransformErrorAction errorAction )
        {
            _description = description;
            _errAction = errorAction;

            MultipartFormDataContent multipartFormData = new MultipartFormDataContent(BOUNDARY_NAME);
            List<HttpContent> fileContents = new List<HttpContent>();

            int insertPosition = 0;
            TransactionIterator  transactionIterator = new TransactionIterator(state, Version6Helper.ConfigurationServices);

            Writer.WriteStartObject();

            Writer.WritePropertyName("allOrNone");
            // allOrNone is true only for the Abort action; with reject-record or continue, the
            // service may accept the good records of a batch.
            Writer.WriteValue(errorAction == eTransformErrorAction.eTransformErrorActionAbort);

            StartRecordArray(Writer);

            while (transactionIterator.Read() && ContinueIteration)
            {
                Transaction transaction = GetTransaction(transactionIterator, auditController);
                ProcessSingleTransaction(description, ref insertPosition, transaction, auditController, fileContents);
            }

            EndRecordArray(Writer);
          
            Writer.WriteEndObject();

            // the whole content is just one, lump of JSON with the entire set of records
            var stringContent = new StringContent(Result+"\r\n", Encoding.UTF8, "application/json");
            stringContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"collection\"" };
            multipartFormData.Add(stringContent);

            foreach (var fileContent in fileContents)
            {
                multipartFormData.Add(fileContent);
            }

            // RunSync blocks until the content is serialised, which keeps Process synchronous for
            // the pipeline step that calls it.
            return Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await multipartFormData.ReadAsByteArrayAsync());

        }



        /// <summary>
        /// Opens the record object and leaves it open; AfterParent closes it, so the two are called
        /// as a pair. Field metadata is read from _description, which Process sets.
        /// </summary>
        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
        {
            Writer.WriteStartObject();

            WriteAttributes(Writer);

            WriteFields(Writer, parent, _description);

        }
        protected override void AfterParent()
        {
            Writer.WriteEndObject();
        }

        /// <summary>
        /// Opens a nested object under the relationship name, with its own records array inside it.
        /// </summary>
        protected override void BeforeChildren(ChildRelationshipSmall relationship)
        {
            Writer.WritePropertyName(relationship.relationshipName);
            Writer.WriteStartObject();
            StartRecordArray(Writer);
        }

        /// <summary>
        /// AddFileContent runs before ProcessParent, and both take the part name from
        /// CurrentTransactionCount, so a record and its file share one filename{n}. Any exception,
        /// including a missing or unreadable file, becomes the DOCUMENT_CANNOT_ADD message. With
        /// reject-record or continue it is logged against that transaction and the loop goes on;
        /// otherwise DocumentException ends the whole Process.
        /// </summary>
        private void ProcessSingleTransaction(DescribeSObjectResultSmall description,
                ref int insertPosition,
                Transaction item,
                ITransformAuditController auditController,
                List<HttpContent> fileContents)
        {

            try
            {
                CheckFilePathField(item);

                // A transaction the base handler turns down gets neither a file part nor a record.
                if (OnProcessTransaction(item))
                {
                    AddFileContent(ref insertPosition, item, fileContents);
                    ProcessParent(item, description);
                    AfterParent();
                }

            }
            catch (Exception ex)
            {
                string msg = string.Format(SalesforceRsrc.DOCUMENT_CANNOT_ADD, Environment.NewLine, ex.Message);
                
                if (_errAction == eTransformErrorAction.eTransformErrorActionRejectRecord || _errAction == eTransformErrorAction.eTransformErrorActionContinue)
                {
                    
                    auditController.WriteAuditLog(item.Definition.TransformDefinition.TransformId, new ErrorEntry() { ResultCode = "DocumentException", ErrorReason = msg, LogType = LogEntryType.Error }, item);

                }
                else
                {
                    throw new DocumentException(msg);
                }
            }

        }

        /// <summary>
        /// Throws unless FilePath is present, set, and names a file that exists. The file check is
        /// skipped when the bytes are read from a binary field.
        /// </summary>
        private void CheckFilePathField(Transaction transaction)
        {
            var containsField = transaction.HasField(FLD_FILE_NAME) && transaction.IsFieldSet(FLD_FILE_NAME);
            containsField.Check<DocumentException>(SalesforceRsrc.DOCUMENT_FILE_IS_NOT_SET);

            if (transaction.GetType(FLD_FILE_NAME) == IntManFieldTypeEnum.eBinary)
                return;

            var filePath = transaction.GetValue<string>(FLD_FILE_NAME);
            File.Exists(filePath).Check<DocumentException>(SalesforceRsrc.DOCUMENT_FILE_PATH_INVALID, filePath);
        }

        /// <summary>
        /// Builds one binary part. Its MIME type is looked up from the file name, falling back to
        /// application/octet-stream when the lookup gives null. Its part name must equal the
        /// binaryPartName that WriteAttributes writes for the same record.
        /// </summary>
        private void AddFileContent(
              ref int position,
              Transaction transaction,
              List<HttpContent> fileContents)
        {
     
            int currentPosition = position;

            var filePath = transaction.GetValue<string>(FLD_FILE_NAME);

            var fileName = Path.GetFileName(filePath);
            var mimeType = Pelrobex.Utils.Net.MimeTypes.GetMimeType(fileName);
           
            var fileBytes = GetFileContents(transaction, filePath);
            var fileContent = new ByteArrayContent(fileBytes);
            fileContent.Headers.ContentType = new MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
            var contentDisp = new ContentDispositionHeaderValue("form-data") { Name = $"\"filename{CurrentTransactionCount}\"", FileName = $"\"{fileName}\"" };
            fileContent.Headers.ContentDisposition = contentDisp;
            fileContents.Add(fileContent);
            

      
        }

        /// <summary>
        /// A binary FilePath field supplies the bytes directly; otherwise the value is read as a
        /// path on disk. Any failure is rethrown with an "Error Getting File - " prefix, and
        /// ProcessSingleTransaction then wraps that message again.
        /// </summary>
        private byte[] GetFileContents(Transaction transaction, string filePath ) 
        {
            try
            {
                var vType = transaction.GetType(FLD_FILE_NAME);
                if (vType == IntManFieldTypeEnum.eBinary)
                {
                    return transaction.GetBinaryValue(FLD_FILE_NAME);
                }
                return File.ReadAllBytes(filePath);
            }

            catch (Exception ex)
            {
                throw new Exception("Error Getting File - " + ex.Message);
            }

        }

        private void StartRecordArray(JsonWriter writer)
        {
            writer.WritePropertyName("records");
            writer.WriteStartArray();
        }

        private void EndRecordArray(JsonWriter writer)
        {
            writer.WriteEndArray();
        }

        /// <summary>
        /// Writes ContentDocumentId as null first, then each field that passes ShouldWriteField and
        /// also exists in the object description. If PathOnClient was not among those fields, it is
        /// filled from the file name of FilePath; for example, reports/q1.pdf gives q1.pdf.
        /// </summary>
        private void WriteFields(JsonWriter writer, Transaction transaction, DescribeSObjectResultSmall description)
        {
            var pathOnClientWritten = false;

            writer.WritePropertyName(FLD_CONTENT_DOC_ID);
            writer.WriteValue((string)null);

            foreach (var fldDef in transaction.Definition)
            {
                if (ShouldWriteField(fldDef, description, transaction))
                {
                    var field = description.fields.FirstOrDefault(f => f.name == fldDef.Name);
                    if (field == null)
                        continue;

                    pathOnClientWritten |= (fldDef.Name == FLD_PATH_ON_CLIENT);

                    WriteField(transaction, fldDef, field);
                }
            }

            if(!pathOnClientWritten)
            {
                var filePath = transaction.GetValue<string>(FLD_FILE_NAME);
                var fileName = Path.GetFileName(filePath);

                Writer.WritePropertyName(FLD_PATH_ON_CLIENT);
                Writer.WriteValue(fileName);
            }




        }

        /// <summary>
        /// Marks the record as a ContentVersion and names the multipart part that holds its
        /// VersionData content; for example, transaction count 3 gives filename3.
        /// </summary>
        private void WriteAttributes(JsonWriter writer)
        {
            writer.WritePropertyName("attributes");
            writer.WriteStartObject();
            writer.WritePropertyName("type");
            writer.WriteValue("ContentVersion");
            writer.WritePropertyName("binaryPartName");
            writer.WriteValue($"filename{CurrentTransactionCount}");
            writer.WritePropertyName("binaryPartNameAlias");
            writer.WriteValue(FLD_BINARY_DATA);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Checks run in this order: the exclusion list, then creatability, then presence. A field
        /// the description marks as not createable is skipped. A field missing from the description
        /// passes this check and is dropped later in WriteFields. Finally, the transaction must
        /// have the field and it must be set.
        /// </summary>
        private bool ShouldWriteField(TransformRecordField fldDef, DescribeSObjectResultSmall description, Transaction transaction)
        {
            string fieldName = fldDef.Name;

            if (_fieldsDoNotWrite.Contains(fieldName))
                return false;

            /* ensure field is creatable */
            if (description.fields.Any(f => f.name == fieldName && f.createable == false))
                return false;

            return (transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName));
        }
    }  

}
