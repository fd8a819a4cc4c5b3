/*
 * Sends one committed transaction as an HTTP form request through the IO controller, and can write
 * values from the response back onto the transaction. InitClass must run first. It checks the
 * commit record, caches the exported fields in definition order, and reads the post and rewrite
 * options. Commit then builds one of two bodies: a URL-encoded name=value string, placed in the
 * body or appended to the insert and update URLs, or a multipart body of encoded field groups and
 * file parts. On the simple path the response is handed, by rewrite type, to a text or binary
 * replay that writes values back onto the transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;

using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    public class FormURLEncodedWriter : IOutputWriter
    {
        /// <summary>
        /// Boundary passed to the multipart content and repeated in the content-type header set in
        /// ProcessMultipartFormData. The two must match for the body to be split into parts.
        /// </summary>
        public const String FORM_URL_MULTIPART_BOUNDARY_NAME = "-----PelrobexIMan-977206634256144926150311";

        /// <summary>
        /// Each exported field becomes name=value and pairs are joined with &amp;. For example,
        /// fields a=1 and b="x y" give "a=1&amp;b=x+y" after URL encoding.
        /// </summary>
        private const string KEY_PAIR_FORMAT = "{0}={1}";
        private const string CONCAT_PAIRS_STRING = "&";

        private JobDefinition.TransformDefinition _tfmDef;
        private JobDefinition.IOControllerAdapter _ioController;
        private WriteRecordCache _writeCache;
        private ITransformAuditController _auditController;
        /// <summary>
        /// Record id named by the writer commit option. InitClass requires it to equal the top
        /// record id.
        /// </summary>
        private string _commitTransaction;
        /// <summary>
        /// Exported fields in record definition order. This order decides where multipart groups
        /// are split.
        /// </summary>
        private List<WriterCacheItem> _fieldCache;

        private PostURLType _postURLType;
        private WriterRewriteType _rewriteType;


        /// <summary>
        /// Replay object created on the first rewrite and then reused: JSONWriterSequentialReplay
        /// for text, BinaryResultReplay for bytes.
        /// </summary>
        private Object _rewriter;

        public void InitClass(JobDefinition.TransformDefinition tfmDefinition,
                              JobDefinition.IOControllerAdapter ioController,
                              List<string> transactionExportSequence,
                              WriteRecordCache wrcRecordCache,
                              ITransformAuditController auditController)
        {
            _tfmDef = tfmDefinition;
            _ioController = ioController;
            _writeCache = wrcRecordCache;
            _auditController = auditController;
            _commitTransaction = _tfmDef.Options.GetProperty<String>(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT);

            // Only the top record can be chosen as the commit transaction; any other value throws.
            if (_commitTransaction != tfmDefinition.TopRecordDefinition.RecordId)
            {
                throw new ArgumentOutOfRangeException(TransformRsrc.EXCEPTION_MUST_SELECT_COMMIT_TRAN);
            }

            CacheExportedFieldNames(tfmDefinition);

            _postURLType = _tfmDef.Options.GetProperty<PostURLType>("posttype");
            _rewriteType = _tfmDef.Options.GetProperty<WriterRewriteType>("rewrite");

            // Sets the form-URL content type as the default. The multipart path replaces it on
            // each commit.
            SetIOControllerOptions();
        }

        public void BeginTransaction()
        {

        }

        public void WriteCachedRecords()
        {

        }

        public void WriteRecord(Transaction transaction)
        {

        }

        public void Commit(Transaction beingComitted, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
        {
            // Multipart requests skip the rewrite step, so only the simple path replays a
            // response.
            if (_postURLType == PostURLType.MultipartFormData)
            {
                ProcessMultipartFormData(beingComitted);
                return;
            }

            ProcessSimpleRequest(beingComitted, configurationServices);
        }

        private void ProcessSimpleRequest(Transaction beingComitted, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
        {
            // Only fields set on the transaction are sent, so an unset field is left out rather
            // than sent empty.
            String[] keyPairs = _fieldCache.Where(cacheItem => { return beingComitted.IsFieldSet(cacheItem.FieldName); })
                                 .Select(cacheItem =>
                                            {
                                                // Names and values are URL-encoded, for a form body
                                                // and for request parameters alike.
                                                return String.Format(KEY_PAIR_FORMAT, System.Web.HttpUtility.UrlEncode(cacheItem.Parameter),
                                                                                      System.Web.HttpUtility.UrlEncode(beingComitted.GetValue<String>(cacheItem.FieldName)));
                                            })
                                 .ToArray();

            String delimitedKeyPairs = String.Join(CONCAT_PAIRS_STRING, keyPairs);

            // In parameterised mode the pairs become the query string of both the insert and
            // update URLs, and an empty body is written. For example, "a=1&b=2" becomes
            // "?a=1&b=2".
            if (_postURLType == PostURLType.ParameterisedUrl)
            {
                delimitedKeyPairs = "?" + delimitedKeyPairs;

                _ioController.SetOption(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL, delimitedKeyPairs);
                _ioController.SetOption(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL, delimitedKeyPairs);

                delimitedKeyPairs = String.Empty;
            }

            // The rewrite type decides whether the controller's response is read as text, read as
            // bytes, or ignored.
            switch (_rewriteType)
            {
                case WriterRewriteType.KeyedText:
                    String result = _ioController.WriteDataSet(delimitedKeyPairs, beingComitted);
                    RewriteValuesOntoTransaction(result, beingComitted, configurationServices);
                    break;
                case WriterRewriteType.Binary:
                    byte[] resultBytes = _ioController.WriteDataSetReturnByte(delimitedKeyPairs, beingComitted);
                    RewriteValuesOntoTransaction(resultBytes, beingComitted);
                    break;
                case WriterRewriteType.None:
                    _ioController.WriteDataSet(delimitedKeyPairs, beingComitted);
                    break;
            }
        }

        private void ProcessMultipartFormData(Transaction beingComitted)
        {
            ContentDispositionHeaderValue contentDisposition = null;
            // All file parts and field groups go into this one multipart body under the fixed
            // boundary.
            MultipartFormDataContent formDataContent = new MultipartFormDataContent(FORM_URL_MULTIPART_BOUNDARY_NAME);
            List<KeyValuePair<String, String>> parameters = new List<KeyValuePair<String, string>>();
            String contentDispositionNameValue = String.Empty;
            String fieldName = null;
            // Counts file parts that have no explicit name, so each gets a distinct default name:
            // file1, file2 and so on.
            var fileCount = 0;
            Byte[] multipartData;

            // Fields are grouped. A group ends at the last field or just before a Boundary-type
            // field, and each group yields an optional URL-encoded part of its Field entries plus
            // one file part. For example, A(Field), B(File), C(Boundary), D(Field), E(File)
            // flushes at B, skips C, and flushes again at E.
            for (int i = 0; i < _fieldCache.Count; i++)
            {
                WriterCacheItem cacheItem = _fieldCache[i];

                if (beingComitted.IsFieldSet(cacheItem.FieldName))
                {
                    if (cacheItem.FieldType == FormUrlMultipartParameterType.Field)
                    {
                        parameters.Add(new KeyValuePair<String, string>(cacheItem.Parameter, beingComitted.GetValue<String>(cacheItem.FieldName)));
                    }
                    else if (cacheItem.FieldType == FormUrlMultipartParameterType.ContentDisposition)
                    {
                        contentDispositionNameValue = beingComitted.GetValue<String>(cacheItem.FieldName);
                    }
                    else if (cacheItem.FieldType == FormUrlMultipartParameterType.File)
                    {
                        // Only the field name is kept here; the file path or bytes are read when
                        // the group is flushed.
                        fieldName = cacheItem.FieldName;
                    }
                }

                var isLastExportedField = i == _fieldCache.Count - 1;
                var nextIsAttachmentPath = !isLastExportedField && _fieldCache[i+1].FieldType == FormUrlMultipartParameterType.Boundary;

                if (isLastExportedField || nextIsAttachmentPath)
                {
                    var content = new FormUrlEncodedContent(parameters);

                    // A group with no set Field entries adds no form part, but its file part is
                    // still added below.
                    if (parameters.Count > 0)
                    {
                        formDataContent.Add(content);
                    }

                    // A ContentDisposition field names the file part. Without one, the counter is
                    // pre-incremented, so the first unnamed part is file1.
                    contentDispositionNameValue = String.IsNullOrEmpty(contentDispositionNameValue) ? $"file{++fileCount}" : contentDispositionNameValue;
                    ByteArrayContent fileContent = CreateFileContents(beingComitted, fieldName, contentDispositionNameValue, out contentDisposition);
                    formDataContent.Add(fileContent);
                    // Steps over the Boundary field, so the loop's own increment lands on the
                    // first field of the next group.
                    i = i + 1; //Skip the attachment path.....

                    // Per-group state is reset so the next group starts with no parameters and no
                    // explicit part name.
                    parameters = new List<KeyValuePair<string, string>>();
                    contentDispositionNameValue = String.Empty;
                    fileContent = null;
                }

            }

            // Serialises the whole multipart body to bytes synchronously before it is handed to
            // the controller.
            multipartData = Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await formDataContent.ReadAsByteArrayAsync());

            _ioController.SetOption(Resources.GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE, $"multipart/form-data; boundary={FORM_URL_MULTIPART_BOUNDARY_NAME}");

            // When makefileattachment is present and true, the file name from the last file part
            // built is passed as the ContentDisposition option.
            if (_tfmDef.Options.HasProperty("makefileattachment") && _tfmDef.Options.GetProperty<Boolean>("makefileattachment"))
            {
                _ioController.SetOption("ContentDisposition", contentDisposition.FileName);
            }

            _ioController.WriteDataSet(multipartData, beingComitted);
        }

        private void RewriteValuesOntoTransaction(String data, Transaction transaction, Utils.Services.ConfigurationServices configurationServices)
        {
            // The replay is created once and reused for later commits on this writer.
            _rewriter = _rewriter ?? new JSONWriterSequentialReplay();
            (_rewriter as JSONWriterSequentialReplay).RewriteValues(_tfmDef, data, transaction, configurationServices);
        }

        private void RewriteValuesOntoTransaction(Byte[] data, Transaction transaction)
        {
            // The binary replay is given null configuration services, unlike the text path.
            _rewriter = _rewriter ?? new BinaryResultReplay();
            (_rewriter as BinaryResultReplay).RewriteValues(_tfmDef, data, transaction, null);
        }

        /// <summary>
        /// Caches all fields that are being marked for export.
        /// </summary>
        private void CacheExportedFieldNames(JobDefinition.TransformDefinition tfmDefinition)
        {
            // A field is exported only when its export attribute exists and converts to true. Its
            // request name comes from the XPath read attribute, and its multipart role defaults to
            // Field when formfldtype is absent.
            _fieldCache = tfmDefinition.TopRecordDefinition.Where(fldDef => { return fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD) && Converter.ConvertTo<Boolean>(fldDef.AttributeByName(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD)); })
                              .Select(fldDef => 
                                            {
                                                return new WriterCacheItem() 
                                                            { 
                                                                FieldName = fldDef.Name, 
                                                                Parameter = fldDef.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH),
                                                                FieldType = fldDef.HasAttribute("formfldtype") ? Converter.ConvertTo<FormUrlMultipartParameterType>(fldDef.AttributeByName("formfldtype")) : FormUrlMultipartParameterType.Field
                                                            };
                                            })
                              .ToList();
        }

        private void SetIOControllerOptions()
        {
            _ioController.SetOption(Resources.GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE, ResourceEnumConverter.ConvertToString(HttpContentType.eFormURL));
        }

        private ByteArrayContent CreateFileContents(Transaction transaction, String fieldName, String contentDispositionNameValue, out ContentDispositionHeaderValue dispositionHeaderValue)
        {
            String filePath = transaction.GetValue<String>(fieldName);
            // Throws FormUrlWroterMultipartException, with the path and field name, when no file
            // exists at the path held in the field. This check also runs for binary fields.
            ExceptionExtensions.Check<FormUrlWroterMultipartException>(File.Exists(filePath), TransformRsrc.FORM_URL_WRT_CANNOT_READ_FILE, new Object[] { filePath, fieldName });
            var fileName = Path.GetFileName(filePath);
            // The MIME type is looked up from the file name, with application/octet-stream used
            // when none is found.
            var mimeType = Pelrobex.Utils.Net.MimeTypes.GetMimeType(fileName);
            var fileContent = new ByteArrayContent(GetFileContents(transaction, fieldName, filePath)) { 
                                                                                                        Headers = {
                                                                                                                    ContentType = new MediaTypeHeaderValue(mimeType ?? "application/octet-stream")
                                                                                                                }
                                                                                                        };
            // The part name and file name are wrapped in quotes by hand before being set on the
            // header.
            dispositionHeaderValue = new ContentDispositionHeaderValue("form-data")
            {
                Name = "\"" + contentDispositionNameValue + "\"",
                FileName = "\"" + fileName + "\""
            };
            fileContent.Headers.ContentDisposition = dispositionHeaderValue;
            return fileContent;
        }

        private byte[] GetFileContents(Transaction transaction, String fieldName, String filePath)
        {
            try
            {
                // A binary field supplies the bytes directly; otherwise the file at the path is
                // read. Any failure is rethrown as FormUrlWroterMultipartException, with a message
                // carrying the path and the original message.
                if (transaction.GetType(fieldName) == IntManFieldTypeEnum.eBinary)
                {
                    return transaction.GetBinaryValue(fieldName);
                }
                return File.ReadAllBytes(filePath);
            }
            catch (Exception ex)
            {
                throw new FormUrlWroterMultipartException(String.Format(TransformRsrc.FORM_URL_WRT_READ_FILE_EXCEPTION, filePath, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// One exported field: the transaction field name, the request parameter name, and its role
        /// in a multipart body.
        /// </summary>
        private class WriterCacheItem
        {
            public String FieldName { get; set; }
            public String Parameter { get; set; }
            public FormUrlMultipartParameterType FieldType { get; set; }
        }
    }
}
