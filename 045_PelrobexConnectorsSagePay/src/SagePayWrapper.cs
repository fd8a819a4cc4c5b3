using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;

namespace Pelrobex.Connectors.SagePay
{
	/// <summary>
	/// Manages the interaction between the calling code and the SagePay API
	/// </summary>
	/// <remarks>http://www.sagepay.com/system/files/resources/documents/2077/SagePay_Form_Payment_Integration-Direct_v2.23.pdf </remarks>
	internal class SagePayWrapper : IDisposable
	{
		#region Private Constants

		/// <summary>
		/// Looked up first in the configuration directory, then as a resource embedded in this
		/// assembly. See LoadConfigFile.
		/// </summary>
		private const string SAGEPAY_CONFIG_FILE = "SagePay.config";
		private const string CONF_TIMEOUT = "Timeout";
		private const string CONF_SNDRCV_TIMEOUT = "SendReceiveTimeout";
		private const string CONF_SEC_MODE = "Security.Mode";
		private const string CONF_SEC_TRN_CRED_TYPE = "Security.Transport.ClientCredentialType";
		private const string CONF_SERVER_SIMULATE = "Simulate";
		/// <summary>
		/// These are put into the endpoint address read from config for the Live and Test servers,
		/// not into the key name.
		/// </summary>
		private const string CONF_SERVER_LIVE = "live";
		private const string CONF_SERVER_TEST = "test";
		/// <summary>
		/// The {0} in each endpoint key is filled with "Simulate" for the simulator and with
		/// nothing otherwise. One config file holds both key sets, e.g.
		/// EndpointAddress.SimulateRefund and EndpointAddress.Refund.
		/// </summary>
		private const string CONF_URL_ABORT = "EndpointAddress.{0}Abort";
		private const string CONF_URL_AUTHORISE = "EndpointAddress.{0}Authorise";
		private const string CONF_URL_CANCEL = "EndpointAddress.{0}Cancel";
		private const string CONF_URL_PURCHASE = "EndpointAddress.{0}Purchase";
		private const string CONF_URL_REFUND = "EndpointAddress.{0}Refund";
		private const string CONF_URL_RELEASE = "EndpointAddress.{0}Release";
		private const string CONF_URL_REPEAT = "EndpointAddress.{0}Repeat";
		private const string CONF_URL_VOID = "EndpointAddress.{0}Void";
		private const string CONF_URL_3DCALLBACK = "EndpointAddress.{0}3DCallback";
		private const string CONF_URL_SHOWPOST = "EndpointAddress.{0}ShowPost";
		private const string CONF_URL_TOKEN = "EndpointAddress.{0}Token";
		private const string CONF_URL_TXN_DETAIL = "EndpointAddress.{0}TransactionDetail";
		private const string CONF_VERBOSE_EXCEPTIONS = "VerboseExceptions";
		private const string TRACE_FILE = "SagePayTrace.log";

		#endregion

		#region Private Members

		private readonly ITransformAuditController _auditController;
		/// <summary>
		/// Keyed by transaction id plus object id, e.g. "T1-Reply". Entries are never removed, so
		/// the metadata for each pair is read once and reused for the life of the wrapper.
		/// </summary>
		private readonly Dictionary<string, List<FieldAttributes>> _fieldObjectRefCache;
		private readonly SagePayImportType _importType;
		private readonly string _merchantId;
		private readonly string _reportPass;
		private readonly string _reportUser;
		private readonly SagePayServer _serverType;
		private readonly string _systemId;
		private readonly bool _trace;
		private readonly string _transformId;
		private ConfigurationFile _confFile;
		private string _transactionKey;
		private bool _verboseExceptions;

		#endregion

		#region Ctor

		/// <summary>
		/// Configuration is read here, so configuration errors surface at construction rather than
		/// on the first transaction.
		/// </summary>
		public SagePayWrapper(string merchantId, string transactionKey, string systemId, SagePayImportType importType, SagePayServer serverType, bool runTrace, string transformId, ITransformAuditController auditController, string reportUser, string reportPass)
		{
			_fieldObjectRefCache = new Dictionary<string, List<FieldAttributes>>();
			_merchantId = merchantId;
			_transactionKey = transactionKey;
			_systemId = systemId;
			_importType = importType;
			_serverType = serverType;
			_trace = runTrace;
			_reportUser = reportUser;
			_reportPass = reportPass;
			_transformId = transformId;
			_auditController = auditController;
			LoadConfigFile();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns an audit controller instance
		/// </summary>
		public ITransformAuditController AuditController
		{
			get { return _auditController; }
		}

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Maps an import type to the TxType text sent to the gateway. FormDeferred and
		/// FormRepeatDeferred both give DEFERRED, and types with no case, such as
		/// TransactionDetail, give an empty string.
		/// </summary>
		public static string ConvertTxTypeEnumToString(SagePayImportType importType)
		{
			switch (importType)
			{
				case SagePayImportType.eAbort:
					return "ABORT";
				case SagePayImportType.eAuthorise:
					return "AUTHORISE";
				case SagePayImportType.eCancel:
					return "CANCEL";
				case SagePayImportType.ePurchase:
					return "PAYMENT";
				case SagePayImportType.eAuthenticate:
					return "AUTHENTICATE";
				case SagePayImportType.eDeferred:
					return "DEFERRED";
				case SagePayImportType.eRefund:
					return "REFUND";
				case SagePayImportType.eRelease:
					return "RELEASE";
				case SagePayImportType.eRepeat:
					return "REPEAT";
				case SagePayImportType.eRepeatDeferred:
					return "DEFERRED";
				case SagePayImportType.eToken:
					return "TOKEN";
				case SagePayImportType.eVoid:
					return "VOID";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// This is the reverse mapping used when importing. AUTHENTICATE and DEFERRED both come
		/// back as DirectSale, so the round trip is not one to one. Matching is case-sensitive, and
		/// any other text throws SagePayException.
		/// </summary>
		public static SagePayImportType ConvertTxTypeToEnum(string txType)
		{
			switch (txType)
			{
				case "ABORT":
					return SagePayImportType.eAbort;
				case "AUTHORISE":
					return SagePayImportType.eAuthorise;
				case "CANCEL":
					return SagePayImportType.eCancel;
				case "PAYMENT":
					return SagePayImportType.ePurchase;
				case "AUTHENTICATE": //same as payment, for the purposes of importing....
					return SagePayImportType.ePurchase;
				case "DEFERRED": //same as payment, for the purposes of importing....
					return SagePayImportType.ePurchase;
				case "REFUND":
					return SagePayImportType.eRefund;
				case "RELEASE":
					return SagePayImportType.eRelease;
				case "REPEAT":
					return SagePayImportType.eRepeat;
				case "REPEATDEFERRED":
					return SagePayImportType.eRepeatDeferred;
				case "TOKEN":
					return SagePayImportType.eToken;
				case "VOID":
					return SagePayImportType.eVoid;
				default:
					throw new SagePayException(string.Empty, string.Empty, string.Format(SagePayRsrc.INVALID_TRANSACTION_TYPE, txType));
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Sets all Request Fields in the message
		/// </summary>
		/// <param name="message">SagePay object</param>
		/// <param name="transaction">Transaction Data</param>
		public void SetFields(SagePayMessage message, Transaction transaction)
		{
			// Request fields are those whose metadata object attribute is empty, and reply fields
			// carry the object "Reply".
			var msgType = message is ReplyMessage ? "Reply" : string.Empty;

			List<FieldAttributes> fields = GetFieldsForObject(transaction, msgType);

			for (var i = 0; i < fields.Count; i++)
			{
				SetField(message, fields[i].Id, transaction);
			}

		}

		/// <summary>
		/// Set Request Field in the message
		/// </summary>
		/// <param name="message">SagePay object</param>
		/// <param name="fieldId">field id</param>
		/// <param name="transaction">Transaction Data</param>
		public void SetField(SagePayMessage message, string fieldId, Transaction transaction)
		{
			// Fields that are absent, unset, empty or list-valued are left out of the message
			// rather than sent blank.
			if (CanFieldBeSet(transaction, fieldId))
			{
				message[fieldId] = transaction.GetValue(fieldId) as string;
			}
		}

		/// <summary>
		/// Sets the transaction fields from the passed reply message instance
		/// </summary>
		/// <param name="reply">reply</param>
		/// <param name="fieldIds">Field attributes</param>
		/// <param name="transaction">Transaction data</param>
		public void SetFieldsFromReply(ReplyMessage reply, List<FieldAttributes> fieldIds, Transaction transaction)
		{
			for (var i = 0; i < fieldIds.Count; i++)
			{
				FieldAttributes field = fieldIds[i];
				var transactionFieldId = field.Id;
				// Each field's saypayfield attribute names the reply key it is filled from. If
				// that key is absent from the reply, the transaction value is left untouched.
				var replyFieldId = field.Attributes["saypayfield"];

				if (reply.ContainsField(replyFieldId))
				{
					transaction.SetFieldValue(transactionFieldId, reply[replyFieldId], true);
				}
			}
		}

		/// <summary>
		/// Retrieve the object attribute of the passed transformId
		/// </summary>
		/// <param name="transaction">Transaction Data</param>
		/// <param name="objectId">Object Id</param>
		/// <returns>FieldAttributes</returns>
		public List<FieldAttributes> GetFieldsForObject(Transaction transaction, string objectId)
		{
			// The key includes the transaction id because the field set depends on which fields
			// this transaction holds, checked by HasField below.
			var objRefKey = transaction.TransactionId + "-" + objectId;
			if (!_fieldObjectRefCache.ContainsKey(objRefKey))
			{
				var fieldGroup = new List<FieldAttributes>();

				var conn = new ConnectorEssence
				{
					SystemConnectorType = eSystemTypeEnum.eCustomConnector,
					Assembly = "Pelrobex.SagePay",
				};

				var presenter = new MetaDataPresenter(conn, _systemId)
				{
					ImportType = ((int)_importType).ToString()
				};

				RecordAttributes fieldCollection = presenter.FieldDescriptions(transaction.TransactionId);
				foreach (FieldAttributes field in fieldCollection.Fields)
				{
					// Both sides are upper-cased, so the object match ignores case. A field must
					// also be present on this transaction to be kept.
					if (field.Attributes["object"].ToUpper() == objectId.ToUpper())
						if (transaction.HasField(field.Id))
							fieldGroup.Add(field);
				}

				_fieldObjectRefCache.Add(objRefKey, fieldGroup);
			}

			return _fieldObjectRefCache[objRefKey];
		}

		/// <summary>
		/// Retrieve the object attribute of the passed transformId for the requested field
		/// </summary>
		/// <param name="transaction">Transaction Data</param>
		/// <param name="fieldId">Field Id</param>
		/// <param name="objectId">Object Id</param>
		/// <returns>FieldAttributes</returns>
		public FieldAttributes GetFieldForObject(Transaction transaction, string fieldId, string objectId)
		{
			// Reads the metadata on every call, unlike GetFieldsForObject, which caches per
			// transaction and object.
			var conn = new ConnectorEssence
			{
				SystemConnectorType = eSystemTypeEnum.eCustomConnector,
				Assembly = "Pelrobex.SagePay",
			};

			var presenter = new MetaDataPresenter(conn, _systemId)
			{
				ImportType = ((int)_importType).ToString()
			};

			RecordAttributes fieldCollection = presenter.FieldDescriptions(transaction.TransactionId);
			if (fieldCollection.Contains(fieldId))
			{
				FieldAttributes field = fieldCollection[fieldId];
				if (field.Attributes["object"].ToUpper() == objectId.ToUpper())
					return field;
			}

			// Returns null when the field is not described or belongs to another object.
			return null;
		}

		/// <summary>
		/// Generates a request for the passed import type
		/// </summary>
		/// <param name="type">type of message</param>
		/// <returns>RequestMessage</returns>
		public RequestMessage GenerateRequest(MessageType type)
		{
			// Post gives a form-encoded request. Xml gives a reporting request, and the XmlMessage
			// constructor throws unless the reporting user and password were supplied.
			RequestMessage message = null;

			//Generate new message.....
			if (type == MessageType.Post)
				message = new RequestMessage();
			else if (type == MessageType.Xml)
				message = new XmlMessage(_reportUser, _reportPass);

			message.MerchantID = _merchantId;
			return message;
		}

		/// <summary>
		/// Post the request to SagePay. It throws an exception if the SagePay API has thrown
		/// an exception, so this needs to be ring fenced using Try-Catch
		/// </summary>
		/// <param name="request">request message</param>
		/// <param name="transaction">Transaction data</param>
		/// <returns>ReplyMessage object</returns>
		public ReplyMessage RunTransaction(RequestMessage request, Transaction transaction)
		{
			try
			{
				//Send the Message to Sage Pay
				ReplyMessage reply = ProcessMessage(request);

				//Set reply fields to the transaction
				SetFieldsFromReply(reply, GetFieldsForObject(transaction, "Reply"), transaction);

				// Reply values are copied onto the transaction before the error check, so they are
				// recorded even when the gateway reports an error.
				if (reply.IsError)
				{
					throw GenerateException(reply);
				}
				return reply;
			}
			catch (Exception ex)
			{
				// With VerboseExceptions on, every failure, including network and parsing errors,
				// is rethrown as SagePayException. It carries the type name, message, inner
				// message and stack trace, and any gateway status and reason are kept. With it
				// off, the original exception propagates unchanged.
				if (_verboseExceptions)
				{
					string errorMsg = string.Empty;
					if (ex.InnerException != null)
					{
						errorMsg = ex.GetType().Name + " - " + ex.Message + "\r\r" + ex.InnerException.Message + "\r" + ex.StackTrace;
					}
					else
					{
						errorMsg = ex.GetType().Name + " - " + ex.Message + "\r\r" + ex.StackTrace;
					}

					if (ex is SagePayException)
					{
						SagePayException spEx = ex as SagePayException;
						throw new SagePayException(spEx.Status, spEx.StatusReason, errorMsg);
					}

					throw new SagePayException(string.Empty, string.Empty, errorMsg);
				}

				throw;
			}

		}

		/// <summary>
		/// Log an error in the transaction
		///</summary>
		///<param name="transaction"></param>
		///<param name="ex">exception thrown</param>
		///<param name="errorMsg">addon message to log</param>
		public void LogError(Transaction transaction, Exception ex, string errorMsg)
		{

			GenerateLogEntry(AuditEventType.eEventError, transaction, ex, errorMsg);

		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Reports an error entry for the transaction to the audit controller
		/// </summary>
		/// <param name="eventType">Audit event type</param>
		/// <param name="transaction">Transaction data</param>
		/// <param name="ex">Exception data</param>
		/// <param name="errorMsg">Message to log</param>
		private void GenerateLogEntry(AuditEventType eventType, Transaction transaction, Exception ex, string errorMsg)
		{
			// SagePayException entries are formatted with the gateway status and reason. Other
			// exceptions have their message appended, and with no exception only errorMsg is
			// logged.
			string message = string.Empty;

			if (ex != null)
			{
				if (ex is SagePayException)
				{
					var spEx = ex as SagePayException;
					message = string.Format(SagePayRsrc.EXCEPTION_SAGEPAY_EX_FMT, errorMsg, spEx.Status, spEx.StatusReason);
				}
				else
				{
					message = $"{errorMsg} {ex.Message}";
				}
			}
			else
			{
				message = errorMsg;
			}

			// ResultCode holds the exception type name, or is empty when there is no exception.
			_auditController.OnError(_transformId, new List<ErrorEntry>
			{
				new ErrorEntry
				{
					ErrorReason = message,
					ResultCode = ex != null ? ex.GetType().Name : string.Empty
				}
			}, 
				transaction
			);

		}

		/// <summary>
		/// Generates an exception from the reply
		/// </summary>
		/// <param name="reply">Reply message</param>
		/// <returns>SagePayException</returns>
		private static SagePayException GenerateException(ReplyMessage reply)
		{
			// StatusDetail serves as both the status reason and the exception message.
			string message = reply.StatusDetail;
			SagePayException exception = new SagePayException(reply.Status, reply.StatusDetail, message);

			return exception;
		}

		/// <summary>
		/// Ensure the field has been populated before being sent to Sage Pay
		/// </summary>
		/// <param name="transaction">Transaction object</param>
		/// <param name="fieldName">Field to be tested, limits to text fields</param>
		/// <returns>bool</returns>
		public bool CanFieldBeSet(Transaction transaction, string fieldName)
		{
			// A value that is not a string passes the empty check, and SetField then assigns it as
			// null.
			bool result = transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);

			if (result)
			{
				result = !((transaction.GetValue(fieldName) is System.Collections.ArrayList)) && (transaction.GetValue(fieldName) as string != string.Empty);
			}
			return result;
		}

		/// <summary>
		/// Runs the request, returning the reply
		/// </summary>
		/// <param name="request">Request message</param>
		/// <returns>ReplyMessage</returns>
		private ReplyMessage ProcessMessage(RequestMessage request)
		{
			//Build the HTTP Web Request for the Sage Pay API
			var webRequest = (HttpWebRequest)WebRequest.Create(new Uri(CreateUrlForTransactionType(request.TransactionType, _serverType)));
			// Each request opens its own connection; nothing is kept alive between transactions.
			webRequest.KeepAlive = false;
			webRequest.Method = "POST";
			// Timeout is configured as a TimeSpan and converted to milliseconds, e.g. 00:01:30
			// gives 90000. The same value is reused as the response read timeout.
			webRequest.Timeout = Convert.ToInt32(_confFile.ConfigurationSetting<TimeSpan>(CONF_TIMEOUT).TotalMilliseconds);
			webRequest.ContentType = "application/x-www-form-urlencoded";
			// Encoded as UTF-8 here, so ContentLength below counts bytes, not characters.
			var dataBuffer = new UTF8Encoding().GetBytes(request.ConstructPostString());

			// When tracing is on, the complete request and response text are appended to
			// SagePayTrace.log.
			if (_trace)
				TraceUtility.WriteToTrace(TRACE_FILE, "REQUEST - " + request.ConstructPostString());

			webRequest.ContentLength = dataBuffer.Length;

			//Write the post data to the HTTP Request
			Stream requestData = webRequest.GetRequestStream();
			requestData.Write(dataBuffer, 0, dataBuffer.Length);
			requestData.Close();

			//Get the response stream
			var response = webRequest.GetResponse() as HttpWebResponse;
			var responseStream = response.GetResponseStream();
			responseStream.ReadTimeout = webRequest.Timeout;
			var responseObject = new StreamReader(responseStream, Encoding.ASCII);
			var webResponse = responseObject.ReadToEnd();

			if (_trace)
				TraceUtility.WriteToTrace(TRACE_FILE, "RESPONSE - " + webResponse);

			//Deconstruct the reply into a SagePayMessage object

			ReplyMessage reply = null;

			// The reply type follows the request type: reporting requests are parsed as XML, all
			// others as a form reply.
			if (request is XmlMessage)
				reply = new XmlReply(webResponse, request);
			else
				reply = new ReplyMessage(webResponse, request);

			responseStream.Close();

			return reply;
		}

		/// <summary>
		/// Uses the attributes from the calling class to construct the proper URL for connecting to SagePay
		/// </summary>
		/// <param name="importType">Import Type</param>
		private string CreateUrlForTransactionType(SagePayImportType importType, SagePayServer connectionType)
		{
			string url = string.Empty;

			switch (importType)
			{
				case SagePayImportType.eAbort:
					url = CONF_URL_ABORT;
					break;
				case SagePayImportType.eAuthorise:
					url = CONF_URL_AUTHORISE;
					break;
				case SagePayImportType.eCancel:
					url = CONF_URL_CANCEL;
					break;
				case SagePayImportType.ePurchase:
					url = CONF_URL_PURCHASE;
					break;
				case SagePayImportType.eRefund:
					url = CONF_URL_REFUND;
					break;
				case SagePayImportType.eRelease:
					url = CONF_URL_RELEASE;
					break;
				case SagePayImportType.eRepeat:
					url = CONF_URL_REPEAT;
					break;
				case SagePayImportType.eVoid:
					url = CONF_URL_VOID;
					break;
				case SagePayImportType.eToken:
					url = CONF_URL_TOKEN;
					break;
				case SagePayImportType.eTransactionDetail:
					url = CONF_URL_TXN_DETAIL;
					break;
			}

			// The reporting API has no simulator endpoint, so this is refused before any config
			// lookup.
			if (importType == SagePayImportType.eTransactionDetail && connectionType == SagePayServer.Simulator)
				throw new SagePayException(string.Empty, string.Empty, SagePayRsrc.SIMULATE_API_REPORTING_NOT_SUPPORTED);

			// Turns the key template into a key, e.g. EndpointAddress.{0}Refund becomes
			// EndpointAddress.SimulateRefund or EndpointAddress.Refund.
			if (connectionType == SagePayServer.Simulator)
				url = string.Format(url, CONF_SERVER_SIMULATE);
			else
				url = string.Format(url, string.Empty);

			//Get the Connection Options
			string liveConnect = _confFile.ConfigurationSetting<string>(url);

			//Construct the proper service URL
			switch (connectionType)
			{
				// The configured address may hold a {0} that is filled with live or test.
				// Simulator addresses are used exactly as read.
				case SagePayServer.Live:
					return string.Format(liveConnect, CONF_SERVER_LIVE);
				case SagePayServer.Test:
					return string.Format(liveConnect, CONF_SERVER_TEST);
				default:
					return liveConnect;
			}

		}

		/// <summary>
		/// Loads the config file, favouring the supplied file over the inbuilt file
		/// </summary>
		private void LoadConfigFile()
		{
			// A SagePay.config in the configuration directory takes precedence over the copy
			// embedded in the assembly.
			_confFile = null;

			//attempt to load an external config file
			string confPath = Path.Combine(ConfigurationUtil.ConfigDirectory(), SAGEPAY_CONFIG_FILE);
			if (File.Exists(confPath))
			{
				using (Stream fileStream = File.OpenRead(confPath))
					_confFile = new ConfigurationFile(fileStream);
			}
			else
			{
				//External config file not found..... 
				using (Stream stream = ResourceHelper.GetEmbeddedResource(SAGEPAY_CONFIG_FILE, Assembly.GetExecutingAssembly()))
				{
					_confFile = new ConfigurationFile(stream);
				}
			}

			// Read once here, so this instance does not see later changes to the setting.
			_verboseExceptions = _confFile.ConfigurationSetting<bool>(CONF_VERBOSE_EXCEPTIONS);
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Dispose(bool) is empty, so neither path releases anything. Calling Dispose suppresses
		/// the finalizer.
		/// </summary>
		~SagePayWrapper()
		{
			Dispose(false);

		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion
	}
}
