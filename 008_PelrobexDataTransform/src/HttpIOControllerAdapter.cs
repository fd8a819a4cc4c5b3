/*
 * Reads from and writes to HTTP endpoints for a transform, using properties taken from the
 * controller helper. The constructor splits configuration by transform type. Input-output
 * definitions load the insert and update settings that the WriteDataSet methods use. Other
 * definitions load the read URL, the evaluation flag and an optional request body, which the fetch
 * methods use. Each fetch marks the controller as fetched, works out its URL from record context,
 * from first-fetch templating or from the URL the paging handler left, and sends either a GET or a
 * request carrying the body. EOF is simply HasFetched, so another fetch needs SetReadContext,
 * ResetController or the paging handler to clear that flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelrobex.Data.Transform.Webservice;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.OM;

namespace Pelrobex.Data.Transform
{
    public class HttpIOControllerAdapter : SteppableIOController
    {
        /// <summary>
        /// Option name that SetOption accepts for the Accept value, which is passed to both reads
        /// and writes.
        /// </summary>
        internal const string ACCEPT_TYPE_OPT = "accepttype";
        /// <summary>
        /// _url and _hasFetched back the Url and HasFetched properties. They are passed by ref to
        /// PagingHandler.PageRequest, so the handler can replace the next-page URL and clear the
        /// fetched flag to allow another fetch.
        /// </summary>
        private string _url;
        private bool _hasFetched;
        private WebserviceBehaviour _webserviceBehaviour;
        private IPagingHandler _pagingHandler;
        /// <summary>
        /// Stays true until the first fetch builds the URL from the template. ResetController sets
        /// it back so the template is evaluated again.
        /// </summary>
        protected virtual bool FirstFetch { get; set; } = true;

        public HttpIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller) : base(tfmDef, controller)
        {
            Url = GetUrl();
            RequestHeaders = GetRequestHeaders();
            // Only input-output transforms get the insert and update verbs, the update URL and the
            // update field; all other transform types get the read-side settings.
            if (tfmDef.TransformType == TransformTypes.InputOutput)
            {
                InsertOperation = _controller.GetProperty<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP);
                UpdateUrl = _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL);
                UpdateOperation = _controller.GetProperty<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP);
                UpdateField = _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD);
            }
            else
            {
                EvalUrl = GetEvalUrl();
                ReadBodyOption = GetBodyOption();
                // A non-empty body option makes reads send that body using ReadOperation as the
                // verb. Without it, fetches use GET and ReadOperation is left at its default.
                if (!string.IsNullOrEmpty(ReadBodyOption))
                {
                    ReadBodyStream = LoadReadBodyStream(ReadBodyOption);
                    ReadOperation = _controller.GetProperty<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_OP);
                }
            }
            Proxy = _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_PROXY);
        }

        /// <summary>
        /// Throws ArgumentNullException when TestUrl is empty. Otherwise it sends one request to
        /// TestUrl with basic credentials applied and returns true once a response comes back, so
        /// any failure surfaces as an exception from GetResponse rather than as false.
        /// </summary>
        public static bool CheckUrlBasicAuthentication(BasicHttpAuthEntity authorisationSettings)
        {
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(authorisationSettings.TestUrl), "BasicHttpAuth.TestURL cannot be null");
            var request = new ResettableStringHttpRequest(authorisationSettings.TestUrl, System.Text.Encoding.UTF8.WebName);
            HttpBasicAuthentication.Authenticate(authorisationSettings, request);
            request.GetResponse();
            return true;
        }

        /// <summary>
        /// OAuth counterpart: wraps the settings in a throwaway behaviour that uses OAuth
        /// authentication and issues a GET to TestUrl. The response body is ignored, and true only
        /// means the call did not throw.
        /// </summary>
        public static bool CheckUrlOAuth(OAuth authorisationSettings)
        {
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(authorisationSettings.TestUrl), "OAuth.TestURL cannot be null");
            var webserviceBehaviour = new WebserviceBehaviour
            {
                BehaviourId = "4s2qaOauthTest" + DateTime.Now.ToString("hhmmssnnn"),
                AuthenticationType = HttpAuthenticationType.OAuth,
                AuthenticationObject = authorisationSettings
            };
            var response = HttpConnection.Get(authorisationSettings.TestUrl, webserviceBehaviour, System.Text.Encoding.UTF8.WebName, (Dictionary<string, string>)null).Value;
            return true;
        }

        /// <summary>
        /// True from the moment a fetch starts until something clears HasFetched. A paging handler
        /// that leaves _hasFetched false lets the reader fetch the next page.
        /// </summary>
        public override bool EOF => HasFetched;

        public override bool DeferEOFToReader => PagingHandler.DeferEOFToReader;

        /// <summary>
        /// Exposes the single field that GetField answers, which returns the URL the last fetch
        /// started from.
        /// </summary>
        public override List<string> ControllerFields => new List<string> { GlobalResources.TFM_READ_INPUT_FILE_REPLACEMENT };

        public override string CharacterEncoding
        {
            get => _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING);
            set => _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING, value, false);
        }

        /// <summary>
        /// A body option or URL evaluation counts as valid without sending any request. Otherwise
        /// validity is proven by a live GET to the configured URL, with Content-Type chosen from
        /// the sub-type (JSON, XML, or empty for any other). Exceptions from that GET propagate,
        /// and false is returned only when no URL is configured.
        /// </summary>
        public override bool IsValidController()
        {
            if (!string.IsNullOrEmpty(GetBodyOption()))
            {
                return true;
            }
            if(GetEvalUrl())
            {
                return true;
            }
            var urlS = GetUrl();
            if (!string.IsNullOrEmpty(urlS))
            {                
                var contentType = string.Empty;
                switch (_tfmDef.TransformSubType)
                {
                    case TransformSubTypes.JSON:
                        contentType = ResourceEnumConverter.ConvertToString(HttpContentType.JSON);
                        break;
                    case TransformSubTypes.XML:
                        contentType = ResourceEnumConverter.ConvertToString(HttpContentType.XML);
                        break;
                    default:
                        break;
                }
                HttpConnection.Get(urlS, GetBehaviour(), CharacterEncoding, string.Empty, contentType, GetRequestHeaders());
                return true;
            }
            return false;
        }

        public override byte[] FetchNextBinaryData() => FetchBinaryDataPrivate();

        public override string FetchNextTextData() => FetchTextDataPrivate();

        /// <summary>
        /// Each option is matched on its own, and unknown names are ignored. Setting the insert URL
        /// replaces Url, which serves both as the write URL and as the read template.
        /// </summary>
        public override void SetOption(string option, object value)
        {
            if (option == GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE)
            {
                ContentType = value.ToString();
            }
            if (option == ACCEPT_TYPE_OPT)
            {
                AcceptType = value.ToString();
            }
            if (option == GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL)
            {
                Url = value.ToString();
            }
            if (option == GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL)
            {
                UpdateUrl = value.ToString();
            }
        }

        /// <summary>
        /// Source holds the Url value captured at the start of the last fetch and is cleared when a
        /// fetch hits EOF. Any other field name returns an empty string.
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
        /// Verb and URL come from the same update-field test. A transaction whose UpdateField is
        /// set uses UpdateOperation against UpdateUrl; otherwise InsertOperation against Url, with
        /// transaction values filled in either way. Headers merge the behaviour's headers with
        /// RequestHeaders, transposed against the transaction. The response body is returned.
        /// </summary>
        public override string WriteDataSet(string text, Transaction transaction)
        {
            var op = GetHttpOperation(transaction);
            var url = GetWriteUrl(transaction);
            var headers = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, transaction);
            var response = HttpConnection.Write(url, WebserviceBehaviour, op, text, CharacterEncoding, ContentType, AcceptType, headers);
            return response.Value;
        }

        public override byte[] WriteDataSet(byte[] data, Transaction transaction)
        {
            var op = GetHttpOperation(transaction);
            var url = GetWriteUrl(transaction);
            var headers = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, transaction);
            var response = HttpConnection.Write(url, WebserviceBehaviour, op, data, headers);
            return response.Value;
        }

        /// <summary>
        /// Same routing as the text WriteDataSet, but the response comes back as bytes.
        /// </summary>
        public override byte[] WriteDataSetReturnByte(string text, Transaction transaction)
        {
            var op = GetHttpOperation(transaction);
            var url = GetWriteUrl(transaction);
            var headers = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, transaction);
            var response = HttpConnection.WriteByteReturn(url, WebserviceBehaviour, op, text, CharacterEncoding, ContentType, AcceptType, headers);
            return response.Value;
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Makes the next fetch build its URL from the template again and lifts EOF. The paging
        /// handler and the current Url are left unchanged.
        /// </summary>
        public override void ResetController()
        {
            FirstFetch = true;
            HasFetched = false;
        }

        public override void BeginTransaction() { }
        public override void Commit() { }

        public override bool SupportsMonitor => false;

        public override bool Monitor { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        /// <summary>
        /// Prepares a stepped read of one record. It lifts EOF, stores the record id and the
        /// replacements used to fill that record's URL, and drops the paging handler so the next
        /// fetch gets a fresh one from PagingFactory. GetNextFetchUrl uses this context on that
        /// fetch and then clears it.
        /// </summary>
        public override void SetReadContext(string recordId, List<TransformTaskFieldReplacement> replacements)
        {
            HasFetched = false;
            NextFetchRecordId = recordId;
            Replacements = replacements;
            PagingHandler = null;
        }

        /// <summary>
        /// Same as the replacements overload, except the record URL is filled from the parent
        /// transaction's values.
        /// </summary>
        public override void SetReadContext(string recordId, Transaction parentTransaction)
        {
            HasFetched = false;
            NextFetchRecordId = recordId;
            ParentTransaction = parentTransaction;
            PagingHandler = null;
        }

        /// <summary>
        /// Name of the attribute that GetRecordUrlForSteppedGet reads from each record's definition
        /// to build its URL.
        /// </summary>
        public override string SteppableAttribute => GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL;

        public override string Description => string.Empty;

        /// <summary>
        /// Snapshots only Url, FirstFetch, HasFetched and the paging handler, so restoring it
        /// resumes the read position. The setter casts to IOControllerState and throws
        /// InvalidCastException for any other object.
        /// </summary>
        public override object State { get => new IOControllerState { Url = Url, FirstFetch = FirstFetch, HasFetched = HasFetched, PagingHandler = PagingHandler }; set
            {
                var state = (IOControllerState)value;
                Url = state.Url;
                FirstFetch = state.FirstFetch;
                HasFetched = state.HasFetched;
                PagingHandler = state.PagingHandler;
            }
        }

        protected virtual HttpVerb ReadOperation { get; set; }

        protected virtual HttpVerb InsertOperation { get; set; }
        protected virtual string Url { get => _url; set => _url = value; }

        protected virtual Dictionary<string, string> RequestHeaders { get; set; }

        /// <summary>
        /// Created lazily from PagingFactory for the current behaviour. Setting it to null makes
        /// the next read create a new one.
        /// </summary>
        protected virtual IPagingHandler PagingHandler
        {
            get
            {
                _pagingHandler = _pagingHandler ?? PagingFactory.Get(WebserviceBehaviour);
                return _pagingHandler;
            }
            set => _pagingHandler = value;
        }

        /// <summary>
        /// Loaded on first use from the behaviour id property. When no id is configured,
        /// GetBehaviour returns null, nothing is cached, and the lookup runs again on each access.
        /// </summary>
        protected virtual WebserviceBehaviour WebserviceBehaviour
        {
            get
            {
                if(_webserviceBehaviour is null)
                {
                    _webserviceBehaviour = GetBehaviour();
                }
                return _webserviceBehaviour;
            }
            set => _webserviceBehaviour = value;
        }
        
        protected virtual HttpVerb UpdateOperation { get; set; }
        protected virtual string UpdateUrl { get; set; }
        protected virtual string UpdateField { get; set; }
        protected virtual bool HasFetched { get => _hasFetched; set => _hasFetched = value; }
        protected virtual string Proxy { get; set; }
        protected virtual string Source { get; set; }
        protected virtual bool EvalUrl { get; set; }

        /// <summary>
        /// Request body loaded at construction, either from a file or from the option text itself.
        /// </summary>
        protected virtual MemoryStream ReadBodyStream { get; set; }
        protected virtual string ReadBodyOption { get; set; }
        /// <summary>
        /// Text form of ReadBodyStream, filled on the first text fetch and reused for every later
        /// fetch and page.
        /// </summary>
        protected virtual string ReadBody { get; set; }
        protected virtual string ContentType { get; set; }
        protected virtual string AcceptType { get; set; }

        /// <summary>
        /// Record id and fill values set by SetReadContext. GetNextFetchUrl uses them for one fetch
        /// and then clears them.
        /// </summary>
        protected virtual string NextFetchRecordId { get; set; }
        protected virtual List<TransformTaskFieldReplacement> Replacements { get; set; }
        protected virtual Transaction ParentTransaction { get; set; }

        /// <summary>
        /// Fetches the content, though if the <see cref="PagingHandler"/> indicates we should continue fetching then we continue.
        /// </summary>
        private string FetchTextDataPrivate()
        {
            // A second fetch with nothing resetting the flag clears Source and throws the EOF
            // exception instead of returning empty data.
            if (HasFetched)
            {
                Source = string.Empty;
                throw new IOControllerEOFException(TransformRsrc.HTTP_IO_CONTROLLER_EOF_OR_BOF);
            }
            else
            {
                // The flag is set before the request is made, so a request that throws still
                // leaves the controller at EOF.
                HasFetched = true;
                // Captures Url before GetNextFetchUrl replaces it; on the first fetch this is
                // still the untransformed template.
                Source = Url;
                PagingHandler = PagingHandler ?? PagingFactory.Get(WebserviceBehaviour);
                Url = GetNextFetchUrl();
                var headers = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, Parameters);
                PageRequestHandler<string> pageRequestHandler = null;
                string body = null;
                if (!string.IsNullOrEmpty(ReadBodyOption))
                {
                    // Disposing the StreamReader also closes ReadBodyStream, so the text is read
                    // once and cached in ReadBody.
                    if (ReadBody is null)
                    {
                        using (var reader = new StreamReader(ReadBodyStream))
                        {
                            ReadBody = reader.ReadToEnd();
                        }
                    }
                    body = ReadBody;
                    // With a body, each page is sent using ReadOperation and carries the body;
                    // otherwise each page is a plain GET.
                    pageRequestHandler = (url, requestBody, reqHeaders) => HttpConnection.Write(url, WebserviceBehaviour, ReadOperation, requestBody, CharacterEncoding, ContentType, AcceptType, reqHeaders);
                }
                else
                {
                    pageRequestHandler = (url, requestBody, reqHeaders) => HttpConnection.Get(url, WebserviceBehaviour, CharacterEncoding, ContentType, AcceptType, reqHeaders);
                }

                // URL, body and fetched flag are passed by ref, so the paging handler can set the
                // next page's URL and body and clear the flag while pages remain. The next fetch
                // then uses that URL, because GetNextFetchUrl returns Url once FirstFetch is
                // false.
                return PagingHandler.PageRequest(ref _url, ref body, ref _hasFetched, headers, pageRequestHandler).Value;
            }
        }

        /// <summary>
        /// Binary variant with the same EOF and URL handling as the text fetch but no paging
        /// handler, so each call fetches a single response.
        /// </summary>
        private byte[] FetchBinaryDataPrivate()
        {
            if (HasFetched)
            {
                Source = string.Empty;
                throw new IOControllerEOFException(TransformRsrc.HTTP_IO_CONTROLLER_EOF_OR_BOF);
            }
            else
            {
                HasFetched = true;
                Source = Url;
                Url = GetNextFetchUrl();
                var headers = HttpHeaderTransposer.Transpose(WebserviceBehaviour?.Headers, RequestHeaders, Parameters);
                IResponse<byte[]> response = null;
                if (string.IsNullOrEmpty(ReadBodyOption))
                {
                    response = HttpConnection.Get(Url, WebserviceBehaviour, headers);
                }
                else
                {
                    var body = new byte[ReadBodyStream.Length];
                    // Rewinding makes every fetch send the whole body from its start.
                    ReadBodyStream.Position = 0;
                    ReadBodyStream.Read(body, 0, (int)ReadBodyStream.Length);
                    response = HttpConnection.Write(Url, WebserviceBehaviour, ReadOperation, body, headers);
                }

                return response.Value;
            }
        }

        /// <summary>
        /// Update is chosen only when the transaction both has UpdateField and has it set; any
        /// other transaction is treated as an insert.
        /// </summary>
        private HttpVerb GetHttpOperation(Transaction transaction)
        {
            if(transaction.HasField(UpdateField) && transaction.IsFieldSet(UpdateField))
            {
                return UpdateOperation;                
            }
            return InsertOperation;
        }

        /// <summary>
        /// Precedence runs as follows: a pending record context wins and is cleared after one use;
        /// then the first fetch builds the URL from the template; after that the current Url is
        /// reused, which a paging handler may have replaced. For example, after
        /// SetReadContext("r1", replacements) the next fetch uses r1's URL, and FirstFetch stays
        /// untouched for the fetch after it.
        /// </summary>
        private string GetNextFetchUrl()
        {
            if (!(ParentTransaction is null) || !(Replacements is null))
            {
                var url = GetRecordFetchUrl(NextFetchRecordId);
                ParentTransaction = null;
                Replacements = null;
                NextFetchRecordId = string.Empty;
                return url;
            }
            if (FirstFetch)
            {
                FirstFetch = false;
                return GetFirstFetchUrl();
            }
            return Url;                        
        }

        /// <summary>
        /// With evaluation on, Url is run as an inline VBScript statement against the parameters;
        /// otherwise parameter placeholders are substituted. Any failure is rethrown as
        /// IOControllerEvaluationException carrying the template and the inner message.
        /// </summary>
        private string GetFirstFetchUrl()
        {
            try
            {
                if(EvalUrl)
                {
                    var evaluator = new Pelrobex.VBScriptParser.VBScriptEvaluator(false);
                    var result = evaluator.EvaluateInlineStatement(Parameters, Url);
                    return result.ToString();
                } else
                {
                    return TransformTaskListGenerator.TransformString(Url, null, Parameters);
                }
                
            }
            catch (Exception e)
            {

                throw new IOControllerEvaluationException(string.Format(TransformRsrc.IO_CTL_EVAL_EXCEPTION, Url, Environment.NewLine, e.Message));
            }            
        }



        /// <summary>
        /// Throws SteppableIOControllerException when the record has no URL attribute. Replacements
        /// take priority over the parent transaction, and with neither set the current Url comes
        /// back unchanged.
        /// </summary>
        private string GetRecordFetchUrl(string recordId)
        {
            var partialUrl = GetRecordUrlForSteppedGet(recordId);
            ExceptionExtensions.Check<SteppableIOControllerException>(!string.IsNullOrEmpty(partialUrl), TransformRsrc.HTTP_IO_CONTROLLER_CANNOT_MOVE, recordId);
            if (!(Replacements is null))
            {
                return TransformTaskListGenerator.TransformString(partialUrl, null, Replacements);
            }
            if (!(ParentTransaction is null))
            {
                return TransformTaskListGenerator.TransformString(partialUrl, ParentTransaction);
            }
            return Url;            
        }

        /// <summary>
        /// Picks UpdateUrl for a transaction whose UpdateField is set, otherwise Url, then fills
        /// placeholders from the transaction's values.
        /// </summary>
        private string GetWriteUrl(Transaction transaction)
        {
            var urlP = transaction.HasField(UpdateField) && transaction.IsFieldSet(UpdateField) ? UpdateUrl : Url;
            return GenerateUrl(urlP, transaction);
        }

        private string GetRecordUrlForSteppedGet(string recordId)
        {
            // Indexing _tfmDef by record id gives that record's definition, and its attributes,
            // not the controller properties, supply the URL.
            var helper = _tfmDef[recordId].Attributes;
            if(helper.HasAttribute(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL))
            {
                return helper.AttributeByName(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL);
            }
            return string.Empty;
            
        }

        private bool IsModifyOperation(Transaction transaction)
        {
            return !string.IsNullOrEmpty(UpdateField) && !(transaction.GetValueNullReturn(UpdateField) is null);
        }

        private string GenerateUrl(string url, Transaction transaction)
        {
            return TransformTaskListGenerator.TransformString(url, transaction);
        }

        #region Initialisation
        /// <summary>
        /// A string that is a valid path must name an existing file, whose bytes become the body;
        /// otherwise FileNotFoundException is thrown. Any other string is itself the body, encoded
        /// with the system default encoding.
        /// </summary>
        private MemoryStream LoadReadBodyStream(string bodyStreamOption)
        {
            if (FileUtil.IsValidPath(bodyStreamOption, true))
            {
                ExceptionExtensions.Check<FileNotFoundException>(File.Exists(bodyStreamOption), string.Format(TransformRsrc.HTTP_IO_CONTROLLER_TEMPLATE_PATH_INVALID, bodyStreamOption));
                return new MemoryStream(File.ReadAllBytes(bodyStreamOption));
            }
            else
            {
                return new MemoryStream(System.Text.Encoding.Default.GetBytes(bodyStreamOption));
            }
        }

        private string GetUrl()
        {
            return _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL);

        }

        private string GetBodyOption()
        {
            //Body value can be local file path or file contents
            return _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_TEMPLATE);
        }

        private bool GetEvalUrl()
        {
            // Evaluation is on only when the property exists and parses as true.
            return _controller.HasProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE) && _controller.GetProperty<bool>(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE);
        }

        /// <summary>
        /// Returns null when no behaviour id is configured; otherwise loads the stored behaviour by
        /// id through the current session builder.
        /// </summary>
        private WebserviceBehaviour GetBehaviour()
        {
            var webserviceBehaviourId = _controller.GetProperty(GlobalResources.WEBSERVICE_BEHAVIOUR);
            if(string.IsNullOrEmpty(webserviceBehaviourId))
            {
                return null;
            }
            return HibernateQuery.Retrieve<WebserviceBehaviour>(SessionBuilderFactory.CurrentBuilder, webserviceBehaviourId, true);
        }

        private Dictionary<string,string> GetRequestHeaders()
        {
            // Parses the httpheaders property into a name-to-value dictionary that is merged into
            // the headers of every request.
            return ConnectionStringParser.ParseStringIntoTokens(_controller.GetProperty("httpheaders"), true);
        }


        #endregion

        /// <summary>
        /// Snapshot type for the State property, holding only the fields needed to resume a read.
        /// </summary>
        protected class IOControllerState
        {
            public bool FirstFetch { get; set; }
            public bool HasFetched { get; set; }
            public string Url { get; set; }

            public IPagingHandler PagingHandler { get; set; }
        }
    }
}
