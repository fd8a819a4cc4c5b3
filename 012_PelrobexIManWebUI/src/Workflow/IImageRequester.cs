/*
 * Turns query-string values into document images. ImageRequestFactory reads the "sid" value,
 * converts it to an ExternalImageSystem and keeps one requester per system in a static dictionary,
 * building each on first use from settings stored in that system's ExternalImageSystems record.
 * IManImageRequester reads the "id" value: a positive id loads a stored attachment by key, while
 * zero or a negative id picks an attachment of the current, possibly unsaved, workflow document by
 * position. Either way the attachment is mapped to a DocumentImage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Pelrobex.Resources;
using System.Collections.Specialized;
using Pelrobex.Workflow;
using Pelrobex.IManWebUI.WorkflowControls;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils;
using System.IO;

namespace Pelrobex.IManWebUI.Workflow
{
    public class ImageRequestFactory
    {
        /// <summary>
        /// Shared by every request in the process; all reads and writes go through the lock in
        /// GetRequester.
        /// </summary>
        public static Dictionary<ExternalImageSystem, IImageRequester> _requesters = new Dictionary<ExternalImageSystem, IImageRequester>();
        public const string IMG_SYS_KEY = "sid";

        public static IImageRequester GetRequester(NameValueCollection request)
        {
            string eid = request[IMG_SYS_KEY];
            // A missing or empty "sid" fails with a message naming the key.
            if (string.IsNullOrEmpty(eid))
            {
                throw new DocumentImageRetrieveException(
                    string.Format(Pelrobex.IManWebUI.Resources.Exceptions.IMAGE_RETRIEVE_FACTORY_MISSING_VALUE, IMG_SYS_KEY));
            }

            ExternalImageSystem ies = ConvertIdToSystem(eid);
            // The lock spans the lookup, construction and Add, so two requests for the same new
            // system cannot both reach Add, which would throw on the duplicate key.
            lock (_requesters)
            {
            if (!_requesters.ContainsKey(ies))
            {
                // Settings are read only the first time a system is seen; later requests for that
                // system reuse the cached requester.
                Dictionary<string, string> settings = GetConfigurationKeys(ies);
                IImageRequester retriever = null;

                switch (ies)
                {
                    case ExternalImageSystem.Visionetix:
                    {
                        retriever = new VisionetixImageRequester(settings);
                    }
                    break;
                    // For any system other than Visionetix the retriever stays null, and that null
                    // is cached and returned on this and every later call.
                    default:
                    break;
                }

                _requesters.Add(ies, retriever);
            }

            return _requesters[ies];
            }
        }

        private static Dictionary<string,string> GetConfigurationKeys(ExternalImageSystem imageSystem)
        {
            // Matches on the integer value of the system type; when several records match, the
            // first one's settings are used.
            var extResults = HibernateQuery.Query<ExternalImageSystems>(SessionBuilderFactory.CurrentBuilder)
               .Where(t => (int)t.SystemType == (int)imageSystem);
            if (extResults.Count() == 0)
            {
                throw new DocumentImageConfigurationException(
                        string.Format(Pelrobex.IManWebUI.Resources.Exceptions.IMAGE_RETRIEVE_FACTORY_INVALID_EXT_SYSTEM,
                            ResourceEnumConverter.ConvertToString(imageSystem)));
            }

            // The stored settings are a pipe-delimited string that TextUtil turns into key/value
            // pairs.
            return TextUtil.DeserializePipeDelimitedString(extResults.First().Settings);
        }

        private static ExternalImageSystem ConvertIdToSystem(string id)
        {
            try
            {
                return Converter.ConvertTo<ExternalImageSystem>(id);
            }
            catch(Exception)
            {
                // Any conversion failure becomes a configuration exception carrying the raw id;
                // the original exception is not kept.
                throw new DocumentImageConfigurationException(
                    string.Format(Pelrobex.IManWebUI.Resources.Exceptions.IMAGE_RETRIEVE_INVALID_SYSTEM_ID_FORMAT, id));
            }
        }
    }

    public class IManImageRequester : IImageRequester
    {
        private const string ID_KEY = "id";

        /// <summary>
        /// Throws a DocumentImageRetrieveException for a non-integer id and for an id that finds no
        /// attachment.
        /// </summary>
        public IDocumentImage GetDocument(System.Collections.Specialized.NameValueCollection request)
        {
            var id = request[ID_KEY];
            ImageRequestUtility.CheckQueryValue(ID_KEY, id);
            
            int fileId = 0;
            if (!int.TryParse(id, out fileId))
            {
                throw new DocumentImageRetrieveException(
                    string.Format(Pelrobex.IManWebUI.Resources.Exceptions.IMAGE_RETRIEVE_INVALID_ID_FMT, id));
            }
            
            var doc = GetAttachment(fileId);
            if (doc == null)
            {
                throw new DocumentImageRetrieveException(
                    string.Format(Pelrobex.IManWebUI.Resources.Exceptions.IMAGE_RETRIEVE_INVALID_ID, fileId));
            }

            return ThunkAttachment(doc);
        }

        private WorkflowDocumentAttachment GetAttachment(int fileId)
        {
            // Zero and negative ids index the current document's attachments: -2 gives index 2,
            // the third in enumeration order, and 0 the first. Math.Abs throws OverflowException
            // for int.MinValue.
            if (fileId <= 0)
            {
                fileId = Math.Abs(fileId);

                var doc = WorkflowDocumentHelper.CurrentWorkflowDocument;
                // With 3 attachments, -3 becomes 3, which fails Count > 3, so null is returned and
                // the caller reports an invalid id.
                if (doc != null && doc.Attachments.Count > fileId)
                {
                    int current = 0;
                    foreach (var attachment in doc.Attachments)
                    {
                        if (current == fileId)
                        {
                            return attachment;
                        }

                        ++current;
                    }
                }
            }
            else
            {
                // Positive ids load by primary key; GetDocument treats a null result as not found.
                return HibernateQuery.Retrieve<WorkflowDocumentAttachment>(SessionBuilderFactory.CurrentBuilder, fileId);
            }

            return null;
        }

        private IDocumentImage ThunkAttachment(WorkflowDocumentAttachment attachment)
        {
            // Path.GetFileName strips any directory from the description, so "C:\scans\inv.pdf"
            // becomes "inv.pdf".
            return new DocumentImage
            {
                ContentType = attachment.DocumentType,
                FileName = Path.GetFileName(attachment.Description),
                DocumentStream = attachment.DocumentImage
            };
        }
    }
}
