/*
 * Exposes one incoming HTTP listener request as a single input row and writes the transform's
 * output back as that request's response. The listener context comes from the factory. GetValues
 * copies request values into fields through HttpListenContextTransposer, and each WriteDataSet
 * sets response fields and then commits through the factory. Two flags track progress: Read yields
 * one row per request, while fetching or MoveNextSource sets EOF. ResetController refreshes the
 * context for the next request and clears both flags.
 */
using Pelrobex.Data.Transform.HttpListener.Interchange;
using System;
using System.Collections.Generic;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Connectors;

namespace Pelrobex.Data.Transform.IOControllers
{
    [IOControllerType(IOControllerType.eHttpListenerController)]
    [ReaderType(eInputReaderType.eHttpRequestReader)]
    class HttpListenerIOController : IOControllerAdapter, IBaseReader
    {
        /// <summary>
        /// Option keys accepted by SetOption; the content type key comes from global resources
        /// instead.
        /// </summary>
        public const String HTTP_CONTENT_DISPOSITION_OPT = "ContentDisposition";
        public const  String HTTP_STATUS_CODE_OVERRIDE_OPT = "StatusCodeOverride";
        public const  String HTTP_REDIRECT_LOCATION_OPT = "RedirectLocation";
        private bool _hasFetchedReader = false;
        private bool _hasFetchedController = false;
        private IHttpListenerContextFactory _httpListenerContextFactory;
        /// <summary>
        /// Default response type, applied only by the byte write.
        /// </summary>
        private String _httpContentType = "application/json";
        private String _httpContentDisposition;
        /// <summary>
        /// Null until the option is set; every write copies it to the context.
        /// </summary>
        private int? _httpStatusCodeOverride;
        private String _httpRedirectLocation;

        public override List<String> ControllerFields { get; } = new List<String>();

        public HttpListenerIOController(TransformDefinition tfmDef, PropertyHelper options,
            IHttpListenerContextFactory httpListenerContextFactory, ITransformAuditController auditController) : base(tfmDef, options, auditController)
        {
            _httpListenerContextFactory = httpListenerContextFactory;
            // The encoding is fixed to UTF-8 at construction.
            CharacterEncoding = System.Text.Encoding.UTF8.WebName;
        }

        public override bool EOF
        {
            get
            {
                return _hasFetchedController;
            }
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

        public override void BeginTransaction()
        {
        }

        public override void Commit()
        {
        }

        /// <summary>
        /// No payload is fetched here, because request data arrives through GetValues. Fetching
        /// only marks the source as consumed, so EOF becomes true.
        /// </summary>
        public override Byte[] FetchNextBinaryData()
        {
            _hasFetchedController = true;
            return new Byte[0];
        }

        public override String FetchNextTextData()
        {
            _hasFetchedController = true;
            return string.Empty;
        }

        public Object FieldByPosition(int position)
        {
            throw new NotImplementedException();
        }

        public override String GetField(String field)
        {
            return String.Empty;
        }

        /// <summary>
        /// Refreshes the listener context for the next request. The reader flag is reset too, so
        /// Read yields one row for the new request.
        /// </summary>
        public override void ResetController(Transaction transaction)
        {
            _httpListenerContextFactory.Refresh();
            _hasFetchedController = false;
            _hasFetchedReader = false;
        }

        public override void SetOption(String option, Object value)
        {
            if (option == GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE)
            {
                _httpContentType = value.ToString();
            }

            // These are separate if statements, but each compares against a different key, so at
            // most one branch runs.
            if (option == HTTP_CONTENT_DISPOSITION_OPT)
            {
                _httpContentDisposition = value.ToString();
            }

            if (option == HTTP_STATUS_CODE_OVERRIDE_OPT)
            {
                // Convert.ToInt32 turns null into 0 and throws on text that is not a number.
                _httpStatusCodeOverride = Convert.ToInt32(value);
            }

            if (option == HTTP_REDIRECT_LOCATION_OPT)
            {
                // A null value clears the redirect location.
                _httpRedirectLocation = value?.ToString();
            }
        }

        public override String WriteDataSet(String text, Transaction transaction)
        {
            // Text responses set only the body, status override and redirect; content type and
            // disposition are applied by the byte write alone.
            _httpListenerContextFactory.HttpListenerContext.ResponseContext = text;
            _httpListenerContextFactory.HttpListenerContext.ResponseStatusCodeOverride = _httpStatusCodeOverride;
            _httpListenerContextFactory.HttpListenerContext.RedirectLocation = _httpRedirectLocation;
            _httpListenerContextFactory.Commit();
            return String.Empty;
        }

        public override Byte[] WriteDataSet(Byte[] data, Transaction transaction)
        {
            _httpListenerContextFactory.HttpListenerContext.ByteResponse = data;
            _httpListenerContextFactory.HttpListenerContext.ResponseContentType = _httpContentType;
            _httpListenerContextFactory.HttpListenerContext.ResponseDisposition = _httpContentDisposition;
            _httpListenerContextFactory.HttpListenerContext.ResponseStatusCodeOverride = _httpStatusCodeOverride;
            _httpListenerContextFactory.HttpListenerContext.RedirectLocation = _httpRedirectLocation;
            _httpListenerContextFactory.Commit();
            return new Byte[0];
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        public void Initialise(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode)
        {
        }

        /// <summary>
        /// Returns true once and false on every later call, until ResetController.
        /// </summary>
        public bool Read()
        {
            var retval = !_hasFetchedReader;
            _hasFetchedReader = true;
            return retval;
        }

        public void GetValues(TransformRecordDefinition recDef, String[] fieldIds, Object[] values)
        {
            // A new transposer is made on each call and reads whatever context the factory holds
            // at that moment.
            var transposer = new HttpListenContextTransposer(_httpListenerContextFactory.HttpListenerContext);
            transposer.GetValues(fieldIds, values);
        }

        /// <summary>
        /// There are no child or parent records, so both moves report false.
        /// </summary>
        public bool MoveChild(String recordId)
        {
            return false;
        }

        public bool MoveParent()
        {
            return false;
        }

        public override bool IsValidController()
        {
            return true;
        }

        /// <summary>
        /// Marks the request as consumed, as a fetch does.
        /// </summary>
        public void MoveNextSource()
        {
            _hasFetchedController = true;
        }
    }
}
