using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Text;

using Pelrobex.Collections;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;

namespace Pelrobex.Connectors.Cybersource
{
 
    /// <summary>
    /// Holds one SOAP client per wrapper, created on the first RunTransaction and kept until
    /// CloseConnection or Dispose. Field lookups and the reply field list are cached for the
    /// wrapper's whole life and never cleared.
    /// </summary>
    internal class CybersourceWrapper : IDisposable
    {
        private const string CYBERSOURCE_CONFIG_FILE = "Cybersource.config";
 
        private const string CONF_CLOSE_TIMEOUT = "CloseTimeout";
        private const string CONF_OPEN_TIMEOUT = "OpenTimeout";
        private const string CONF_RECV_TIMEOUT = "ReceiveTimeout";
        private const string CONF_SEND_TIMEOUT = "SendTimeout";
        private const string CONF_ALLOW_COOKIES = "AllowCookies";
        private const string CONF_BYPASS_PXY_LCL = "BypassProxyOnLocal";
        private const string CONF_HOSTNAME_COMPARISON = "HostNameComparisonMode";
        private const string CONF_MAX_BUF_SZ = "MaxBufferSize";
        private const string CONF_MAX_BUF_POOL_SZ = "MaxBufferPoolSize";
        private const string CONF_MAX_RECV_SZ = "MaxReceivedMessageSize";
        private const string CONF_MSG_ENC = "MessageEncoding";
        private const string CONF_TXT_ENX = "TextEncoding";
        private const string CONF_TFR_MODE = "TransferMode";
        private const string CONF_USE_DEF_WEB_PXY = "UseDefaultWebProxy";
        private const string CONF_SEC_MODE = "Security.Mode";
        private const string CONF_SEC_TRN_CRED_TYPE = "Security.Transport.ClientCredentialType";
        private const string CONF_SEC_TRN_PXY_CRED_TYPE = "Security.Transport.ProxyCredentialType";
        private const string CONF_SEC_TRN_PXY_ADDRESS = "Security.Transport.ProxyAddress";
        private const string CONF_SEC_TRN_PXY_USE_ISA = "Security.Transport.ProxyUseISA";
        private const string CONF_SEC_TRN_PXY_ISA_USER_NAME = "Security.Transport.ProxyISAUserName";
        private const string CONF_SEC_TRN_PXY_ISA_PASSWORD = "Security.Transport.ProxyISAPassword";
        private const string CONF_SEC_TRN_PXY_ISA_DOMAIN = "Security.Transport.ProxyISADomain";
        private const string CONF_SEC_TRN_RLM = "Security.Transport.Realm";
        private const string CONF_SEC_MSG_CRED_TYPE = "Security.Message.ClientCredentialType";
        private const string CONF_RDR_MAX_DEPTH = "ReaderQuotas.MaxDepth";
        private const string CONF_RDR_MAX_STR_LEN = "ReaderQuotas.MaxStringContentLength";
        private const string CONF_RDR_MAX_ARR_LEN = "ReaderQuotas.MaxArrayLength";
        private const string CONF_RDR_MAX_BYT_READ = "ReaderQuotas.MaxBytesPerRead";
        private const string CONF_RDR_MAX_TAB_CHR_CNT = "ReaderQuotas.MaxNameTableCharCount";
        private const string CONF_ENDPOINT_TEST = "EndpointAddress.Test";
        private const string CONF_ENDPOINT_LIVE = "EndpointAddress.Live";
        private const string CONF_VERBOSE_EXCEPTIONS = "VerboseExceptions";

        private const string REPLY_DECISION = "decision";
        private const string REPLY_REASON = "reasonCode";
        private const string REPLY_REQ_ID = "requestID";
        private const string REPLY_REQ_TOK = "requestToken";

        private const string ERR_CODE_RSRC_PFX = "ERR_";

        private const string CLIENT_LIBRARY = ".NET WCF";


        private readonly PropertyAccessorCache _accessorCache;
        private readonly ITransformAuditController _auditController;
        /// <summary>
        /// Keyed by transaction id and object id joined by "-"; see GetFieldsForObject.
        /// </summary>
        private readonly Dictionary<string, List<FieldAttributes>> _fieldObjectRefCache;
        private readonly CybersourceImportType _importType;
        private readonly string _merchantId;
        private readonly CybersourceServer _serverType;
        private readonly string _systemId;
        private readonly string _transactionKey;
        private readonly string _transformId;
        private ConfigurationFile _confFile;
        private TransactionProcessorClient _processor;
        /// <summary>
        /// Built from the first transaction passed to RunTransaction and reused unchanged for every
        /// later transaction.
        /// </summary>
        private List<FieldAttributes> _replyFields;
        private bool _verboseExceptions;


        public CybersourceWrapper(string merchantId, string transactionKey, string systemId, 
            CybersourceImportType importType, CybersourceServer serverType, string transformId, 
            ITransformAuditController auditController, bool testMode)
        {
            _accessorCache = new PropertyAccessorCache(testMode);
            _fieldObjectRefCache = new Dictionary<string, List<FieldAttributes>>();
            _merchantId = merchantId;
            _transactionKey = transactionKey;
            _systemId = systemId;
            _importType = importType;
            _serverType = serverType;
            _auditController = auditController;
            _transformId = transformId;

            // Loaded here, not on the first run, so VerboseExceptions is known before any
            // exception can be wrapped.
            LoadConfigFile();
        }

        #region IDisposable Members
        /// <summary>
        /// Destructor.
        /// </summary>
        ~CybersourceWrapper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Closes down the underlying connection and releases Io resources.
        /// </summary>
        public void Dispose()
        {
            // Call the private Dispose(bool) helper.
            // Indicate that this is an explicit dispose call by passing true.
            Dispose(true);

            // Take yourself off the Finalization queue to prevent 
            // finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when the wrapper is disposed.
        /// </summary>
        /// <param name="disposing">true if the call is not being made
        /// as the result of garbage collection.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose closes the client. From the finalizer the client may
            // already have been finalized, so it is left alone.
            if (disposing)
            {
                //dispose safe-closed
                CloseConnection();
            }
        }

        #endregion


        /// <summary>
        /// Set the fields of an object from a transaction.
        /// </summary>
        /// <param name="objectReference">Object to be set.</param>
        /// <param name="fieldIds">FieldAttributes showing Ids and field names of the fields to set.</param>
        /// <param name="transaction">The transaction from which to set the fields.</param>
        public void SetFields(object objectReference, List<FieldAttributes> fieldIds, Transaction transaction)
        {
            string fieldId;

            for (int index = 0; index < fieldIds.Count; index++)
            {
                FieldAttributes fa = fieldIds[index];
                fieldId = fa.Id;
                if (CanFieldBeSet(transaction, fieldId))
                {
                    // The property name is the part of the field id after the object prefix, while
                    // the value is read by the full id: "billTo_firstName" sets property
                    // "firstName".
                    _accessorCache.SetProperty(objectReference, fa.Attributes[CybersourceMetaDataExtender.META_DATA_FLD_ATTRIB_FIELD], transaction.GetValue(fieldId));
                }
            }
        }

        /// <summary>
        /// Set a field from the given transaction
        /// </summary>
        /// <param name="objectReference"> Object to be set in </param>
        /// <param name="fieldId"> The id of the field to set </param>
        /// <param name="transaction"> The transaction from which to get the value. </param>
        public void SetField(object objectReference, string fieldId, Transaction transaction)
        {
            if (CanFieldBeSet(transaction, fieldId))
            {
                // The same id names both the transaction field and the property, so this suits
                // only fields with no object prefix.
                _accessorCache.SetProperty(objectReference, fieldId, transaction.GetValue(fieldId));
            }
        }

        /// <summary>
        /// Set fields of a transaction from a wrapped response object.
        /// </summary>
        /// <param name="objectReference">Object to be set.</param>
        /// <param name="fieldIds">Id of the fields to set.</param>
        /// <param name="transaction">The transaction to which to set the fields.</param>
        public void SetFieldsFromReply(object objectReference, List<FieldAttributes> fieldIds, Transaction transaction)
        {
            string fieldId;
            // Set the properties
            for (int index = 0; index < fieldIds.Count; index++)
            {
                FieldAttributes fa = fieldIds[index];
                fieldId = fa.Id;
                // Every listed field is written, whatever value the reply property holds.
                transaction.SetFieldValue(fieldId, _accessorCache.GetProperty(objectReference, fa.Attributes[CybersourceMetaDataExtender.META_DATA_FLD_ATTRIB_FIELD]), true);
            }
        }

        /// <summary>
        /// Get the fields that are relevant to a supplied object.
        /// </summary>
        /// <param name="transaction">Transaction from which to retrieve the fields.</param>
        /// <param name="objectId">The Object Id to search for.</param>
        /// <returns>The list of FieldAttributes objects describing the fields that relevant
        /// to the required object.</returns>
        public List<FieldAttributes> GetFieldsForObject(Transaction transaction, string objectId)
        {
            string key = transaction.TransactionId + "-" + objectId;
            // The object id is matched without regard to case, and an empty id selects fields with
            // no prefix. Only fields the transaction defines are kept. The result is cached, so
            // later metadata changes are not seen for the same transaction and object.
            if (!_fieldObjectRefCache.ContainsKey(key))
            {
                List<FieldAttributes> fields = new List<FieldAttributes>();
                ConnectorEssence ce = new ConnectorEssence();
                ce.SystemConnectorType = eSystemTypeEnum.eCustomConnector;
                ce.Assembly = "Pelrobex.Cybersource";
                MetaDataPresenter mdp = new MetaDataPresenter(ce, _systemId);
                // The import type travels as its numeric value in text, the same form as the
                // import Ids in the metadata.
                mdp.ImportType = ((int)_importType).ToString();
                foreach (FieldAttributes fa in mdp.FieldDescriptions(transaction.TransactionId).Fields)
                {
                    if (fa.Attributes[CybersourceMetaDataExtender.META_DATA_FLD_ATTRIB_OBJ].ToUpper() == objectId.ToUpper())
                    {
                        if (transaction.HasField(fa.Id)) fields.Add(fa);
                    }
                }
                _fieldObjectRefCache.Add(key, fields);
            }

            return _fieldObjectRefCache[key];
        }

        /// <summary>
        /// Get the fields that are relevant to a supplied object.
        /// </summary>
        /// <param name="transaction">Transaction from which to retrieve the fields.</param>
        /// <param name="fieldId">The field to look for.</param>
        /// <param name="objectId">The Object Id to which it should be bound.</param>
        /// <returns>The list of FieldAttributes objects describing the fields that relevant
        /// to the required object.</returns>
        public FieldAttributes GetFieldForObject(Transaction transaction, string fieldId, string objectId)
        {
            ConnectorEssence ce = new ConnectorEssence();
            ce.SystemConnectorType = eSystemTypeEnum.eCustomConnector;
            ce.Assembly = "Pelrobex.Cybersource";
            MetaDataPresenter mdp = new MetaDataPresenter(ce, _systemId);
            mdp.ImportType = ((int)_importType).ToString();
            RecordAttributes ra = mdp.FieldDescriptions(transaction.TransactionId);
            if (ra.Contains(fieldId))
            {
                FieldAttributes fa = ra[fieldId];
                if (fa.Attributes[CybersourceMetaDataExtender.META_DATA_FLD_ATTRIB_OBJ].ToUpper() == objectId.ToUpper())
                {
                    return fa;
                }
            }
            // Null when the field is not described for this transaction or is bound to another
            // object.
            return null;
        }

        /// <summary>
        /// Generate the generic request object for a transaction.
        /// </summary>
        /// <returns>The request object to be submitted to Cybersource.</returns>
        public RequestMessage GenerateRequest()
        {
            RequestMessage req = new RequestMessage();
            req.merchantID = _merchantId;
            req.clientLibrary = CLIENT_LIBRARY;
            req.clientLibraryVersion = Environment.Version.ToString();
            // Platform and version are joined with no separator, e.g. "Win32NT" and "10.0.19045.0"
            // give "Win32NT10.0.19045.0".
            req.clientEnvironment = Environment.OSVersion.Platform.ToString() + Environment.OSVersion.Version.ToString();
            return req;
        }

        /// <summary>
        /// Runs the supplied request, and returns the Cybersource reply message.
        /// </summary>
        /// <param name="request">Request to run.</param>
        /// <param name="transaction"> The transaction used to look up reply field mappings.</param>
        /// <returns>The Cybersource reply generated.</returns>
        public ReplyMessage RunTransaction(RequestMessage request, Transaction transaction)
        {
            try
            {
                // The client is reused between runs; CloseConnection sets it back to null so the
                // next run builds a fresh one.
                if (_processor != null && _processor.State == CommunicationState.Faulted) CloseConnection();
                if (_processor == null) CreateProcessor();
                ReplyMessage reply = _processor.runTransaction(request);

                if (_replyFields == null)
                {
                    ConstructReplyFields(transaction);
                }

                // Reply fields are copied onto the transaction before the error check. That way
                // decision, reason code, request id and token are recorded for rejected replies
                // too.
                if (_replyFields.Count > 0)
                {
                    SetFieldsFromReply(reply, _replyFields, transaction);
                }

                if (IsError(reply))
                {
                    throw GenerateException(reply);
                }
                return reply;
            }
            catch (Exception ex)
            {
                // Every failure leaves here as a plain Exception, a CybersourceException included.
                // Its reason code, decision and ids survive only as far as its message text holds
                // them. Verbose mode adds the type name, the inner message and the stack trace to
                // the text.
                if (_verboseExceptions)
                {
                    string message = string.Empty;
                    if (ex.InnerException != null)
                    {
                        message = ex.GetType().Name + " - " + ex.Message + "\r\r" + ex.InnerException.Message + "\r" + ex.StackTrace;
                    }
                    else
                    {
                        message = ex.GetType().Name + " - " + ex.Message + "\r\r" + ex.StackTrace;
                    }

                    throw new Exception(message);
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
        }

        private void ConstructReplyFields(Transaction transaction)
        {
            _replyFields = new List<FieldAttributes>();
			// Only those of the four reply fields that the transaction defines are collected. They
			// are looked up as fields with no object prefix.
			var reqReplyFields = new[] { REPLY_DECISION, REPLY_REASON, REPLY_REQ_ID, REPLY_REQ_TOK };
			for (int i = 0; i <= reqReplyFields.GetUpperBound(0); i++)
			{
                string fieldId = reqReplyFields[i];
                if (transaction.HasField(fieldId))
                {
                    _replyFields.Add(GetFieldForObject(transaction, fieldId, string.Empty));
                }
            }
        }

        /// <summary>
        /// Log an error to the transform log.
        /// </summary>
        /// <param name="transaction">Transaction in use.</param>
        /// <param name="ex">Exception, may be null.</param>
        /// <param name="errorMsg">Error message.</param>
        public void LogError(Transaction transaction, Exception ex, string errorMsg)
        {
            GenerateLogEntry(AuditEventType.eEventError, transaction, ex, errorMsg);
        }

        /// <summary>
        /// Close down connection to Cybersource.
        /// </summary>
        public void CloseConnection()
        {
            if (_processor != null)
            {
                try
                {
                    // A faulted WCF client must be aborted, as Close on it throws. Close can also
                    // fail on a timeout or network error, so the catch aborts instead. The finally
                    // always drops the reference so the next run starts clean.
                    if (_processor.State == CommunicationState.Faulted)
                    {
                        _processor.Abort();
                    }
                    else if (_processor.State == CommunicationState.Opened)
                    {
                        _processor.Close();
                    }
                }
                catch (Exception)
                {
                    if (_processor != null)
                    {
                        _processor.Abort();
                    }
                }
                finally
                {
                    _processor = null;
                }
            }
        }



        private void GenerateLogEntry(AuditEventType eventType, Transaction transaction, Exception ex, string errorMsg)
        {
            string errorReason = string.Empty;
            if (ex != null)
            {
                if (ex is CybersourceException)
                {
                    CybersourceException cex = ex as CybersourceException;
                    // Format arguments: {0} message passed in, {1} reason code, {2} exception
                    // message, {3} decision, {4} request id, {5} request token.
                    errorReason = string.Format(CybersourceRsrc.EXCEPTION_CYB_SRC_EX_FMT, errorMsg, cex.ReasonCode, cex.Message, cex.Decision, cex.RequestId, cex.RequestToken);
                }
                else
                {
                    errorReason = string.Format("{0} {1}", errorMsg, ex.Message);
                }
            }
            else
            {
                errorReason = errorMsg;
            }

            // ResultCode is the exception's type name, or empty when no exception is given.
            _auditController.OnError(_transformId, new List<ErrorEntry>() { new ErrorEntry() { ErrorReason = errorReason, ResultCode = ex != null ? ex.GetType().Name : string.Empty } }, transaction);
        }

        /// <summary>Method indicating that a reply is an error (true)
        /// or success (false)</summary>
        /// <param name="reply">reply object to test</param>
        /// <returns>True if the reply indicates an error</returns>
        private static bool IsError(ReplyMessage reply)
        {
            // Reason code "100" is the only success; a null or any other code counts as an error.
            return reply.reasonCode != "100";
        }

        /// <summary>Generate an exception to throw from
        /// a given error reply message.</summary>
        /// <param name="reply">Error response.</param>
        /// <returns>Exception detailing error.</returns>
        private static CybersourceException GenerateException(ReplyMessage reply)
        {
            string message = reply.reasonCode;
            try
            {
                message = CybersourceRsrc.ResourceManager.GetString(ERR_CODE_RSRC_PFX + reply.reasonCode);
                // For 101 the missing fields, for 102 the invalid fields, are joined into {0} of
                // the resource text, e.g. "a", "b", "c" gives "a, b, c". A null array gives an
                // empty list.
                if (reply.reasonCode == "101" ||
                    reply.reasonCode == "102")
                {
                    string[] fields;
                    if (reply.reasonCode == "101")
                    {
                        fields = reply.missingField;
                    }
                    else
                    {
                        fields = reply.invalidField;
                    }
                    string fieldList = string.Empty;
                    if (fields != null)
                    {
                        int sizeOfArray = fields.GetUpperBound(0);
                        for (int fld = 0; fld <= sizeOfArray; fld++)
                        {
                            fieldList += fields[fld];
                            if (fld != sizeOfArray)
                            {
                                fieldList += ", ";
                            }
                        }
                    }
                    // Should the lookup or this format throw, the exception is swallowed and
                    // message keeps the value it last held.
                    message = string.Format(message, fieldList);
                }
            }
            catch (Exception)
            {
                //this is safe to catch
                //in case anything goes awry
                //with the above
            }

            // Generate the exception
            return new CybersourceException(reply.reasonCode, reply.decision, message, reply.requestID, reply.requestToken);
        }

        /// <summary>
        /// Determines whether a field holds a value in the
        /// transaction that can be set on a request object.
        /// </summary>
        /// <param name="transaction">Transaction from which
        /// to source the data.</param>
        /// <param name="fieldName">Name of the field to check.</param>
        private bool CanFieldBeSet(Transaction transaction, string fieldName)
        {
            bool canSet = transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);
            if (canSet)
            {
                // A multi-valued field, held as an ArrayList, is never copied onto a request
                // property.
                canSet = !(transaction.GetValue(fieldName) is ArrayList);
            }
            return canSet;
        }

        /// <summary>
        /// Create a processor client to send the request down.
        /// </summary>
        private void CreateProcessor()
        {
            BasicHttpBinding binding = new BasicHttpBinding();

            // Replaces the process-wide default web proxy, which affects every WebRequest in the
            // process, not just this client. The UseDefaultWebProxy set here is overwritten
            // further down from config, so the proxy reaches this binding only when that setting
            // is true.
            if (_confFile.ConfigurationSetting<bool>(CONF_SEC_TRN_PXY_USE_ISA))
            {
                binding.UseDefaultWebProxy = true;
                WebProxy proxy = new WebProxy(_confFile.ConfigurationSetting<string>(CONF_SEC_TRN_PXY_ADDRESS));
                string proxyUserName = _confFile.ConfigurationSetting<string>(CONF_SEC_TRN_PXY_ISA_USER_NAME);
                // An empty user name means the proxy gets the current Windows credentials.
                if (proxyUserName == string.Empty)
                {
                    proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
                else
                {
                    NetworkCredential creds = new NetworkCredential();
                    creds.UserName = proxyUserName;
                    creds.Password = _confFile.ConfigurationSetting<string>(CONF_SEC_TRN_PXY_ISA_PASSWORD);
                    creds.Domain = _confFile.ConfigurationSetting<string>(CONF_SEC_TRN_PXY_ISA_DOMAIN);
                    proxy.Credentials = creds;
                }
                WebRequest.DefaultWebProxy = proxy;
            }

            binding.CloseTimeout = _confFile.ConfigurationSetting<TimeSpan>(CONF_CLOSE_TIMEOUT);
            binding.OpenTimeout = _confFile.ConfigurationSetting<TimeSpan>(CONF_OPEN_TIMEOUT);
            binding.ReceiveTimeout = _confFile.ConfigurationSetting<TimeSpan>(CONF_RECV_TIMEOUT);
            binding.SendTimeout = _confFile.ConfigurationSetting<TimeSpan>(CONF_SEND_TIMEOUT);
            binding.AllowCookies = _confFile.ConfigurationSetting<bool>(CONF_ALLOW_COOKIES);
            binding.BypassProxyOnLocal = _confFile.ConfigurationSetting<bool>(CONF_BYPASS_PXY_LCL);
            binding.HostNameComparisonMode = _confFile.ConfigurationSetting<HostNameComparisonMode>(CONF_HOSTNAME_COMPARISON);
            // In buffered transfer mode WCF requires MaxBufferSize to equal
            // MaxReceivedMessageSize, or creating the channel fails. MaxBufferPoolSize is read as
            // int, so it cannot exceed int range here.
            binding.MaxBufferSize = _confFile.ConfigurationSetting<int>(CONF_MAX_BUF_SZ);			
            binding.MaxBufferPoolSize = _confFile.ConfigurationSetting<int>(CONF_MAX_BUF_POOL_SZ);
			binding.MaxReceivedMessageSize = _confFile.ConfigurationSetting<int>(CONF_MAX_RECV_SZ);
			binding.MessageEncoding = _confFile.ConfigurationSetting<WSMessageEncoding>(CONF_MSG_ENC);
            // Looked up by encoding name; an unknown name throws here.
            binding.TextEncoding = Encoding.GetEncoding(_confFile.ConfigurationSetting<string>(CONF_TXT_ENX));
            binding.TransferMode = _confFile.ConfigurationSetting<TransferMode>(CONF_TFR_MODE);
            binding.UseDefaultWebProxy = _confFile.ConfigurationSetting<bool>(CONF_USE_DEF_WEB_PXY);
            binding.Security.Mode = _confFile.ConfigurationSetting<BasicHttpSecurityMode>(CONF_SEC_MODE);
            binding.Security.Transport.ClientCredentialType = _confFile.ConfigurationSetting<HttpClientCredentialType>(CONF_SEC_TRN_CRED_TYPE);
            binding.Security.Transport.ProxyCredentialType = _confFile.ConfigurationSetting<HttpProxyCredentialType>(CONF_SEC_TRN_PXY_CRED_TYPE);
            binding.Security.Transport.Realm = _confFile.ConfigurationSetting<string>(CONF_SEC_TRN_RLM);
            binding.Security.Message.ClientCredentialType = _confFile.ConfigurationSetting<BasicHttpMessageCredentialType>(CONF_SEC_MSG_CRED_TYPE);
            binding.ReaderQuotas.MaxDepth = _confFile.ConfigurationSetting<int>(CONF_RDR_MAX_DEPTH);
            binding.ReaderQuotas.MaxStringContentLength = _confFile.ConfigurationSetting<int>(CONF_RDR_MAX_STR_LEN);
            binding.ReaderQuotas.MaxArrayLength = _confFile.ConfigurationSetting<int>(CONF_RDR_MAX_ARR_LEN);
            binding.ReaderQuotas.MaxBytesPerRead = _confFile.ConfigurationSetting<int>(CONF_RDR_MAX_BYT_READ);
            binding.ReaderQuotas.MaxNameTableCharCount = _confFile.ConfigurationSetting<int>(CONF_RDR_MAX_TAB_CHR_CNT);

            string endPt = string.Empty;
            // Any server type other than Test goes to the live endpoint.
            if (_serverType == CybersourceServer.Test)
            {
                endPt = _confFile.ConfigurationSetting<string>(CONF_ENDPOINT_TEST);
            }
            else
            {
                endPt = _confFile.ConfigurationSetting<string>(CONF_ENDPOINT_LIVE);
            }

            EndpointAddress remoteAddress = new EndpointAddress(endPt);
            _processor = new TransactionProcessorClient(binding, remoteAddress);

            // Merchant id and transaction key are sent as user name and password. They take effect
            // only when the configured security calls for user name credentials.
            _processor.ChannelFactory.Credentials.UserName.UserName = _merchantId;
            _processor.ChannelFactory.Credentials.UserName.Password = _transactionKey;

        }

        /// <summary>
        /// Load config file from the standard location.
        /// </summary>
        private void LoadConfigFile()
        {
            _confFile = null;
            string path = Path.Combine(ConfigurationUtil.ConfigDirectory(), CYBERSOURCE_CONFIG_FILE);
            if (File.Exists(path))
            {
                using (Stream fileStream = File.OpenRead(path))
                    _confFile = new ConfigurationFile(fileStream);
            }
            else
            {
                // The embedded default is used when no Cybersource.config sits in the config
                // directory. The stream is disposed as soon as the constructor returns, so
                // ConfigurationFile must read it fully there.
                using (var defaultConfStream = ResourceHelper.GetEmbeddedResource(CYBERSOURCE_CONFIG_FILE, System.Reflection.Assembly.GetExecutingAssembly()))
                {
                    _confFile = new ConfigurationFile(defaultConfStream);
                }
            }
            // Cached in a field, so it is read once per wrapper.
            _verboseExceptions = _confFile.ConfigurationSetting<bool>(CONF_VERBOSE_EXCEPTIONS);
        }
    }
}
