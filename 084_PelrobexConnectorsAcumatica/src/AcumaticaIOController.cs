/*
 * Reads from and writes to the ERP REST API as an HTTP IO controller. The constructor transposes
 * the transform definition and builds an OAuth web behaviour from the system's connection string,
 * and the base class then carries out the HTTP transfer. Writes are wrapped with three optional
 * steps: a branch header, a merge that turns a resend into updates and deletions of existing
 * detail lines, and an attachment upload once the record is saved. Web service errors on read and
 * write are rethrown with the record type and the server's parsed error text. Disposing logs the
 * session out through AcumaticaHttpConnection.Logout.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOControllers;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using MediatR;

namespace Pelrobex.Connectors.Acumatica
{
    public class AcumaticaIOController : HttpIOControllerAdapter,IDisposable
    {
        private bool _disposed = false;
        /// <summary>
        /// Passed on every HTTP call this controller makes, including the logout on dispose.
        /// </summary>
        private string transformId = string.Empty;
        /// <summary>
        /// Transpose runs before the base constructor, so the base receives the rewritten
        /// definition. Read transforms go through ReadDataTransposer with a steppable flag, and all
        /// other transforms go through PushDataTransposer.
        /// </summary>
        public AcumaticaIOController(TransformDefinition tfmDef, bool designMode, SystemConnectorDTO system, ITransformAuditController auditController, IVbScriptEvaluatorFactory vbScriptFactory, IMediator mediator, HttpConnection connection) : base(Transpose(tfmDef, system), tfmDef.Options, vbScriptFactory, mediator, auditController, connection)
        {
            transformId = tfmDef.TransformId;
            WebserviceBehaviour = GetWebserviceBehaviour(system);
            CharacterEncoding = Encoding.UTF8.WebName;
        }

        /// <summary>
        /// Returns a new empty list on each access.
        /// </summary>
        public override List<string> ControllerFields => new List<string>();

        public override string FetchNextTextData()
        {
            try
            {
                return base.FetchNextTextData();
            }
            catch (WebserviceException<string> capturedEx)
            {
                // The original exception is replaced, not wrapped. The new one keeps the web
                // status and the response, but its message becomes the formatted read error
                // (record type and a line break) followed by the errors parsed from the response
                // body.
                var recordType = _tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
                var errors = ErrorResponseParser.GetErrors(capturedEx.Response.Value);
                var replaceWith = string.Format(AcumaticaRsrc.IO_CONTROLLER_READ_ERROR,
                    recordType,
                    Environment.NewLine) + errors;
                throw new WebserviceException<string>(replaceWith, capturedEx.WebStatus, capturedEx.Response);
            }
        }

        public override string WriteDataSet(string text, Pelrobex.Data.Transform.Transaction transaction)
        {
            // The branch header is applied only when the transaction both defines SYS.Branch and
            // has it set.
            var hasBranch = transaction.HasField("SYS.Branch") && transaction.IsFieldSet("SYS.Branch");
            var recordType = _tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            var updateOperation = _tfmDef.Options.GetProperty<eERPUpdateOperation>(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
            try
            {
                if (hasBranch)
                {
                    // RequestHeaders is shared by every write on this controller, which is why the
                    // finally block removes the header; without that, one transaction's branch
                    // would carry over to the next.
                    RequestHeaders["PX-CbApiBranch"] = transaction.GetValue<string>("SYS.Branch");
                }
                // Merging happens only for the implicit synchronise operation and only for record
                // types listed in EntitiesSupportsSync. KeyModel supplies the key field names used
                // to address the existing record.
                if (updateOperation == eERPUpdateOperation.eSynchroniseImplicit && Constants.EntitiesSupportsSync.Contains(recordType))
                {
                    var keys = Constants.KeyModel[recordType];
                    text = MergeUpdate(text, transaction, keys);
                }
                var result = base.WriteDataSet(text, transaction);

                // The upload runs after the record is written and takes its key from the server's
                // response rather than from the transaction. Attachment failures arrive as
                // AcumaticaAttachmentException, so they pass the web service catch below
                // unchanged.
                if (transaction.HasField("AttachmentFile") &&
                    Constants.EntitiesAttachments.Contains(recordType))
                {
                    var keys = Constants.KeyModel[recordType];
                    ProcessAttachment(result, transaction, keys);
                }
                return result;
            }
            catch (WebserviceException<string> capturedEx)
            {
                // This is the same rewrite as in FetchNextTextData, using the write error text
                // instead.
                var recordType2 = _tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
                var errors = ErrorResponseParser.GetErrors(capturedEx.Response.Value);
                var replaceWith = string.Format(AcumaticaRsrc.IO_CONTROLLER_WRITE_ERROR,
                    recordType2,
                    Environment.NewLine) + errors;
                throw new WebserviceException<string>(replaceWith, capturedEx.WebStatus, capturedEx.Response);
            }
            finally
            {
                if (hasBranch)
                {
                    RequestHeaders.Remove("PX-CbApiBranch");
                }
            }
            
        }


        /// <summary>
        /// Rewrites outgoing detail lines so that matched lines update existing ones by id and
        /// unmatched existing lines are deleted. The body is returned unchanged when a key field or
        /// the comparison field is unset, or when no record with the key exists yet.
        /// </summary>
        private string MergeUpdate(string data, Transaction transaction, string[] transactionKeys)
        {
            // Example: keys Type and OrderNbr set to SO and 000123 give the key SO|000123. If any
            // key field is missing or unset, the body is sent untouched.
            string transactionKey;
            if (!GenerateTransactionKey(transaction, transactionKeys, out transactionKey))
            {
                return data;
            }

            if (!transaction.HasField("UpdateComparisonField") || !transaction.IsFieldSet("UpdateComparisonField"))
            {
                return data; //skip the process 
            }

            var field = transaction.GetValue<string>("UpdateComparisonField");
            // Only the existing Details lines are fetched, each with just the comparison field;
            // for example, field InventoryID gives ?$expand=Details&$select=Details/InventoryID.
            var uri = Url + "/" + transactionKey + "?$expand=Details&$select=Details/" + field;
            // A NotFound response comes back as null rather than as an exception.
            var existingRecord = GetExistingRecord(uri, transactionKey);
            if (existingRecord == null)
            {
                return data; // no existing record to merge with, so the body is sent as new
            }

            try
            {
                var transactionData = JObject.Parse(data);
                var existingData = JObject.Parse(existingRecord.Value);

                // Both bodies are expected to hold a Details array. Any failure from here on,
                // including a missing array, surfaces as the sync merge error from the catch
                // below.
                var lines = (JArray)transactionData["Details"];
                var existingLines = (JArray)existingData["Details"];

                // Holds the ids of existing lines claimed by an incoming line; every other
                // existing line is marked for deletion further down.
                var updatedDoc = new HashSet<string>();
                foreach (JObject line in lines)
                {
                    // An incoming line without the comparison field stays a new line and claims no
                    // existing id.
                    if (!line.ContainsKey(field))
                    {
                        continue;
                    }
                    var subfield = line[field] as JObject;

                    if (TryGetFieldValue(subfield, out var comparisonValue) &&
                        FindDetail(existingLines, field, comparisonValue, "id", out var foundLineId))
                    {
                        updatedDoc.Add(foundLineId);

                        line.AddFirst(new JProperty("id", foundLineId));
                    }
                }

                foreach (JObject line in existingLines)
                {
                    var id = line.Value<string>("id");
                    if (updatedDoc.Contains(id))
                    {
                        continue;
                    }
                    // The delete entry carries only the id, so no other fields of the old line are
                    // sent.
                    var newLine = new JObject
                    {
                        {"id", id},
                        {"delete", true}
                    };
                    lines.Add(newLine);
                }

                return transactionData.ToString();
            }
            catch (Exception ex)
            {
                // Any parse or cast failure is reported with the record key and the underlying
                // message.
                throw new AcumaticaException(string.Format(AcumaticaRsrc.SYNC_MERGE_ERROR, transactionKey, Environment.NewLine, ex.Message));
            }
        }

        private IResponse<string> GetExistingRecord(string uri, string recordKey)
        {
            try
            {
                // Uses the controller's own behaviour and encoding, so this lookup is
                // authenticated the same way as the write that follows.
                return HttpConnection.Get(uri, WebserviceBehaviour, CharacterEncoding, "application/json", "application/json", null, transformId);
            }
            catch (WebserviceException<string> ex) when (ex.Response?.StatusCode == HttpStatusCode.NotFound)
            {
                // Only NotFound means there is no record yet. Any other failure, including other
                // HTTP errors, aborts the write with an AcumaticaException.
                return null;
            }
            catch (Exception ex)
            {
                throw new AcumaticaException(string.Format(AcumaticaRsrc.UNABLE_TO_RETRIEVE_EXISTING_OBJ, recordKey, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Scans the lines in order and returns the first one whose comparison field's value equals
        /// the given value by ordinal string comparison. When nothing matches, the out value is
        /// empty.
        /// </summary>
        private bool FindDetail(JArray details, string comparisonField, string comparisonValue, string returnField,
            out string matchedIdValue)
        {
            foreach (JObject line in details)
            {
                if (line.ContainsKey(comparisonField))
                {
                    // The comparison field is cast to JObject, so in each existing line it must be
                    // a wrapper object such as {"value": ...}.
                    var jobj = (JObject)line[comparisonField];
                    if (TryGetFieldValue(jobj, out var value))
                    {
                        if (value == comparisonValue)
                        {
                            matchedIdValue = line.Value<string>(returnField);
                            return true;
                        }
                    }
                }
            }
            matchedIdValue = String.Empty;
            return false;
        }

        /// <summary>
        /// Reads the value property of a field wrapper such as {"value": "A"}. A wrapper without
        /// that property reports false with an empty string.
        /// </summary>
        private static bool TryGetFieldValue(JObject jObject, out string value)
        {
            if (jObject.ContainsKey("value"))
            {
                value = jObject.Value<string>("value");
                return true;
            }
            else
            {
                value = string.Empty;
                return false;
            }
        }

        
        private void ProcessAttachment(string data, Transaction transaction, string[] transactionKeys)
        {
            // The key comes from the saved record's JSON, and key fields absent from the response
            // are skipped, so the key can have fewer parts than KeyModel lists.
            var transactionKey = GenerateTransactionKey(data, transactionKeys);
            (byte[] fileContents, string filePath) = GetFileContents(transaction, "AttachmentFile");
            // AttachmentFileOverride changes only the name used in the upload URL; the bytes still
            // come from the AttachmentFile field.
            if (transaction.HasField("AttachmentFileOverride") && transaction.IsFieldSet("AttachmentFileOverride"))
            {
                filePath = transaction.GetValue<string>("AttachmentFileOverride");
            }
            var fileName = Path.GetFileName(filePath);
            var comment = (transaction.HasField("AttachmentComment") && transaction.IsFieldSet("AttachmentComment"))
                ? transaction.GetValue<string>("AttachmentComment")
                : string.Empty;

            // Example: key SO|000123 and file invoice.pdf give Url/SO|000123/files/invoice.pdf.
            var url = Url + "/" + transactionKey + "/files/" + fileName;

            // The comment travels in the PX-CbFileComment header and is sent even when it is
            // empty.
            var headers = new Dictionary<string, string>
            {
                {"Content-Type", "application/octet-stream"},
                {"PX-CbFileComment", comment}
            };

            PostFile(transaction, url, fileContents, fileName, headers);
        }

        private static string GenerateTransactionKey(string resultData, string[] transactionKeys)
        {
            var key = string.Empty;
            var transaction = JObject.Parse(resultData);
            foreach (var jkey in transactionKeys)
            {
                var jvalue = (JObject)transaction[jkey];
                if (jvalue != null)
                {
                    if (jvalue.ContainsKey("value"))
                    {
                        // The separator is added only between values, so a single key produces no
                        // pipe.
                        key += key == string.Empty ? string.Empty : "|";
                        key += jvalue.Value<string>("value");
                    }
                }
            }
            return key;
        }

        private static bool GenerateTransactionKey(Transaction transaction, string[] transactionKeys, out string result)
        {
            var key = string.Empty;
            foreach (var tKey in transactionKeys)
            {
                if (!transaction.HasField(tKey) || !transaction.IsFieldSet(tKey))
                {
                    result = string.Empty;
                    return false;
                }

                key += key == string.Empty ? string.Empty : "|";
                key += transaction.GetValue<string>(tKey);
            }

            result = key;
            return true;
        }

        private void PostFile(Transaction transaction, string uri, byte[] fileContents, string fileName, Dictionary<string, string> headers)
        {
            try
            {
                // The file bytes are sent with PUT to the files URL.
                HttpConnection.Write(uri, WebserviceBehaviour, HttpVerb.ePut, fileContents, headers, transformId);
            }
            catch (Exception ex)
            {
                // Every upload failure, web service errors included, becomes
                // AcumaticaAttachmentException, so the web service catch in WriteDataSet does not
                // rewrite it.
                throw new AcumaticaAttachmentException(string.Format(AcumaticaRsrc.ATTACHMENT_POST_ERROR, fileName, Environment.NewLine, ex.Message));
            }
        }

        private (byte[], string) GetFileContents(Transaction transaction, string fieldName)
        {
            var filePath = string.Empty;
            try
            {
                // A binary AttachmentFile field holds the content itself, and its string value
                // serves only as the name. Any other field type is treated as a local file path.
                var fieldType = transaction.GetType(fieldName);
                if (fieldType == IntManFieldTypeEnum.eBinary)
                {
                    filePath = transaction.GetValue<string>("AttachmentFile");
                    return (transaction.GetBinaryValue(fieldName),filePath);
                }

                filePath = transaction.GetValue<string>("AttachmentFile");
                ExceptionExtensions.Check<AcumaticaAttachmentException>(File.Exists(filePath), string.Format(AcumaticaRsrc.ATTACHMENT_CANNOT_READ_FILE, filePath, "AttachmentFile"));
                return (File.ReadAllBytes(filePath), filePath);
            }
            catch(Exception ex)
            {
                // If reading the field failed before the path was assigned, the path in the
                // message is empty.
                throw new AcumaticaAttachmentException(string.Format(AcumaticaRsrc.ATTACHMENT_ERROR_READING_FILE, filePath, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Builds a new behaviour on each call. An empty endPointUrl uses the connection string's
        /// Url as it is, and any other value is swapped in for the endpoint name. Authentication is
        /// OAuth 2.0 with a password grant whose request settings are a placeholder template. Both
        /// ids derive from SystemId, so behaviours for the same system share them.
        /// </summary>
        internal static WebBehaviourDto GetWebserviceBehaviour(SystemConnectorDTO system, string endPointUrl = "")
        {
            return new WebBehaviourDto
            {
                BehaviourId = "Acumatica_" + system.SystemId,
                BaseUrl = endPointUrl != String.Empty ? GetEndpointUrl(system, endPointUrl) : ConnectionUrl(system),
                AuthenticationObject =
                    new OAuthDto
                    {
                        OAuthId = "Acumatica_" + system.SystemId,
                        UserAsBasic = false,
                        UserName = system.UserId,
                        Password = system.Password,
                        TokenRequestType = OAuthTokenRequestType.UrlEncoded,
                        ResponseMimeType = "application/json",
                        ConsumerKey = ClientId(system),
                        ConsumerSecret = ClientSecret(system),
                        TokenURL = TokenUrl(system),
                        TokenPath = "access_token",
                        AuthHeaderToken = "Authorization",
                        AuthenticatedPrefix = "Bearer %[token]",
                        TokenRequestSettings =
                            "client_id=%[client_id];client_secret=%[client_secret];username=%[user_name];password=%[password];scope=api;grant_type=password"
                    },
                Headers = new Dictionary<string, string> { { "Content-Type", "application/json" } },
                AuthenticationType = HttpAuthenticationType.eOAuth20,
                Trace = TraceEnabled(system),
                HttpThrottleType = HttpThrottle.eNone,
                PagingType = Paging.eNone
            };
        }

        private static string TokenUrl(SystemConnectorDTO system)
        {
            // Example: a self-hosted connection path /Tenant/entity/Default/... gives
            // Tenant/identity/connect/token on the same scheme, host and port. A hosted server, or
            // a path whose first segment is entity, drops the prefix.
            var url = ConnectionUrl(system);
            var uri = new Uri(url);
            var paths = uri.PathAndQuery.Split('/');
            var pathPart = GetPrivateHostedUrlPathPart(uri, paths) + "/identity/connect/token";
            var builder = new UriBuilder(uri.Scheme, uri.Host, uri.Port, pathPart);
            return builder.ToString();
        }
        internal static string LogoutUrl(string connectionUrl)
        {
            var uri = new Uri(connectionUrl);
            var paths = uri.PathAndQuery.Split('/');
            // Uses the same prefix rule as TokenUrl but ends in entity/auth/logout; the rest of
            // the input path and the query are dropped.
            var pathPart = GetPrivateHostedUrlPathPart(uri, paths) + "/entity/auth/logout";
            var builder = new UriBuilder(uri.Scheme, uri.Host, uri.Port, pathPart);
            return builder.ToString();
        }

        private static string GetEndpointUrl(SystemConnectorDTO system, string endPoint)
        {
            var url = ConnectionUrl(system);
            var uri = new Uri(url);
            // Replace swaps every occurrence of Default in the path and query; for example,
            // /entity/Default/20.200.001 with SOInvoices becomes /entity/SOInvoices/20.200.001.
            var connectionPath = uri.PathAndQuery.Replace("Default", endPoint);
            var builder = new UriBuilder(uri.Scheme, uri.Host, uri.Port, connectionPath);
            return builder.ToString();

        }

        private static string GetPrivateHostedUrlPathPart(Uri uri, string[] paths)
        {
            // PathAndQuery starts with a slash, so paths[0] is empty and paths[1] is the first
            // segment. A bare root path gives an empty first segment and therefore no prefix.
            return IsAcumaticaHosted(uri.Host) || paths[1].ToLowerInvariant() == "entity" ? String.Empty : paths[1];
        }

        private static bool IsAcumaticaHosted(string host) => host.ToLowerInvariant().EndsWith("acumatica.com");

        private static string ConnectionUrl(SystemConnectorDTO system) =>
            GetTokenFromConnectionString<string>("Url", system);
        private static string ClientId(SystemConnectorDTO system) =>
            GetTokenFromConnectionString<string>("ClientId", system);
        private static string ClientSecret(SystemConnectorDTO system) =>
            GetTokenFromConnectionString<string>("ClientSecret", system);
        private static string ConnectionString(SystemConnectorDTO system) =>
            GetTokenFromConnectionString<string>("Trace", system);
        private static bool TraceEnabled(SystemConnectorDTO system) =>
            GetTokenFromConnectionString<bool>("Trace", system);

        /// <summary>
        /// Every caller uses the default throwNoValue, so a blank connection string or a missing
        /// token throws with the system id and the token name.
        /// </summary>
        private static T GetTokenFromConnectionString<T>(string token, SystemConnectorDTO system,
            bool throwNoValue = true)
        {
            if (!string.IsNullOrWhiteSpace(system?.ConnectionString))
            {
                var testDecString = system.ConnectionString;
                var decryptedString = string.Empty;
                try
                {
                    decryptedString = Encryption.DecryptString(system.ConnectionString, string.Empty);
                }
                catch
                {
                    // ignored, this is to check if we can decrypt the string, if we can unable to, then the string is not encrypted.
                }
                // A string that fails to decrypt, or decrypts to empty, is parsed as plain text;
                // otherwise the decrypted text is parsed.
                if (!string.IsNullOrEmpty(decryptedString))
                {
                    testDecString = decryptedString;
                }
                var parsedString = ConnectionStringParser.ParseStringIntoTokens(testDecString);
                if (parsedString.TryGetValue(token, out var tokenValue))
                {
                    // Converts the token's text to T, for example Trace=true for TraceEnabled.
                    return Converter.ConvertTo<T>(tokenValue);
                }
            }
            if (throwNoValue)
            {
                throw new Exception(string.Format(AcumaticaRsrc.MISSING_CONNECTOR_OPTION, system?.SystemId, token ));
            }
            return default;
        }

        private static TransformDefinition Transpose(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO)
        {
            return tfmDef.TransformType == TransformTypes.eRead ? ReadDataTransposer.Transpose(tfmDef, ReadUrlGenerator.IsSteppableRequest(tfmDef), systemConnectorDTO) : PushDataTransposer.Transpose(tfmDef);
        }
        /// <summary>
        /// The flag makes the logout happen at most once per controller, and it is set whether or
        /// not disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    AcumaticaHttpConnection.Logout(HttpConnection, WebserviceBehaviour, transformId);
                }
                _disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
