/*
 * Sends XML requests to a remote accounting API and reads the XML replies. Each public query or
 * write method builds a request fragment, GetRequestBody wraps it with the session id, and
 * ProcessRequest posts it through GetResponse, loads the reply, raises any errormessage nodes
 * through CheckForException and returns the node at the XPath it was given. The first
 * GetRequestBody call fetches the session id, and the instance then reuses it. The connection,
 * gateway URL and system settings are static fields, so every instance reads whatever the latest
 * constructor stored. Failures surface as IntacctException, and most methods keep only the text
 * from "Error :" onward.
 */
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml;
using HttpVerb = Pelrobex.Resources.HttpVerb;

namespace Pelrobex.Connectors.Intacct
{
    public class IntacctProcessRequester : IIntacctProcessRequester
    {
        /// <summary>
        /// Static and shared by all instances: each constructor call replaces it, and GetResponse
        /// and GenerateFieldsQueryFromObjectDefinition on any instance use the value stored last.
        /// _url and _system follow the same rule.
        /// </summary>
        private static HttpConnection _htttpConnection;
        private static string _url;
        private readonly string _transformId;
        private static SystemConnectorDTO _system;
        /// <summary>
        /// Null until the first GetSessionId call. After that it is reused, so every later request
        /// from this instance carries the same session.
        /// </summary>
        private string _sessionId;
        /// <summary>
        /// Built once in the constructor. SetSessionId switches its Trace flag off for the session
        /// request and restores it afterwards.
        /// </summary>
        private WebBehaviourDto _webBehaviour;

        public IntacctProcessRequester(HttpConnection htttpConnection, SystemConnectorDTO system, string url, string transformId)
        {
            _htttpConnection = htttpConnection;
            _system = system;
            // Must stay after _system is assigned, because CreateWebBehaviourDto reads
            // _system.SystemId. BaseUrl is taken from _url, which is still the value left by any
            // earlier instance or null at this point, since _url is set on the next line.
            // The connection string's Url (Constants.CONNECT_STR_URL), where given, names the gateway instead of the default.
            var connectionUrl = GetFieldFromConnectionString(system, Constants.CONNECT_STR_URL);
            // For example, a connection string with a Url entry sends every request to that
            // address and ignores the url argument. A missing entry, or a connection string that
            // fails to parse, gives an empty string, so the argument is used.
            _url = string.IsNullOrEmpty(connectionUrl) ? url : connectionUrl;
            _webBehaviour = CreateWebBehaviourDto(system);
            // Passed unchanged to HttpConnection.Write with every request.
            _transformId = transformId;
        }

        public WebBehaviourDto WebBehaviour => _webBehaviour;

        public string GetSessionId()
        {
            // The session request runs only here, on first use, so building any request body can
            // cost one extra round trip.
            if (_sessionId == null)
            {
                SetSessionId();
            }
            return _sessionId;
        }

        public XmlNode GetObjectList()
        {
            try
            {
                // The wildcard object asks for the list of every object, and the data node holding
                // that list is returned.
                var body = GetRequestBody("<inspect><object>*</object></inspect>");
                return ProcessRequest(body, "/response/operation/result/data");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;

                // Keeps only the tail from the marker. For example, "Request failed. Error : bad
                // key" becomes "Error : bad key". A message without the marker is kept whole.
                if (ex.Message.Contains("Error :"))
                {
                    errorMessage = ex.Message.Substring(ex.Message.IndexOf("Error :"));
                }
                // Errors that are already IntacctException, including those raised by
                // CheckForException, are also caught here and wrapped again with this method's
                // message.
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GETOBJECTLIST_ERROR, Environment.NewLine, errorMessage));
            }
        }

        public XmlNode GetObjectDefinition(string objectName, string transactionType)
        {
            try
            {
                // Translated before the query is built, so the error message at the end of the
                // method also shows the translated name.
                objectName = TranslateObjectName(objectName);
                // Both values are placed into the XML as given, so they must already be valid XML
                // text. A non-empty transactionType adds a docparid element that narrows the
                // lookup to that document type.
                var query = string.IsNullOrEmpty(transactionType)
                ? "<lookup><object>" + objectName + "</object></lookup>"
                : "<lookup><object>" + objectName + "</object><docparid>" + transactionType + "</docparid></lookup>";
                var body = GetRequestBody(query);

                return ProcessRequest(body, "/response/operation/result/data/Type/Fields");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;

                if (ex.Message.Contains("Error :"))
                {
                    errorMessage = ex.Message.Substring(ex.Message.IndexOf("Error :"));
                }
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GETOBJECTDEFINITION_ERROR, objectName, Environment.NewLine, errorMessage));
            }
        }

        public XmlNode GetSubTotalTemplate(string importId, string subTotalTemplateKey)
        {
            try
            {

            // An empty key returns null before importId is checked, so a null importId with no key
            // returns null without sending any request.
            if (string.IsNullOrEmpty(subTotalTemplateKey))
            {
                return null;
            }

            if (string.IsNullOrEmpty(importId))
            {
                // Thrown inside the try block, so the catch below wraps it again in the
                // subtotal-template error.
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_IMPORTID_NULL_EXCEPTION, "Get SubTotalTemplate", Environment.NewLine));
            }

            string query = string.Empty;
            EntityDescriptor descritor = EntityDescriptor.Parse(importId);

            // Only sales and purchase documents have a detail object here. Any other entity gets
            // an empty name and triggers the exception below.
            var subTotalTemplateObject = descritor.Entity == "SODOCUMENT" ? "SOSUBTOTALTEMPLATEDETAIL" :
                                         descritor.Entity == "PODOCUMENT" ? "POSUBTOTALTEMPLATEDETAIL" : string.Empty;

            if (string.IsNullOrEmpty(subTotalTemplateObject))
            {
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_SUBTOTALTEMPLATE_OBJECT_MISSING, descritor.Entity, Environment.NewLine));
            }
            // Asks for the DESCRIPTION and AMT_PERC of every detail row whose TEMPLATEKEY equals
            // the key. The key is inserted without escaping.
            query = "<query><object>" + subTotalTemplateObject + "</object>" +
                    "<select>" +
                    "<field>DESCRIPTION</field>" +
                    "<field>AMT_PERC</field>" +
                    "</select>" +
                    "<filter>" +
                    "<equalto><field>TEMPLATEKEY</field><value>" + subTotalTemplateKey + "</value></equalto>" +
                    "</filter>" +
                    "</query>";

            var body = GetRequestBody(query);
            
            return ProcessRequest(body, "/response/operation/result/data");
            }
            catch(Exception ex)
            {
                var errorMessage = ex.Message;

                if (ex.Message.Contains("Error :"))
                {
                    errorMessage = ex.Message.Substring(ex.Message.IndexOf("Error :"));
                }
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GETSUBTOTALTEMPLATE_ERROR, Environment.NewLine, errorMessage));
            }
        }

        public string WriteData(string xmlBody, TransformDefinition tfmDef, eERPUpdateOperation updateOp)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlBody);
                var xmlHelper = new XmlHelper();
                xmlHelper.XmlDocument = xmlDoc;

                // The entity from the transaction-type option is used twice: as the element name
                // looked up in xmlBody and as the object named in the existence check.
                EntityDescriptor desc = EntityDescriptor.Parse(tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT));
                var importType = desc.Entity.Trim();
                var resultXpath = "/response/operation/result";
                // SODocument wont go in function tag.  Update or Create it uses the same wrapper.
                if (importType != "SODOCUMENT")
                {
                    // Defaults to writefunction. For eUpdateInsert it switches to updatefunction
                    // when the record is found. For example, with writefunction "create",
                    // updatefunction "update" and a match, the body becomes <update>…</update>.
                    string writeFunction = tfmDef.Options.GetProperty("writefunction");
                    if (updateOp == eERPUpdateOperation.eUpdateInsert)
                    {
                        var exists = CheckDataExist(tfmDef, xmlHelper, importType);
                        if (exists)
                        {
                            writeFunction = tfmDef.Options.GetProperty("updatefunction");
                            resultXpath = "/response/operation/result";
                        }
                    }

                    // Convert.ToBoolean gives false for a missing (null) option and throws for
                    // text such as "yes", which the catch below wraps. If it is true, only the
                    // element's children go inside the function tag; if false, the element itself
                    // goes inside, so <VENDOR><NAME>x</NAME></VENDOR> is sent as
                    // <create><VENDOR>…</VENDOR></create>.
                    var isLegacyFunction = Convert.ToBoolean(tfmDef.Options.GetProperty("islegacyfunction"));
                    var bodyContent = isLegacyFunction ? xmlHelper.GetNode(importType).InnerXml :
                                                         xmlHelper.GetNode(importType).OuterXml;
                    xmlBody = GenerateTransactionFunction(bodyContent, writeFunction);
                }
                else
                {
                    // ChildNodes[1] is the second top-level node, so this path needs xmlBody to
                    // have one node, such as an XML declaration, ahead of the element it sends.
                    xmlBody = xmlHelper.XmlDocument.ChildNodes[1].OuterXml;
                }
                
                var response = ProcessRequest(GetRequestBody(xmlBody), resultXpath);
                // A missing result node gives an empty string, not null.
                return response?.OuterXml ?? string.Empty;
            }
            catch (Exception ex)
            {
                // Every failure, including an IntacctException from deeper calls, is reported
                // through the general error message.
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GENERAL_ERROR, Environment.NewLine, ex.Message));
            }
        }

        private void SetSessionId()
        {
            //Disable trace for session Id Body
            var traceState = WebBehaviour.Trace;
            // The session request carries the user id, company and password. The finally block
            // puts the caller's Trace setting back even when the request fails.
            try
            {
                WebBehaviour.Trace = false;
                // Empty when the connection string has no Location entry, and an empty value
                // produces the request without a locationid.
                var locationId = GetLocation(_system);
                var resultPath = "/response/operation/result/data/api/sessionid";

                // The session body is built without going through GetRequestBody, so this request
                // does not call GetSessionId again and cannot recurse.
                _sessionId = XmlHelper.GetNodeValue(ProcessRequest(GetSessionRequestBody(locationId), resultPath));

            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message.Contains("Error :") ? ex.Message.Substring(ex.Message.IndexOf("Error :")) : ex.Message;
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_SESSIONID_ERROR, Environment.NewLine, errorMessage));

            }
            finally
            {
                WebBehaviour.Trace = traceState;
            }
        }

        /// <summary>
        ///     The before process request, needs to check if an object exists or not.  
        ///     If it does exist we will proceed with an Update.
        /// </summary>
        private bool CheckDataExist(TransformDefinition tfmDef, XmlHelper xmlHelper, string importId)
        {
            try
            {
                // The option is a comma-separated list of field names. Each name is looked up as
                // importId/name in the record, and the first one present wins. For example, with
                // "VENDORID,NAME" and no VENDORID element, the value of NAME is used. A missing
                // option makes Split fail, and the catch reports that failure.
                var fieldsCheck = tfmDef.Options.GetProperty("datacheckfield");
                //this getFirst is a shortand if, found xmlNode first with the value, if non then no value so first will be return NULL;
                var allNonNullValues = fieldsCheck.Split(',').Select(checkField => xmlHelper.GetNode(importId + "/" + checkField)).Where(node => node != null);
                var firstNode = allNonNullValues.FirstOrDefault();
                if (firstNode == null)
                {
                    return false;
                }
                // Only the value is passed to the template, together with the object name. The
                // field name it came from is not sent.
                var readByNameRequestBody = string.Format(IntactXMLBodyTemplates.READBYNAMETEMPLATE, importId, XmlHelper.GetNodeValue(firstNode));
                var operationNode = ProcessRequest(GetRequestBody(readByNameRequestBody), "/response/operation/result/data");
                var attriubteHelper = new AttributeHelper(operationNode);

                // A reply without a count attribute counts as no match, as does a count of 0. Any
                // count above 0 makes WriteData use the update function.
                if (!attriubteHelper.HasAttribute("count"))
                {
                    return false;
                }

                var dataFieldNumber = Convert.ToInt32(attriubteHelper.AttributeByName("count"));

                return dataFieldNumber > 0;



            }
            catch (Exception ex)
            {
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_CHECKDATAEXIST_ERROR, Environment.NewLine, ex.Message));
            }
        }

        public XmlNode ProcessRequest(string body, string returnPath)
        {
            try
            {
                var response = GetResponse(body);

                var resultDoc = new XmlDocument();
                // A reply body that is not well-formed XML throws here and becomes a
                // RESPONSE_ERROR below.
                resultDoc.LoadXml(response.Value);
                var resultHelper = new XmlHelper();
                resultHelper.XmlDocument = resultDoc;

                // Just in case the service did not throw an error.
                CheckForException(resultHelper);

                return resultHelper.GetNode(returnPath);
            }
            catch (Exception ex) when (!(ex is IntacctException))
            {
                throw new IntacctException(string.Format(IntacctRsrc.RESPONSE_ERROR, ex.Message));
            }
        }

        public static void CheckForException(XmlHelper resultHelper)
        {
            var operationError = resultHelper.GetNode("/response/operation/errormessage");
            var responseError = resultHelper.GetNode("/response/errormessage");
            var fieldError = resultHelper.GetNode("/response/operation/result/errormessage");

            // Errors are joined in this order: result-level first, then operation-level, then
            // response-level. Any non-empty text throws.
            var errorText = fieldError != null ? GetErrorTextFromNode(fieldError) : string.Empty;

            if (operationError != null)
            {
                errorText += GetErrorTextFromNode(operationError);
            }

            if (responseError != null)
            {
                errorText += GetErrorTextFromNode(responseError);
            }

            if (!string.IsNullOrEmpty(errorText))
            {
                throw new IntacctException(errorText);
            }
        }

        public string GetRequestBody(string query)
        {
            // The session id fills the template's fourth slot and the query its fifth.
            // GetSessionId runs before the template is filled.
            return string.Format(IntactXMLBodyTemplates.BODYTEMPLATE,
                                "SENDER_ID_PLACEHOLDER",
                                "SENDER_PASSWORD_PLACEHOLDER",
                                "CONTROL_ID_PLACEHOLDER",
                                GetSessionId(),
                                query);
        }

        private string GenerateTransactionFunction(string body, string functionName)
        {
            // The function name comes from the transform options and is not checked. An empty name
            // gives "<>body</>".
            return "<" + functionName + ">" + body + "</" + functionName + ">";
        }

        private string GetSessionRequestBody(string locationId)
        {
            string requestBody;

            // With a location, the session call becomes
            // <getAPISession><locationid>X</locationid></getAPISession>; without one it is the
            // self-closing form. The credentials come from the shared static _system.
            if (locationId != string.Empty)
            {
                var locationStringMarker = "<locationid>" + locationId + "</locationid>";

                requestBody = string.Format(IntactXMLBodyTemplates.SESSIONBODYTEMPLATE,
                                                "SENDER_ID_PLACEHOLDER",
                                                "SENDER_PASSWORD_PLACEHOLDER",
                                                "CONTROL_ID_PLACEHOLDER",
                                                _system.UserId,
                                                _system.Company,
                                                _system.Password,
                                                "<getAPISession>"+locationStringMarker+"</getAPISession> ");
            }
            else
                requestBody = string.Format(IntactXMLBodyTemplates.SESSIONBODYTEMPLATE,
                                                "SENDER_ID_PLACEHOLDER",
                                                "SENDER_PASSWORD_PLACEHOLDER",
                                                "CONTROL_ID_PLACEHOLDER",
                                                _system.UserId,
                                                _system.Company,
                                                _system.Password,
                                                "<getAPISession />");
            return requestBody;
        }

        public IResponse<string> GetResponse(string body)
        {
            // Only the length is logged, and a null body is logged as 0.
            Trace.WriteLine("Intacct Request Body length: " + (body?.Length ?? 0));
            // Every call is a UTF-8 XML POST to the shared _url, with no extra headers, tagged
            // with this instance's transform id.
            var resp = _htttpConnection.Write(_url,
                                              WebBehaviour,
                                              HttpVerb.ePost,
                                              body,
                                              Encoding.UTF8.WebName,
                                              "application/xml",
                                              "application/xml",
                                              new Dictionary<string, string>(),
                                              _transformId);
            return resp;
        }

        /// <summary>
        /// Creates a webbehaviour dto. Used for to avoid having to modify base code/build long in a base class for other products.
        /// </summary>
        public WebBehaviourDto CreateWebBehaviourDto(SystemConnectorDTO systemConnector)
        {
            // The two paths point at the offset and pagesize elements inside a query request.
            // Paging starts at 0 and moves 100 records at a time. The settings are stored as JSON
            // in PageSettings.
            var pagingConfig = new PagingSettings
            {
                PagePath = "/request/operation/content/function/query/offset",
                PageStart = 0,
                PageIncrement = 100,
                PageIncrementPath = "/request/operation/content/function/query/pagesize"
            };
            return new WebBehaviourDto
            {
                BaseUrl = _url,
                BehaviourId = "Intacct_-" + _system.SystemId,
                AuthenticationType = HttpAuthenticationType.eNone,
                PagingType = Paging.eXmlBody,
                PageSettings = JSONConverter.SerializeObject(pagingConfig),
                Trace = TraceEnabled(systemConnector)
            };
        }

        public string GenerateFieldsQueryFromObjectDefinition(EntityDescriptor entityDescriptor)
        {
            // Fetched through IntacctMetaDataFieldsProcessor rather than ProcessRequest, using the
            // shared system, connection and this instance's transform id.
            var obj = IntacctMetaDataFieldsProcessor.GetObjectDefinition(_system, entityDescriptor, _htttpConnection, _transformId);
            StringBuilder queryView = new StringBuilder();

            foreach (XmlNode objMetadata in obj.ChildNodes)
            {
                foreach (XmlNode objMetaField in objMetadata.ChildNodes)
                {
                    // Only grandchildren named ID contribute. Two such fields with IDs A and B
                    // give "<field>A</field><field>B</field>", and none gives an empty string.
                    if(objMetaField.Name == "ID")
                    queryView.Append("<field>" + objMetaField.InnerText +"</field>");
                }
            }

            return queryView.ToString();
        }
        public XmlNode GetSubTotalParams(string importId)
        {
            EntityDescriptor descritor = EntityDescriptor.Parse(importId);
            string query= string.Empty;

            // Sales and purchase documents use their own parameter object, filtered on DOCID by
            // the descriptor's DocPairId.
            if (descritor.Entity == "SODOCUMENT")
            {
                query = "<query><object>SODOCUMENTPARAMS</object>" +
                        "<select>" +
                            "<field>SUBTOTALTEMPLATE</field>" +
                            "<field>SUBTOTALTEMPLATEKEY</field>" +
                        "</select>" +
                        "<filter>" +
                            "<equalto><field>DOCID</field><value>"+ descritor.DocPairId + "</value></equalto>" +
                        "</filter>" +
                        "</query>";
            }

            if (descritor.Entity == "PODOCUMENT")
            {
                query = "<query><object>PODOCUMENTPARAMS</object>" +
                        "<select>" +
                            "<field>SUBTOTALTEMPLATE</field>" +
                            "<field>SUBTOTALTEMPLATEKEY</field>" +
                        "</select>" +
                        "<filter>" +
                            "<equalto><field>DOCID</field><value>" + descritor.DocPairId + "</value></equalto>" +
                        "</filter>" +
                        "</query>";
            }

            var body = GetRequestBody(query);
            // There is no catch here. Failures reach the caller, such as GetSubTotalTemplateKey,
            // which wraps them.
            var objectList = ProcessRequest(body, "/response/operation/result/data");

            return objectList;
        }
        private string GenerateWriteFieldsTemplate(TransformDefinition tfmDef)
        {
            string returnString = string.Empty;

            // Emits an empty element pair for each top-record field, in definition order. For
            // example, fields A and B give "<A></A><B></B>".
            foreach (var field in tfmDef.TopRecordDefinition)
            {
                var currentField = field.Name;
                returnString += "<" + currentField + ">" + "</" + currentField + ">";
            }

            return returnString;
        }
        private static string GenerateWriteData(Transaction transaction, TransformDefinition tfmDef)
        {
            string returnString = string.Empty;
            foreach (var field in tfmDef.TopRecordDefinition)
            {
                var currentField = field.Name;

                // Values are written with ToString and are not escaped, so the field order and
                // names follow TopRecordDefinition.
                string currentData = transaction.GetValue(currentField).ToString();
                returnString += "<" + currentField + ">" + currentData + "</" + currentField + ">";
            }
            return returnString;
        }
        private static bool TraceEnabled(SystemConnectorDTO system)
        {
            try
            {
                var value = GetFieldFromConnectionString(system, "Trace");

                // A value that Converter.ConvertTo rejects with a FormatException counts as false.
                return value != null ? Converter.ConvertTo<bool>(value) : false;
            }
            catch (FormatException)
            {
                return false;
            }
        }
        private static string GetLocation(SystemConnectorDTO system)
        {
            try
            {
                // GetFieldFromConnectionString catches its own exceptions, so this normally gets
                // an empty string, not an exception, when Location is missing.
                return GetFieldFromConnectionString(system, "Location");
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }
        private static string GetFieldFromConnectionString(SystemConnectorDTO system, string fieldId)
        {
            var connectionString = system.ConnectionString;
            try
            {
                // The whole connection string is parsed again on each call. A missing key, or any
                // parse exception, gives an empty string rather than null.
                var connstringMap = ConnectionStringParser.ParseStringIntoTokens(connectionString);
                if (connstringMap.ContainsKey(fieldId))
                {
                    return connstringMap[fieldId];
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        private static string GetErrorTextFromNode(XmlNode fieldErrorNode)
        {
            if (fieldErrorNode == null)
            {
                return string.Empty;
            }

            var errorText = string.Empty;
            // Each child is one error entry. Its errorno, description and description2 are joined,
            // and each entry is formatted and appended.
            foreach (XmlNode errorNode in fieldErrorNode.ChildNodes)
            {
                var errorNo = string.Empty;
                var errNoNode = errorNode.SelectSingleNode("errorno");
                errorNo = errNoNode != null ? XmlHelper.GetNodeValue(errNoNode) : string.Empty;

                var descriptionNode = errorNode.SelectSingleNode("description");
                var description = descriptionNode != null ? XmlHelper.GetNodeValue(descriptionNode) : string.Empty;

                // A newline goes in only between two non-empty parts. For example, errorno "BL01",
                // an empty description and description2 "Missing" give "BL01", a newline, then
                // "Missing". If all three are empty, an empty string is formatted.
                if (!String.IsNullOrEmpty(errorNo) && !string.IsNullOrEmpty(description))
                {
                    errorNo += Environment.NewLine;
                }
                errorNo = errorNo + description;

                var description2Node = errorNode.SelectSingleNode("description2");
                var description2 = description2Node != null ? XmlHelper.GetNodeValue(description2Node) : string.Empty;

                if (!String.IsNullOrEmpty(errorNo) && !string.IsNullOrEmpty(description2))
                {
                    errorNo += Environment.NewLine;
                }

                errorNo = errorNo + description2;
                errorText += string.Format(IntacctRsrc.TRANSACTION_FIELD_ERROR, errorNo);
            }
            return errorText;
        }

        public string GetSubTotalTemplateKey(string importId)
        {
            try
            {
                XmlNode subTotalTempateNode = GetSubTotalParams(importId);
                var subTotalTemplateKey = string.Empty;
                foreach (XmlNode subTotalNode in subTotalTempateNode.ChildNodes)
                {
                    foreach (XmlNode subTotalList in subTotalNode.ChildNodes)
                    {
                        // If several rows carry a key, the last one read wins.
                        if (subTotalList.Name == "SUBTOTALTEMPLATEKEY")
                            subTotalTemplateKey = subTotalList.InnerText;

                    }
                }
                // Null rather than empty, and GetSubTotalTemplate treats that as having no
                // template, returning null without another request.
                if (subTotalTemplateKey == string.Empty)
                    return null;

                return subTotalTemplateKey;
            }
            catch(Exception ex)
            {
                var errorMessage = ex.Message;

                if (ex.Message.Contains("Error :"))
                {
                    errorMessage = ex.Message.Substring(ex.Message.IndexOf("Error :"));
                }
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GETSUBTOTALTEMPLATE_ERROR, Environment.NewLine, errorMessage));
            }
        }
        private string TranslateObjectName(string name)
        {
            // Matching is case-sensitive. Both listed names map to SODOCUMENTENTRY, and any other
            // name passes through unchanged.
            switch (name)
            {
                case "potranssitems":
                    return "SODOCUMENTENTRY";
                case "sotransitems":
                    return "SODOCUMENTENTRY";
                default:
                    return name;
            }
        }
    }
}
