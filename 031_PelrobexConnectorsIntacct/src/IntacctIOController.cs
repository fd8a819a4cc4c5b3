/*
 * Connects a transform to Intacct through an IntacctProcessRequester. Read transforms page through
 * query responses and hand back the data element of each page, while write transforms pass text
 * straight to the requester with the configured update operation. The constructor builds the
 * requester from the HTTP connection, system connector and base URL, then reads either the update
 * operation or the design-mode time span, depending on the transform type. The first
 * FetchNextTextData call builds the query body and the pager once, and later calls reuse both. The
 * base URL, body and fetch flag are fields passed by ref, so the pager can carry them from one
 * page to the next.
 */
using MediatR;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;



namespace Pelrobex.Connectors.Intacct
{
    public class IntacctIOController : IOControllerAdapter
    {
        #region privates
        bool _designMode;
        Utils.DTO.SystemConnectorDTO _system;
        /// <summary>
        /// Set only for non-read transforms; read transforms leave it at the enum's default value.
        /// </summary>
        eERPUpdateOperation _updateOp;
        ITransformAuditController _auditController;
        HttpConnection _httpConnection;
        IntacctProcessRequester _intactProcessRequest;
        /// <summary>
        /// Held per instance, so each controller keeps its own base URL and fetch flag while paging.
        /// </summary>
        string _baseUrl;
        bool _hasFetched;
        /// <summary>
        /// Delegate handed to the pager. It ignores the URL and headers it is given and posts only
        /// the request body through the requester.
        /// </summary>
        PageRequestHandler<string> _pageHandler;
        /// <summary>
        /// Full query request body, built once on the first fetch and then passed by ref to the
        /// pager on every page.
        /// </summary>
        string _body;
        /// <summary>
        /// Null until the first FetchNextTextData call, which is the signal used to build the body,
        /// handler and pager exactly once per controller.
        /// </summary>
        IPagingHandler _pager;
        /// <summary>
        /// Design-mode time span text. GetLastRunDate uses it instead of the stored last-run date
        /// when it is non-empty.
        /// </summary>
        private string _timeSpan;
        private const string LOOKUP_DESCRIPTION = "Last download Date/Time for [{0}] for connector [{1}] on Transform Hash [{2}]";
        private IConnectorSettingsManager _connectorSettingsManager;

        #endregion

        public IntacctIOController(TransformDefinition tfmDef, bool designMode,
            Utils.DTO.SystemConnectorDTO system, ITransformAuditController auditController, HttpConnection connection, IConnectorSettingsManager connectorSettingsManager)
             : this(tfmDef, designMode, system, auditController, connection, new BaseUrlProvider(), connectorSettingsManager)
        {

        }

        public override List<string> ControllerFields { get; } = new List<string>();

        public override bool SupportsMonitor { get; } = false;

        /// <summary>
        /// The base class receives the transposed definition from Transpose, so read and write
        /// transforms get different shapes before any field is set here.
        /// </summary>
        internal IntacctIOController(TransformDefinition tfmDef, bool designMode, Utils.DTO.SystemConnectorDTO system, ITransformAuditController auditController, HttpConnection connection, IBaseUrlProvider urlProvider, IConnectorSettingsManager connectorSettingsManager)
             : base(Transpose(tfmDef, system), tfmDef.Options, auditController)
        {
            _designMode = designMode;
            _system = system;
            _httpConnection = connection;
            _baseUrl = urlProvider.Url;
            _connectorSettingsManager = connectorSettingsManager;

            if (tfmDef.TransformType != TransformTypes.eRead)
            {
                // The option is stored as an int and cast to the update operation that
                // WriteDataSet later passes to the requester.
                _updateOp = (eERPUpdateOperation)tfmDef.Options.GetProperty<int>(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
            }
            else
            {
                SetReaderOptions();
            }

            _auditController = auditController;
            // Cleared here so the first page request of this controller starts a fresh fetch.
            _hasFetched = false;
            // Must run after _baseUrl and _httpConnection are assigned, because the requester
            // captures both at construction.
            _intactProcessRequest = new IntacctProcessRequester(_httpConnection, _system, _baseUrl, _tfmDef.TransformId);
        }

        public IntacctProcessRequester ProcessRequester => _intactProcessRequest;

        /// <summary>
        /// The getter always reports UTF-8. The setter passes its value to the base, but that value
        /// is never returned by this getter.
        /// </summary>
        public override string CharacterEncoding
        {
            get
            {
                return Encoding.UTF8.WebName;
            }
            set
            {
                base.CharacterEncoding = value;
            }
        }

        public override void BeginTransaction()
        {
        }

        public override void Commit()
        {
        }

        public override void ResetController(Transaction transaction)
        {
        }

        /// <summary>
        /// Always false, so the end of data cannot be detected through this property.
        /// </summary>
        public override bool EOF
        {
            get
            {
                return false;
            }
        }

        public override byte[] FetchNextBinaryData()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the outer XML of /response/operation/result/data for the next page, or an empty
        /// string when a response has no such node.
        /// </summary>
        public override string FetchNextTextData()
        {
            if (_pager == null)
            {
                var webBehaviourDto = _intactProcessRequest.WebBehaviour;
                // Building the body also calls GetLastRunDate, which overwrites the stored
                // last-run entry when design-mode time span is not in use, so this happens only on
                // the first fetch.
                _body = ConstructQueryBody(_intactProcessRequest);
                _pageHandler = (url, requestBody, headers) =>
                {
                    return _intactProcessRequest.GetResponse(requestBody);
                };
                _pager = PagingFactory.Get(webBehaviourDto);
                // Puts an ErrorHandler in front of the pager's existing next handler, so each page
                // response passes through it before the original chain.
                var handler = new ErrorHandler { NextHandler = _pager.NextHandler };
                _pager.NextHandler = handler;
            }

            // The pager may update the URL, body and fetch flag through ref between pages. Those
            // changes persist in the fields for the next call.
            var fetchNextTextData = _pager.PageRequest(ref _baseUrl, ref _body, ref _hasFetched, null, _pageHandler).Value;
            var xmlDocument = new XmlDocument();
            // Throws if the page text is not well-formed XML.
            xmlDocument.LoadXml(fetchNextTextData);
            var xmlHelper = new Utils.XmlHelper();
            xmlHelper.XmlDocument = xmlDocument;
            XmlNode dataNode = xmlHelper.GetNode("/response/operation/result/data");

            return dataNode != null ? dataNode.OuterXml : string.Empty;
        }



        public override string GetField(string field)
        {
            return string.Empty;
        }

        public override bool IsValidController()
        {
            return true;
        }

        public override bool Monitor
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public override void SetOption(string option, object value)
        {
        }

        public override byte[] WriteDataSet(byte[] data, Transaction transaction)
        {
            return null;
        }

        public override string WriteDataSet(string text, Transaction transaction)
        {
            // Forwards the text together with the definition and the update operation read in the
            // constructor. The Transaction argument is not used.
            return _intactProcessRequest.WriteData(text, _tfmDef, _updateOp);
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        internal void SetReaderOptions()
        {
            // Outside design mode _timeSpan stays null, so GetLastRunDate falls back to the stored
            // settings entry.
            if (_designMode)
            {
                _timeSpan = _tfmDef.Options.GetProperty<string>("TimeSpan");
            }
        }

        private static TransformDefinition Transpose(TransformDefinition tfmDef, Utils.DTO.SystemConnectorDTO systemConnectorDTO)
        {
            return tfmDef.TransformType == TransformTypes.eRead ? ReadDataTransposer.Transpose(tfmDef, systemConnectorDTO) : PushDataTransposer.Transpose(tfmDef, false);
        }

        /// <summary>
        /// Produces
        /// &lt;query&gt;&lt;object&gt;entity&lt;/object&gt;[&lt;docparid&gt;…&lt;/docparid&gt;]&lt;select&gt;&lt;field&gt;…&lt;/field&gt;…&lt;/select&gt;[&lt;filter&gt;…&lt;/filter&gt;]&lt;/query&gt;,
        /// which the requester then wraps into a full request.
        /// </summary>
        private string ConstructQueryBody(IntacctProcessRequester intactProcessRequest)
        {
            var entityDescriptor = EntityDescriptor.Parse(_tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT));
            string entity = entityDescriptor.Entity.Trim();
            string select = GetBodyFromTransformDefinition(_tfmDef);
            string filter = GetTranslatedFilter(_tfmDef);
            // The docparid element is added only when the parsed descriptor reports a document
            // type.
            string docType = entityDescriptor.IsEntityHasDocType ? "<docparid>" + entityDescriptor.DocPairId + "</docparid>" : "";
            string body = "<query>" + "<object>" + entity + "</object>" + docType + "<select>" + select.ToString() + "</select>" + filter.ToString() + "</query>";

            return intactProcessRequest.GetRequestBody(body);
        }

        private string GetTranslatedFilter(TransformDefinition tfmDef)
        {
            var createdAfter = GetLastRunDate();
            var filter = tfmDef.Options.GetProperty("filter");
            // The user filter is XML-escaped before translation, but the date filter joined to it
            // below is not.
            var encodedFilter = SecurityElement.Escape(filter);
            var timeSpanOption = tfmDef.Options.GetProperty<string>("TimeSpanOption");
            var createdAfterFilter = GenerateCreatedDateFilter(timeSpanOption, createdAfter);
            // With a user filter and a last-run date, the result is "<date filter> and <escaped
            // filter>". In any other case only the date filter is kept, and an empty result leads
            // to no filter element.
            encodedFilter = !string.IsNullOrEmpty(encodedFilter) && !string.IsNullOrEmpty(createdAfter) ? createdAfterFilter + " and " + encodedFilter : createdAfterFilter ?? "";

            if (!string.IsNullOrEmpty(encodedFilter)) return "<filter>" + new IntacctQueryTranslator().TranslateFilter(encodedFilter) + "</filter>";
            return string.Empty;
        }

        private static string GenerateCreatedDateFilter(string timeSpanOption, string createdAfter)
        {
            string createdAfterFilter;

            // The comparison ignores case. An empty option, or any casing of "created", selects
            // WHENCREATED. Any casing of "modified" selects WHENMODIFIED. Any other value throws
            // an IntacctException.
            if (string.IsNullOrEmpty(timeSpanOption) || timeSpanOption.ToLower().Equals("Created".ToLower()))
            {
                createdAfterFilter = !string.IsNullOrEmpty(createdAfter) ? "WHENCREATED >= " + createdAfter : "";
            }
            else if (timeSpanOption.ToLower().Equals("Modified".ToLower()))
            {
                createdAfterFilter = !string.IsNullOrEmpty(createdAfter) ? "WHENMODIFIED >= " + createdAfter : "";
            }
            else
            {
                throw new IntacctException(IntacctRsrc.EXCEPTION_TIMESPAN_OPTION);
            }

            return createdAfterFilter;
        }

        private string GetBodyFromTransformDefinition(TransformDefinition tfmDef)
        {
            var selectFields = new StringBuilder();

            // Each top-level record field becomes one <field> element in declaration order. An
            // empty record gives an empty select.
            foreach (var field in tfmDef.TopRecordDefinition)
            {
                selectFields.Append("<field>" + field.Name + "</field>");
            }

            return selectFields.ToString();
        }

        /// <summary>
        /// Returns a date in MM/dd/yyyy with invariant culture, used as the lower bound of the date
        /// filter.
        /// </summary>
        private string GetLastRunDate()
        {
            DateTime now = DateTime.Now.Date;
            DateTime lastRunDateAndTime = DateTime.MinValue.Date;
            string format = "MM/dd/yyyy";
            var lastRunDate = lastRunDateAndTime.ToString(format, System.Globalization.CultureInfo.InvariantCulture);

            //If we are into Design mode and have TimeSpan then set time based on the options set during design.
            if (_designMode && !string.IsNullOrEmpty(_timeSpan))
            {
                // For example, a span parsed as seven days gives today's local date minus seven
                // days.
                lastRunDateAndTime = now.Subtract(TimeSpanHelper.Parse(_timeSpan));
                lastRunDate = lastRunDateAndTime.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                var lookup = LookupKey(_system, _tfmDef);
                // This read happens before the update below, so the returned value is the date
                // stored by the previous run.
                lastRunDate = _connectorSettingsManager.GetSimpleEntry("INTACCT", lookup);

                if (string.IsNullOrWhiteSpace(lastRunDate))
                {
                    // this is the first time the integration has ran
                    lastRunDateAndTime = DateTime.Now.ToUniversalTime();
                    // When no stored date exists, the current UTC time is formatted as a date, so
                    // the first run only fetches records from today onward.
                    lastRunDate = lastRunDateAndTime.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
                }

                // Every non-design run stores today's UTC date, which becomes the lower bound for
                // the next run.
                _connectorSettingsManager.UpdateEntry("INTACCT", "INTACCT Last Run Date/Time", lookup, LookupDescription(_system, _tfmDef), DateTime.UtcNow.Date.ToString(format, System.Globalization.CultureInfo.InvariantCulture));
            }

            return lastRunDate;
        }

        public static string LookupKey(Utils.DTO.SystemConnectorDTO system, TransformDefinition tfmDef)
        {
            // For example, hash "abc", system "7" and transaction type "INVOICE" give the key
            // "abc-7-INVOICE".
            return tfmDef.HashCode + "-" +
                  system.SystemId + "-" +
                  tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
        }

        private static string LookupDescription(Utils.DTO.SystemConnectorDTO system, TransformDefinition tfmDef)
        {
            return string.Format(LOOKUP_DESCRIPTION,
                tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT), system.SystemId, tfmDef.HashCode);
        }
    }
}
