/*
 * Moves data over HTTP for a transform. As a reader it fetches text or bytes from a configured
 * URL, and as a writer it sends each record with an insert or update verb. The constructor reads
 * every setting from the controller properties, taking write settings or read settings according
 * to the transform type. A read fetches once and then throws IOControllerEOFException until
 * ResetController or SetReadContext clears the fetched flag. Text reads go through a paging
 * handler built from the web behaviour, which may change the URL, body and fetched flag between
 * pages; State snapshots that position so it can be restored.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using Pelrobex.Utils.Net;
using System.IO;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.FileSystem.Model;
using MediatR;
using Pelrobex.Data.Repository.WebBehaviours;
using Pelrobex.Data.Repository.BasicAuth;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.Data.Transform.IOControllers
{
    /// <summary>
    /// Registered as the HTTP controller type. The web behaviour and paging handler load lazily on
    /// first use, so even reading EOF or DeferEOFToReader can trigger the mediator lookup of the
    /// behaviour.
    /// </summary>
    [IOControllerType(IOControllerType.eHttpController)]
    public class HttpIOControllerAdapter : SteppableIOController
    {
        /// <summary>
        /// Option key that SetOption maps to AcceptType; unlike the other option keys it is not a
        /// global resource.
        /// </summary>
        internal const String ACCEPT_TYPE_OPT = "accepttype";

        private readonly IVbScriptEvaluatorFactory _vbScriptFactory;
        /// <summary>
        /// Cached web behaviour. When no behaviour id is configured it stays null, so every access
        /// looks it up again.
        /// </summary>
        private WebBehaviourDto _webserviceBehaviour;
        private readonly IMediator _mediator;
        /// <summary>
        /// Built from the web behaviour on first access. SetReadContext sets it back to null, so
        /// the next access starts a fresh handler.
        /// </summary>
        private IPagingHandler _pagingHandler;
        /// <summary>
        /// Kept as a separate field so it can be passed by ref to the paging handler, which may
        /// rewrite the URL for the next page.
        /// </summary>
        private string _url;
        /// <summary>
        /// Raw fetched flag, also passed by ref to the paging handler. Callers read HasFetched
        /// instead, which hides this flag while the paging handler defers EOF.
        /// </summary>
        private bool _hasFetched;
        /// <summary>
        /// Once SetOption sets this, GetWriteUrl sends the chosen write URL unchanged instead of
        /// substituting transaction fields into it.
        /// </summary>
        private bool _isWriteUrlSet;
        /// <summary>
        /// Used only to test whether the read-body option is a file path.
        /// </summary>
        private readonly IFileSystem _fileSystem;
        private string _transformId;
        private ITransformAuditController _transformAuditController;

        public HttpIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller, IVbScriptEvaluatorFactory vbScriptFactory, IMediator mediator,
            ITransformAuditController auditController, HttpConnection httpConnection) : base(tfmDef, controller, auditController)
        {
            _vbScriptFactory = vbScriptFactory;
            _mediator = mediator;
            _fileSystem = new FileSystem();
            _transformAuditController = auditController;
            HttpConnection = httpConnection;

            // The URL and headers are read for both reads and writes. The URL comes from the
            // insert-URL property, which also serves as the read URL.
            Url = GetUrl();
            RequestHeaders = GetRequestHeaders();

            // Write transforms need the verbs and update settings. Read transforms need the
            // evaluation flag and the optional request body instead.
            if (tfmDef.TransformType == TransformTypes.eWrite)
            {
                InsertOperation = _controller.GetProperty<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP);
                // PATCH always uses the insert URL and verb (see GetHttpOperation and
                // GetWriteUrl), so the update settings are read only for other verbs.
                if (InsertOperation != HttpVerb.ePatch)
                {
                    UpdateUrl = _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL);
                    UpdateOperation = _controller.GetProperty<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP);
                    UpdateField = _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD);
                }
            }
            else
            {
                EvalUrl = GetEvalUrl();
                ReadBodyOption = GetBodyOption();
                // A non-empty body option makes reads send that body using ReadOperation;
                // otherwise reads are plain GETs.
                if (!String.IsNullOrEmpty(ReadBodyOption))
                {
                    ReadBodyStream = LoadReadBodyStream(ReadBodyOption);
                    ReadOperation = _controller.GetProperty<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_OP);
                }
            }

            _transformId = tfmDef.TransformId;
            Proxy = _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_PROXY);
        }

        /// <summary>
        /// Fetches one response as text. The fetched flag is set before the request, so a second
        /// call throws EOF unless the paging handler resets the flag through the ref argument or
        /// defers EOF to the reader.
        /// </summary>
        private String FetchTextDataPrivate()
        {
            if (!HasFetched)
            {
                HasFetched = true;

                // Source keeps the URL held before this fetch; GetField exposes it as the
                // input-file replacement field.
                Source = Url;
                PagingHandler = PagingHandler ?? PagingFactory.Get(WebserviceBehaviour);
                Url = GetNextFetchUrl();
                // Headers combine the behaviour's headers, the configured request headers and the
                // current transaction through HttpHeaderTransposer.
                var httpHeaders = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, Transaction);
                PageRequestHandler<String> pageRequestHandler = null;
                String requestBody = null;

                // if reader definition specifies option then it's a post - otherwise a get 
                if (!String.IsNullOrEmpty(ReadBodyOption))
                {
                    // This is the body template with transaction fields substituted. The handler
                    // below sends whatever body the paging handler passes to it, which starts as
                    // this value.
                    requestBody = GetRequestBodyForFetch();

                    pageRequestHandler = (String url, String requestBody, Dictionary<String, String> headers) =>
                    {
                        return HttpConnection.Write(url, WebserviceBehaviour, ReadOperation, requestBody, CharacterEncoding, ContentType, AcceptType, headers, _transformId);
                    };
                }
                else
                {
                    pageRequestHandler = (String url, String requestBody, Dictionary<String, String> headers) =>
                    {
                        return HttpConnection.Get(url, WebserviceBehaviour, CharacterEncoding, ContentType, AcceptType, headers, _transformId);
                    };
                }

                // The URL, body and fetched flag are passed by ref, so after the call they hold
                // whatever the paging handler left for the next page.
                return PagingHandler.PageRequest(ref _url, ref requestBody, ref _hasFetched, httpHeaders, pageRequestHandler).Value;
            }
            else
            {
                Source = String.Empty;
                // Reached on a second fetch without a reset. Source is cleared first so GetField
                // reports no source.
                throw new IOControllerEOFException(TransformRsrc.HTTP_IO_CONTROLLER_EOF_OR_BOF);
            }
        }

        /// <summary>
        /// Fetches one response as bytes with a single request; unlike the text path, no paging
        /// handler is involved.
        /// </summary>
        private Byte[] FetchBinaryDataPrivate()
        {
            if (!HasFetched)
            {
                HasFetched = true;

                Source = Url;
                Url = GetNextFetchUrl();
                var httpHeaders = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, Transaction);

                IResponse<Byte[]> content;

                // if reader definition specifies option then it's a post - otherwise a get 
                if (String.IsNullOrEmpty(ReadBodyOption))
                {
                    content = HttpConnection.Get(Url, WebserviceBehaviour, httpHeaders, _transformId);
                }
                else
                {
                    // The whole body stream is copied from position zero on every call, so each
                    // fetch resends the full body. It is sent as stored, with no field
                    // substitution.
                    Byte[] requestBody = new Byte[ReadBodyStream.Length];
                    ReadBodyStream.Position = 0;
                    ReadBodyStream.Read(requestBody, 0, (int)ReadBodyStream.Length);
                    content = HttpConnection.Write(Url, WebserviceBehaviour, ReadOperation, requestBody, httpHeaders, _transformId);
                }

                return content.Value;
            }
            else
            {
                Source = String.Empty;
                throw new IOControllerEOFException(TransformRsrc.HTTP_IO_CONTROLLER_EOF_OR_BOF);
            }
        }

        /// <summary>
        /// True until the first URL has been computed. GetNextFetchUrl clears it, so URL evaluation
        /// happens once per reset.
        /// </summary>
        protected virtual bool FirstFetch { get; set; } = true;

        protected virtual HttpVerb ReadOperation
        {
            get;
            set;
        }

        protected virtual HttpVerb InsertOperation
        {
            get;
            set;
        }

        protected virtual String Url
        {
            get
            {
                return _url;
            }

            set
            {
                _url = value;
            }
        }

        protected virtual Dictionary<String, String> RequestHeaders
        {
            get;
            set;
        }

        /// <summary>
        /// The getter creates the handler on demand, so reading it never yields null, even after
        /// the setter stores null.
        /// </summary>
        protected virtual IPagingHandler PagingHandler
        {
            get
            {
                _pagingHandler = _pagingHandler ?? PagingFactory.Get(WebserviceBehaviour);
                return _pagingHandler;
            }

            set
            {
                _pagingHandler = value;
            }
        }

        protected virtual WebBehaviourDto WebserviceBehaviour
        {
            get
            {
                if (_webserviceBehaviour == null)
                {
                    _webserviceBehaviour = GetBehaviour();
                }

                return _webserviceBehaviour;
            }

            set
            {
                _webserviceBehaviour = value;
            }
        }

        protected virtual HttpConnection HttpConnection { get; set; }
        protected virtual HttpVerb UpdateOperation { get; set; }
        protected virtual String UpdateUrl { get; set; }
        protected virtual String UpdateField { get; set; }

        /// <summary>
        /// End of input follows HasFetched, so it stays false while the paging handler defers EOF
        /// to the reader.
        /// </summary>
        public override bool EOF
        {
            get
            {
                return HasFetched;
            }
        }

        /// <summary>
        /// Example: after one fetch _hasFetched is true, but if PagingHandler.DeferEOFToReader is
        /// true this still returns false. EOF then stays false, and a further fetch does not take
        /// the EOF branch.
        /// </summary>
        protected virtual bool HasFetched
        {
            get
            {
                return _hasFetched && !DeferEOFToReader;
            }

            set
            {
                _hasFetched = value;
            }
        }

        /// <summary>
        /// Set by ResetController. Reads use it for first-URL evaluation, body substitution and
        /// headers.
        /// </summary>
        protected Transaction Transaction { get; private set; }
        protected virtual String Proxy { get; set; }
        protected virtual String Source { get; set; }
        protected virtual bool EvalUrl { get; set; }
        protected virtual MemoryStream ReadBodyStream { get; set; }
        protected virtual String ReadBodyOption { get; set; }
        protected virtual String ReadBody { get; set; }
        protected virtual String ContentType { get; set; }
        protected virtual String AcceptType { get; set; }
        /// <summary>
        /// Record id set by SetReadContext. GetNextFetchUrl consumes it and clears it to empty.
        /// </summary>
        protected virtual String NextFetchRecordId { get; set; }
        protected virtual List<TransformTaskFieldReplacement> Replacements { get; set; }
        protected virtual Transaction ParentTransaction { get; set; }
        /// <summary>
        /// Delegates to the paging handler, which is created from the web behaviour if none exists
        /// yet.
        /// </summary>
        public override bool DeferEOFToReader { get { return PagingHandler.DeferEOFToReader; } }

        public override List<String> ControllerFields => new List<String>() { GlobalResources.TFM_READ_INPUT_FILE_REPLACEMENT };

        /// <summary>
        /// Read from and written to the controller's encoding property on each access rather than
        /// cached in a field.
        /// </summary>
        public override String CharacterEncoding
        {
            get
            {
                return _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING);
            }
            set
            {
                _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING, value, false);
            }
        }

        /// <summary>
        /// Tests basic-auth settings by sending one request to the test URL, using UTF-8 and the
        /// mapped credentials. It never returns false: any exception from building or sending the
        /// request reaches the caller.
        /// </summary>
        public static bool CheckUrlBasicAuthentication(BasicHttpAuthEntity authorisationSettings)
        {
            (!String.IsNullOrEmpty(authorisationSettings.TestUrl)).Check<ArgumentNullException>("BasicHttpAuth.TestURL cannot be null");
            var httpRequest = new ResettableStringHttpRequest(authorisationSettings.TestUrl, System.Text.Encoding.UTF8.WebName);
            Pelrobex.Data.Transform.Webservices.HttpBasicAuthentication.Authenticate<String, String>(BasicAuthMapper.Build(authorisationSettings), httpRequest);
            httpRequest.GetResponse();
            return true;
        }


        /// <summary>
        /// Checks in order. A body option or URL evaluation counts as valid without any request.
        /// Otherwise a configured URL is tried with a live GET and counts as valid if that call
        /// does not throw. With no URL the result is false.
        /// </summary>
        public override bool IsValidController()
        {
            var bodyOption = GetBodyOption();
            if (!String.IsNullOrEmpty(bodyOption))
            {
                return true;
            }

            var evalUrl = GetEvalUrl();
            if (evalUrl)
            {
                return true;
            }

            var urlOption = GetUrl();
            if (!String.IsNullOrEmpty(urlOption))
            {
                String acceptType = String.Empty;
                // The accept type follows the reader subtype: a JSON reader asks for JSON, an XML
                // reader for XML, and any other subtype sends an empty accept type.
                switch (_tfmDef.TransformSubType)
                {
                    case (int)eInputReaderType.eJSONReader:
                        acceptType = ResourceEnumConverter.ConvertToString(HttpContentType.eJSON);
                        break;
                    case (int)eInputReaderType.eXMLReader:
                        acceptType = ResourceEnumConverter.ConvertToString(HttpContentType.eXml);
                        break;
                }

                // Uses behaviour and headers read fresh from the properties rather than the cached
                // ones, and ignores the response content.
                HttpConnection.Get(urlOption, GetBehaviour(), CharacterEncoding, String.Empty, acceptType, GetRequestHeaders(), _transformId);
                return true;
            }

            return false;
        }

        public override Byte[] FetchNextBinaryData()
        {
            return FetchBinaryDataPrivate();
        }

        public override String FetchNextTextData()
        {
            return FetchTextDataPrivate();
        }

        /// <summary>
        /// Unrecognised options are ignored. Values are converted with ToString, so a null value
        /// throws.
        /// </summary>
        public override void SetOption(String option, Object value)
        {
            if (option == GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE)
            {
                ContentType = value.ToString();
            }
            else if (option == ACCEPT_TYPE_OPT)
            {
                AcceptType = value.ToString();
            }
            else if (option == GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL)
            {
                // The insert-URL option replaces the read/insert URL until the next
                // ResetController reloads it from the property. A URL set here is written as
                // given: it holds encoded values, whose '%' is no field reference.
                Url = value.ToString();
                _isWriteUrlSet = true;
            }
            else if (option == GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL)
            {
                UpdateUrl = value.ToString();
                // Setting either write URL turns off field substitution for both, because
                // GetWriteUrl checks one shared flag.
                _isWriteUrlSet = true;
            }
        }

        /// <summary>
        /// Supports only the input-file replacement field and returns Source for it: the URL
        /// recorded at the last fetch, or empty after EOF.
        /// </summary>
        public override string GetField(string field)
        {
            if (field == GlobalResources.TFM_READ_INPUT_FILE_REPLACEMENT)
            {
                return Source;
            }

            return string.Empty;
        }

        /// <summary>
        /// Sends the text of one record. The verb and URL depend on the record's update field, and
        /// the transform id comes from the transaction's definition rather than the stored one.
        /// </summary>
        public override String WriteDataSet(String text, Transaction transaction)
        {
            var httpOperation = GetHttpOperation(transaction);
            var url = GetWriteUrl(transaction);
            var httpHeaders = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, transaction);
            var transformId = transaction.Definition.TransformDefinition.TransformId;

            var result = HttpConnection.Write(url, WebserviceBehaviour, httpOperation, text, CharacterEncoding, ContentType, AcceptType, httpHeaders, transformId);
            return result.Value;
        }

        public override Byte[] WriteDataSet(Byte[] data, Transaction transaction)
        {
            var httpOperation = GetHttpOperation(transaction);
            var url = GetWriteUrl(transaction);
            var httpHeaders = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, transaction);
            // A Content-Type header already supplied by the behaviour or the configured headers
            // wins; ContentType is added only when no such header exists. Example: with
            // ContentType "application/pdf" and no such header, the request carries one
            // Content-Type header with that value.
            if (!String.IsNullOrEmpty(ContentType) && !httpHeaders.ContainsKey("Content-Type"))
            {
                httpHeaders.Add("Content-Type", ContentType);
            }

            var transformId = transaction.Definition.TransformDefinition.TransformId;

            var result = HttpConnection.Write(url, WebserviceBehaviour, httpOperation, data, httpHeaders, transformId);
            return result.Value;
        }

        /// <summary>
        /// Same as the text write, but returns the raw response bytes.
        /// </summary>
        public override Byte[] WriteDataSetReturnByte(String text, Transaction transaction)
        {
            var httpOperation = GetHttpOperation(transaction);
            var url = GetWriteUrl(transaction);
            var httpHeaders = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, transaction);
            var transformId = transaction.Definition.TransformDefinition.TransformId;

            var result = HttpConnection.WriteByteReturn(url, WebserviceBehaviour, httpOperation, text, CharacterEncoding, ContentType, AcceptType, httpHeaders, transformId);
            return result.Value;
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Prepares for a new run. It reloads the URL from the property, discarding any URL set by
        /// SetOption or left by paging, and clears the fetch flags so the next fetch evaluates the
        /// first URL again. The transaction stored here drives substitution in later reads.
        /// </summary>
        public override void ResetController(Transaction transaction)
        {
            Url = GetUrl();
            _isWriteUrlSet = false;
            FirstFetch = true;
            HasFetched = false;
            Transaction = transaction;
        }

        public override void BeginTransaction()
        {
        }

        public override void Commit()
        {
        }

        public override bool SupportsMonitor
        {
            get
            {
                return false;
            }
        }

        public override bool Monitor
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Points the next fetch at a record's own URL, filled from explicit replacements. Dropping
        /// the paging handler makes paging start over.
        /// </summary>
        public override void SetReadContext(String recordId, List<TransformTaskFieldReplacement> replacements)
        {
            HasFetched = false;
            NextFetchRecordId = recordId;
            Replacements = replacements;
            PagingHandler = null;
        }

        /// <summary>
        /// As above, but field values come from the parent transaction.
        /// </summary>
        public override void SetReadContext(String recordId, Transaction parentTransaction)
        {
            HasFetched = false;
            NextFetchRecordId = recordId;
            ParentTransaction = parentTransaction;
            PagingHandler = null;
        }

        /// <summary>
        /// PATCH always uses the insert verb. Other verbs switch to the update verb only when the
        /// transaction has the update field and that field is set. Example: with insert POST,
        /// update PUT and the update field set on the record, the result is PUT; with the field
        /// unset it is POST.
        /// </summary>
        private HttpVerb GetHttpOperation(Transaction transaction)
        {
            if (InsertOperation == HttpVerb.ePatch || !transaction.HasField(UpdateField) || !transaction.IsFieldSet(UpdateField))
            {
                return InsertOperation;
            }

            return UpdateOperation;
        }

        private String GetNextFetchUrl()
        {
            // Asking for new URL as part of reader plan or by explicit call to set read record 
            if (ParentTransaction != null || Replacements != null)
            {
                var result = GetRecordFetchUrl(NextFetchRecordId);

                // The record context serves one fetch only. Clearing it makes the following fetch
                // fall back to the first or current URL.
                ParentTransaction = null;
                Replacements = null;
                NextFetchRecordId = String.Empty;

                return result;
            }
            else
            {
                if (FirstFetch)
                {
                    FirstFetch = false;
                    return GetFirstFetchUrl();
                }

                // Later fetches reuse Url, which the paging handler may have advanced.
                return Url;
            }
        }

        /// <summary>
        /// Computes the first URL. With evaluation on, the URL text runs as an inline VBScript
        /// statement, passing the transaction when one is set. Otherwise transaction fields are
        /// substituted, or the URL is used as is when there is no transaction. Any failure becomes
        /// an IOControllerEvaluationException carrying the URL and the error message.
        /// </summary>
        private String GetFirstFetchUrl()
        {
            try
            {
                if (EvalUrl)
                {
                    using (var vbScript = _vbScriptFactory.Get(new VBScriptOptions()))
                    {
                        return Transaction == null ? vbScript.EvaluateInlineStatement(Url).ToString() : vbScript.EvaluateInlineStatement(Transaction, Url, "").ToString();
                    }
                }

                return Transaction == null ? Url : GenerateUrl(Url, Transaction);
            }
            catch (Exception ex)
            {
                throw new IOControllerEvaluationException(String.Format(TransformRsrc.IO_CTL_EVAL_EXCEPTION, Url, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Reads the record definition's insert-URL attribute and substitutes values into it,
        /// preferring explicit replacements over the parent transaction. A record without that
        /// attribute fails the SteppableIOControllerException check, which names the record id.
        /// </summary>
        private String GetRecordFetchUrl(String recordId)
        {
            var url = GetRecordUrlForSteppedGet(recordId);
            (!String.IsNullOrEmpty(url)).Check<SteppableIOControllerException>(TransformRsrc.HTTP_IO_CONTROLLER_CANNOT_MOVE, new object[] { recordId });

            if (Replacements != null)
            {
                return TransformTaskListGenerator.TransformString(url, null, Replacements);
            }
            else if (ParentTransaction != null)
            {
                return TransformTaskListGenerator.TransformString(url, ParentTransaction);
            }

            return Url;
        }

        /// <summary>
        /// Picks the update URL under the same rule GetHttpOperation uses for the verb, so URL and
        /// verb stay paired. Transaction fields are substituted unless SetOption set a write URL.
        /// </summary>
        private String GetWriteUrl(Transaction transaction)
        {
            var url = InsertOperation != HttpVerb.ePatch && transaction.HasField(UpdateField) && transaction.IsFieldSet(UpdateField) ? UpdateUrl : Url;
            return _isWriteUrlSet ? url : GenerateUrl(url, transaction);
        }

        private String GetRecordUrlForSteppedGet(String recordId)
        {
            var recDefAttributes = _tfmDef[recordId].Attributes;
            return recDefAttributes.HasAttribute(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL) ?
                recDefAttributes.AttributeByName(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL) : String.Empty;
        }

        /// <summary>
        /// Reads the body template from the stream once and caches it in ReadBody; each call then
        /// substitutes the current transaction's fields into the cached text. Any failure is
        /// rethrown as HttpIOControllerBodyFetchException with the error message.
        /// </summary>
        private String GetRequestBodyForFetch()
        {
            try
            {
                if (ReadBody == null)
                {
                    using (var streamReader = new StreamReader(ReadBodyStream))
                    {
                        ReadBody = streamReader.ReadToEnd();
                    }
                }

                return Transaction == null ? ReadBody : TransformTaskListGenerator.TransformString(ReadBody, Transaction);
            }
            catch (Exception ex)
            {
                throw new HttpIOControllerBodyFetchException(String.Format(TransformRsrc.HTTP_IO_CONTROLLER_BODY_FETCH_EXCEPTION, Environment.NewLine, ex.Message));
            }
        }

        private Boolean IsModifyOperation(Transaction transaction)
        {
            return !String.IsNullOrEmpty(UpdateField) && transaction.GetValueNullReturn(UpdateField) != null;
        }


        private String GenerateUrl(String text, Transaction transaction)
        {
            return TransformTaskListGenerator.TransformString(text, transaction);
        }

        private MemoryStream LoadReadBodyStream(String bodyStreamOption)
        {
            // option may be filename ( on local network ) or actual body 
            if (FileUtil.IsValidPath(_fileSystem, bodyStreamOption, true))
            {
                // A value that parses as a path must name an existing file, and that file's bytes
                // become the body.
                System.IO.File.Exists(bodyStreamOption).Check<FileNotFoundException>(
                    String.Format(TransformRsrc.HTTP_IO_CONTROLLER_TEMPLATE_PATH_INVALID, bodyStreamOption));
                return new MemoryStream(System.IO.File.ReadAllBytes(bodyStreamOption));
            }
            else
            {
                // Otherwise the option text itself is the body, encoded with Encoding.Default,
                // whose result depends on the platform and runtime.
                return new MemoryStream(System.Text.Encoding.Default.GetBytes(bodyStreamOption));
            }
        }

        private String GetUrl()
        {
            return _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL);
        }

        private String GetBodyOption()
        {
            return _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_TEMPLATE);
        }

        private Boolean GetEvalUrl()
        {
            // Checking HasProperty first makes a missing property read as false instead of being
            // parsed.
            return _controller.HasProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE) && _controller.GetProperty<Boolean>(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE);
        }

        /// <summary>
        /// Looks up the configured behaviour id through the mediator and blocks until the request
        /// completes. With no id it returns null, and then no extra headers come from a behaviour.
        /// </summary>
        private WebBehaviourDto GetBehaviour()
        {
            var behaviourId = _controller.GetProperty(GlobalResources.WEBSERVICE_BEHAVIOUR);
            if (!string.IsNullOrEmpty(behaviourId))
            {
                var behaviour = AsyncHelpers.RunSync(async () =>
                {
                    return await _mediator.Send(new GetByIdWebBehaviourRequest(behaviourId, GetWebBehaviourOptions.None));
                });

                return behaviour;
            }

            return null;
        }

        private Dictionary<string, string> GetRequestHeaders()
        {
            // Headers come from the "httpheaders" property, split into name and value tokens by
            // ConnectionStringParser.
            return ConnectionStringParser.ParseStringIntoTokens(_controller.GetProperty("httpheaders"), true);
        }

        /// <summary>
        /// The snapshot State uses: the four values needed to resume a paged read.
        /// </summary>
        protected class IOControllerState
        {
            public bool FirstFetch { get; set; }
            public bool HasFetched { get; set; }
            public string Url { get; set; }
            public IPagingHandler PagingHandler { get; set; }
        }

        /// <summary>
        /// Record definitions carry their own URL in this attribute, the same one
        /// GetRecordUrlForSteppedGet reads.
        /// </summary>
        public override string SteppableAttribute => GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL;

        public override string Description => String.Empty;

        /// <summary>
        /// The getter copies the current values into a new snapshot, reading HasFetched through the
        /// property, so it is false while EOF is deferred. The setter casts its value back, so any
        /// object other than an IOControllerState throws, and it restores the stored paging handler
        /// reference.
        /// </summary>
        public override object State
        {
            get
            {
                return new IOControllerState
                {
                    Url = Url,
                    FirstFetch = FirstFetch,
                    HasFetched = HasFetched,
                    PagingHandler = PagingHandler
                };
            }

            set
            {
                var state = (IOControllerState)value;
                Url = state.Url;
                FirstFetch = state.FirstFetch;
                HasFetched = state.HasFetched;
                PagingHandler = state.PagingHandler;
            }
        }
    }
}
