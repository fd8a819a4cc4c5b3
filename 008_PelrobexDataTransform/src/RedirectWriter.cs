/*
 * Turns a committed transaction into an HTTP redirect response. At commit time it reads the
 * redirect URL and an optional status code from fields named in the transform options, passes them
 * to the IO controller as options, and then writes the transaction. InitClass must run first.
 * BeginTransaction, WriteRecord and WriteCachedRecords do nothing, so all output happens in
 * Commit.
 */
using System.Collections.Generic;
using System.Net.Http;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Job;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Purpose of this adapter is to facilitate redirect responses to the web caller.
    /// The redirect url can be taken from any incoming field or set entirely via JS.
    /// The HTTP status command can be overriden to 301, default 302 redirect.
    /// </summary>
    public class RedirectWriter : IOutputWriter
    {
        #region Consts
        public const string REDIRECT_URL_FIELD_OPT = "redirecturlfield";
        public const string STATUS_CODE_FIELD_OPT = "redirectstatuscodefield";
        private const int DEFAULT_REDIRECT_STATUS_CODE = 302;
        #endregion

        #region Fields
        private IOControllerAdapter _ioController;
        private TransformDefinition _tfmDef;
        private string _redirectUrlFieldName;
        private string _statusCodeFieldName;
        #endregion

        public void InitClass(TransformDefinition tfmDefinition, IOControllerAdapter ioController, List<string> transactionExportSequence,
            WriteRecordCache wrcRecordCache, ITransformAuditController auditController)
        {
            _ioController = ioController;
            _tfmDef = tfmDefinition;

            // The status-code field is optional, but the URL field must be configured, otherwise
            // InitClass throws.
            _redirectUrlFieldName = _tfmDef.Options.GetProperty<string>(REDIRECT_URL_FIELD_OPT);
            _statusCodeFieldName = _tfmDef.Options.GetProperty<string>(STATUS_CODE_FIELD_OPT);
            if(string.IsNullOrEmpty(_redirectUrlFieldName))
                throw new RedirectWriterException(string.Format(TransformRsrc.REDIRECT_WRT_URL_FIELD_NOT_CONFIGURED, REDIRECT_URL_FIELD_OPT));
        }

        public void BeginTransaction()
        {
        }

        public void WriteRecord(Transaction output)
        {
        }

        public void WriteCachedRecords()
        {
        }

        public void Commit(Transaction beingCommitted, ConfigurationServices configurationServices = null)
        {
            // Each configured field must exist on the transaction, otherwise a
            // RedirectWriterException names the field and the transaction id.
            if(!beingCommitted.HasField(_redirectUrlFieldName))
                throw new RedirectWriterException(string.Format(TransformRsrc.REDIRECT_WRT_URL_FIELD_NOT_FOUND, _redirectUrlFieldName, beingCommitted.TransactionId));
            if (!string.IsNullOrEmpty(_statusCodeFieldName) && !beingCommitted.HasField(_statusCodeFieldName))
                throw new RedirectWriterException(string.Format(TransformRsrc.REDIRECT_WRT_STATUS_CODE_FIELD_NOT_FOUND, _statusCodeFieldName, beingCommitted.TransactionId));

            // A null or non-integer status keeps 302. For example, "301" gives 301, while "abc" or
            // "301.0" fails int.TryParse and stays 302.
            int httpStatus = DEFAULT_REDIRECT_STATUS_CODE;
            if (!string.IsNullOrEmpty(_statusCodeFieldName))
            {
                object objStatus = beingCommitted.GetValueNullReturn(_statusCodeFieldName);
                if (objStatus != null && int.TryParse(objStatus.ToString(), out int intStatus))
                    httpStatus = intStatus;
            }
            // A null URL value becomes an empty redirect location rather than an error.
            string redirectUrl = string.Empty;
            object objUrl = beingCommitted.GetValueNullReturn(_redirectUrlFieldName);
            if (objUrl != null)
                redirectUrl = objUrl.ToString();

            // Both options are set before WriteDataSet so the controller already has them when it
            // writes the response.
            _ioController.SetOption("StatusCodeOverride", httpStatus);
            _ioController.SetOption("RedirectLocation", redirectUrl);

            _ioController.WriteDataSet(string.Empty, beingCommitted);
        }
    }
}
