/*
 * Exposes workflow documents to COM callers in two directions. RetrieveData collects approved,
 * not-yet-posted documents into one XML transaction set, including attachment images, and then
 * marks them posted. PostTransaction turns incoming transaction XML into a new approved workflow
 * document. Every public method binds a thread-static session on entry, unbinds it in finally, and
 * logs then rethrows any exception. BeginPost and FinishPost do nothing beyond binding and
 * unbinding that session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;


namespace Pelrobex.Workflow
{
    /// <summary>
    /// COM interface to retrieve and post
    /// Workflow Documents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("C5EB35A4-23A2-4635-A55A-03379C09E6FE")]
    [ProgId("PelrobexWkflow.WorkflowDocumentInterchange")]
    public class WorkflowDocumentInterchange : IWorkflowDocumentInterchange
    {
        #region Fields
        private ISessionBuilder _builder;
        private XmlDocument _data;
        /// <summary>
        /// Maps each SYS.DOCIMAGEn field found in the transform to whether a matching
        /// SYS.DOCIMAGEPROPn field also exists.
        /// </summary>
        private readonly Dictionary<string, bool> _imageFields = new Dictionary<string, bool>();
        /// <summary>
        /// Workflow instances keyed by id, kept for the object's lifetime, so repeated posts to the
        /// same instance query it only once.
        /// </summary>
        private readonly Dictionary<int, WorkflowInstance> _instances = new Dictionary<int, WorkflowInstance>();
        private bool _hasCachedImageFields;
        private bool _testMode;
        /// <summary>
        /// Holds the transform from the latest RetrieveData call; CacheImageFields and
        /// ConstructPostedDocuments read it.
        /// </summary>
        private TransformDefinition _transformDef;
        #endregion Fields

        #region Methods

        /// <summary>
        /// The order matters: CacheImageFields must fill _imageFields before
        /// ConstructPostedDocuments, because each document's attachments are mapped to image fields
        /// through that dictionary.
        /// </summary>
        public string RetrieveData (string jobId, string transformDefinition, 
                                    bool testMode, string uniqueClientId)
        {
            try
            {
                CheckCreateSessionFactory();
                _transformDef = new TransformDefinition(transformDefinition);
                _data = TransactionFactory.CreateTransactionStructure();
                // The image field layout is read again from each call's transform definition.
                _imageFields.Clear();
                CacheImageFields();
                _hasCachedImageFields = true;
                ConstructPostedDocuments(uniqueClientId);
                return _data.OuterXml;
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw e;
            }
            finally
            {
                // The session is unbound whether retrieval succeeds or throws.
                UnbindSession();
            }
        }

        public void BeginPost(int instanceId)
        {
            // no longer in use, all requests are posted immediately
            try
            {
                CheckCreateSessionFactory();
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw e;
            }
            finally
            {
                UnbindSession();
            }
        }

        public int PostTransaction (
                int instanceId, 
                string transactionData, 
                string uniqueClientId, 
                string comment)
        {
            try
            {
                CheckCreateSessionFactory();
                // The instance is loaded only on the first post for that id and reused afterwards.
                if (!_instances.ContainsKey(instanceId))
                {
                    _instances.Add(instanceId, HibernateQuery.
                            Retrieve<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder, instanceId));
                }
                WorkflowInstance instance = _instances[instanceId];
                XmlDocument xmlData = new XmlDocument();
                xmlData.LoadXml(transactionData);
                // The transform definition comes from the instance itself, so posting does not
                // depend on an earlier RetrieveData call.
                Transaction trans = TransactionFactory.ReconstructTransaction(
                        TransformDefinitionFactory.GetDefinitionForWorkflow(instance), xmlData, WorkflowServices.ConfigurationServices);
                WorkflowDocument document = new WorkflowDocument()
                {
                    Document = xmlData,
                    Instance = instance,
                    Definition = instance.Definition,
                    Status = WorkflowDocumentStatus.Approved
                };
                // The returned id is read only after SaveIntoWorkflowDocument has processed the
                // document.
                new SaveIntoWorkflowDocument().Process(document, trans, comment);
                return document.Id;

            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw e;
            }
            finally
            {
                UnbindSession();
            }
        }

        public void FinishPost (int instanceId)
        {
            // no longer used as we're now posting one at a time from the collate
            try
            {
                CheckCreateSessionFactory();
            }
            catch (Exception e)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(e);
                throw e;
            }
            finally
            {
                UnbindSession();
            }
        }

        /// <summary>
        /// Documents are marked posted only after every transaction has been added, so a
        /// reconstruction failure leaves all of them unposted.
        /// </summary>
        private void ConstructPostedDocuments(string uniqueClientId)
        {
            List<WorkflowDocument> documents = null;
            
            // With no client id, every unposted approved document of the transform's instance is
            // returned; with an id, only that one document is returned.
            if (String.IsNullOrEmpty(uniqueClientId))
            {
                documents = GetPostedDocuments(_transformDef.WorkflowOptions.WorkflowInstanceId);
            }
            else
            {
                documents = GetPostedDocumentsByDocumentId(ParseUniqueId(uniqueClientId));
            }
            
            foreach (WorkflowDocument document in documents)
            {
                Transaction transaction = TransactionFactory.ReconstructTransaction(_transformDef, document.Document, WorkflowServices.ConfigurationServices);
                SetImageFieldsToTransaction(transaction, document);
                TransactionFactory.InsertTransaction(_data, transaction);
            }
            foreach (WorkflowDocument document in documents)
            {
                document.Posted = true;
                document.Update();
            }
        }

        private List<WorkflowDocument> GetPostedDocuments(int instanceId)
        {
            // Selects documents that are Approved and not yet posted; an empty result simply
            // yields an empty transaction structure.
            return new List<WorkflowDocument>(HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder)
				.Where(t => t.Posted == false &&
							t.Status == WorkflowDocumentStatus.Approved &&
							t.Instance.Id == instanceId));
        }
        
        private List<WorkflowDocument> GetPostedDocumentsByDocumentId(int documentId)
        {
            var documents = HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.Id == documentId && t.Posted == false && t.Status == WorkflowDocumentStatus.Approved);
            
            // A document that is missing, already posted or not approved raises an error here
            // instead of returning an empty list.
            if (documents.Count() == 0)
            {
                throw new WorkflowDocumentInterchangeException(String.Format(WorkflowRsrc.DOCUMENT_XCHANGE_NO_DOCUMENT, documentId));
            }
            
            return new List<WorkflowDocument>(documents);
        }

        private int ParseUniqueId(string uniqueClientId)
        {
            try
            {
                return Converter.ConvertTo<int>(uniqueClientId);
            }
            catch (Exception)
            {
                // Any conversion failure, such as a non-numeric id, is reported with the offending
                // id in the message.
                throw new WorkflowDocumentInterchangeException(String.Format(WorkflowRsrc.DOCUMENT_XCHANGE_INVALID_ID_FMT, uniqueClientId));
            }
        }

        private void SetImageFieldsToTransaction (Transaction transaction, WorkflowDocument document)
        {
            // When the transform defines no image fields, attachments are ignored.
            if (_imageFields.Count > 0)
            {
                int docIdx = 0;
                foreach (WorkflowDocumentAttachment attachment in document.Attachments)
                {
                    // Attachments are numbered from 1 in enumeration order; with three attachments
                    // and only SYS.DOCIMAGE1 and 2 defined, the third attachment is skipped.
                    docIdx++;
                    string imageFld = GenerateImageFieldId(docIdx);
                    if (_imageFields.ContainsKey(imageFld))
                    {
                        transaction.SetFieldValue(imageFld, attachment.DocumentBytes, true);
                        // The property string is written only when the transform also defines
                        // SYS.DOCIMAGEPROPn for that number.
                        if (_imageFields[imageFld])
                        {
                            transaction.SetFieldValue(GenerateImagePropertyFieldId(docIdx), 
                                SerialiseImageProperties(attachment), true);
                        }
                    }
                }
            }
        }

        private string SerialiseImageProperties (WorkflowDocumentAttachment attachment)
        {
            // Produces five name:value pairs joined by "|", for example
            // "Id:12|CreateDate:…|Description:…|DocumentType:…|User:…".
            string[] properties = { "Id", "CreateDate", "Description", "DocumentType", "User" };
            Type type = attachment.GetType();
            StringBuilder output = new StringBuilder();
            for (int idx = 0; idx < properties.Length; idx++)
            {
                string value = GenerateImageProperty(type.GetProperty(properties[idx]), attachment);
                output.Append(value);
                if (idx != properties.Length - 1)
                {
                    output.Append("|");
                }
            }
            return output.ToString();
        }

        private void CacheImageFields()
        {
            TransformRecordDefinition recDef = _transformDef.TopRecordDefinition;
            int fieldIdx = 0;
            bool hasField = false;
            // Probes SYS.DOCIMAGE1, 2, 3 and so on until the first number that is missing; if only
            // 1 and 3 exist, only 1 is cached.
            do
            {
                fieldIdx++;
                string docImageFld = GenerateImageFieldId(fieldIdx);
                hasField = recDef.HasField(docImageFld);
                if (hasField)
                {
                    string docImagePropFld = GenerateImagePropertyFieldId(fieldIdx);
                    bool hasPropField = recDef.HasField(docImagePropFld);
                    // Add throws on a duplicate key, which is why RetrieveData clears the
                    // dictionary before caching.
                    _imageFields.Add(docImageFld, hasPropField);
                }
            } while (hasField);
        }

        private string GenerateImageFieldId(int i)
        {
            return "SYS.DOCIMAGE" + i;
        }

        private string GenerateImagePropertyFieldId(int i)
        {
            return "SYS.DOCIMAGEPROP" + i;
        }

        private string GenerateImageProperty (System.Reflection.PropertyInfo property, object propertyValue)
        {
            // The value is joined by string concatenation, so a null property value leaves nothing
            // after the colon.
            return property.Name + ":" + property.GetValue(propertyValue, null);
        }

        private void CheckCreateSessionFactory()
        {
            // A thread-static builder is requested only when no current builder exists, but a
            // session is bound on every call and released by UnbindSession in each public method's
            // finally block.
            if (SessionBuilderFactory.CurrentBuilder == null)
            {
                SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);
            }
            ThreadStaticSessionBuilder.BindSession();
        }

        private void UnbindSession()
        {
            ThreadStaticSessionBuilder.UnbindSession();
        }
        #endregion Methods
    }
}
