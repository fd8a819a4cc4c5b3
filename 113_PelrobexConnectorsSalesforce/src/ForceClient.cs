/*
 * Builds Salesforce REST URLs for one connected system and sends them through the inherited Get,
 * Post, Patch and Delete calls, taking the instance URL from AuthToken. For reads, GetParentFields
 * and GenerateChildSelectString collect the top record's and the child records' fields into a SOQL
 * SELECT. GetQueryURL then picks the query shape, caps it in design mode, checks its length and
 * URL-encodes it into the query path. Lookup runs a query that must match at most one record, and
 * ParseLookupResult turns that match into field values in select order. Writes and describes build
 * sobjects paths, and FormatUrl fills each versioned URL from one resource format.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Pelrobex.JobDefinition;
using System.Diagnostics;
using Pelrobex.Connectors.Salesforce.Model.OAuth;
using System.Web;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Utils.DTO;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Salesforce
{
    public class ForceClient : BaseClient, IForceClient
    {
        /// <summary>
        /// Version passed to FormatUrl for every versioned URL; GetSpecificObject and PostComposite
        /// write the same version directly into their own format strings.
        /// </summary>
        private const string API_VERSION = "v41.0";

        private const string QUERY = "query?q={0}";
        private const string RECORD_NODE = "records";
        private const string SELECT_FIELDS = "SELECT {0} FROM {1}";
        private const string SELECT_FIELDS_WHERE = "SELECT {0} FROM {1} WHERE {2}";
        private const string SELECT_LIMIT = "{0} LIMIT {1}";

        private const string SELECT_FIELDS_WITH_CHILDREN = "SELECT {0}, {1} FROM {2}";
        private const string SELECT_FIELDS_WHERE_WITH_CHILDREN = "SELECT {0}, {1} FROM {2} WHERE {3}";
        private const string SELECT_CHILDREN_FIELDS = "SELECT {0} {1} FROM {2}";
        private const string SELECT_CHILDREN_FIELDS_WHERE = "SELECT {0} {1} FROM {2} WHERE {3}";
        private const string SELECT_WHERE_ID_EQUAL = "SELECT {0} FROM {1} WHERE Id = '{2}'";

        private const string OBJECT_SUFFIX = "sobjects/{0}";
        private const string OBJECT_SUFFIX_WITH_ID = "sobjects/{0}/{1}";
        private const string OBJECT_SUFFIX_WITH_EXTERNAL_ID = "sobjects/{0}/{1}/{2}";
        private const string OBJECT_SUFFIX_DESCRIBE = "sobjects/{0}/describe";
        private const string RECENT_SUFFIX = "recent/?limit={0}";
        private const string SOBJECTS = "sobjects";

        /// <summary>
        /// Row cap appended as a LIMIT clause in design mode, so a designer preview asks for at
        /// most 32 records.
        /// </summary>
        private const string DESIGNER_LIMIT = "32";

        /// <summary>
        /// Turns the raw describe JSON into the reduced description that Describe returns.
        /// </summary>
        private DescriptionResponseParser _parser;

        public ForceClient(SystemConnectorDTO system) : base(system)
        {
            Trace.Initialise(system);
            _parser = new DescriptionResponseParser();
        }

        public string GetObject(TransformDefinition tfmDef, bool designMode)
        {
            string url = GetQueryURL(tfmDef, designMode);
            return Get(url);
        }

        /// <summary>
        /// Builds the record URL directly rather than through FormatUrl; type and id go into the
        /// path without escaping.
        /// </summary>
        public string GetSpecificObject(string type, string id)
        {
            string url = "{0}/services/data/v41.0/sobjects/{1}/{2}";
            url = string.Format(url, AuthToken.instance_url, type, id);
            return Get(url);
        }
        /// <summary>
        /// The page path is joined to the instance URL with no separator added, so it must already
        /// begin with the path separator, as a relative next-page link does.
        /// </summary>
        public string GetNextPage(string nextPageURL)
        {
            string url = "{0}{1}";
            url = string.Format(url, AuthToken.instance_url, nextPageURL);
            return Get(url);
        }

        public string PostComposite(string body)
        {
            try
            {
                string url = "{0}/services/data/v41.0/composite/";
                string resultsUrl = string.Format(url, AuthToken.instance_url);
                string response = Post(resultsUrl, body);

                return response;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Example: select [Id, Name], from Account, where "Name = 'Acme'" gives "SELECT Id, Name
        /// FROM Account WHERE Name = 'Acme'". The where text is inserted verbatim, so it must
        /// already be valid SOQL.
        /// </summary>
        public List<string> Lookup(List<string> select, string from, string where, string value, bool required)
        {
            string selectCSV = string.Join(", ", select.Select(s => s).ToList());
            string query = string.Format(SELECT_FIELDS_WHERE, selectCSV, from, where);
            query = HttpUtility.UrlEncode(query, Encoding.UTF8);
            string path = string.Format(QUERY, query);
            string url = FormatUrl(AuthToken.instance_url, API_VERSION, path);
            string response = Get(url);
            return ParseLookupResult(response, select, from, where, required);
        }

        public string PostTree(string objectName, string data)
        {
            // Posts the data unchanged to the composite tree endpoint for the named object.
            string api = string.Format("composite/tree/{0}", objectName);
            string url = FormatUrl(AuthToken.instance_url, API_VERSION, api);
            return Post(url, data);
        }

        public string Create(string objectName, object data)
        {
            string api = string.Format(OBJECT_SUFFIX, objectName);
            string url = FormatUrl(AuthToken.instance_url, API_VERSION, api);
            // The body is the object's ToString text, so the caller must pass something whose
            // ToString is the JSON payload; a JObject, for instance, gives its JSON.
            return Post(url, data.ToString());
        }

        public SuccessResponse CreateWithExternalId(string objectName,  object content, string fieldName, string objectId)
        {
            // Escaping keeps an external id that holds characters such as '/' or spaces inside a
            // single path segment; the object and field names go in unescaped.
            objectId = Uri.EscapeDataString(objectId);
            string path = string.Format(OBJECT_SUFFIX_WITH_EXTERNAL_ID, objectName, fieldName, objectId);
            
            string url = FormatUrl(AuthToken.instance_url, API_VERSION, path);
            return Patch(url, content);
        }

        public SuccessResponse Update(string objectName, string recordId, object content)
        {
            // Sends the content as a PATCH to the record's own path, addressed by its Salesforce
            // Id rather than an external id.
            string path = string.Format(OBJECT_SUFFIX_WITH_ID, objectName, recordId);
            string url = FormatUrl(AuthToken.instance_url, API_VERSION, path);
            return Patch(url, content);
        }

        public bool Delete(string objectName, string recordId)
        {
            string path = string.Format(OBJECT_SUFFIX_WITH_ID, objectName, recordId);
            string url = FormatUrl(AuthToken.instance_url, API_VERSION, path);
            return Delete(url);
        }

        public IList<T> GetObjects<T>()
        {
            // Only the sobjects array of the response is deserialized into T. If the response has
            // no such property, the value is null and the ToString call throws.
            string url = FormatUrl(AuthToken.instance_url, API_VERSION, SOBJECTS);
            string response = Get(url);
            JObject data = JObject.Parse(response);
            var list = data.GetValue(SOBJECTS);
            return JsonConvert.DeserializeObject<IList<T>>(list.ToString());
        }

        public DescribeSObjectResultSmall Describe(string objectName)
        {
            string path = string.Format(OBJECT_SUFFIX_DESCRIBE, objectName);

            string url = FormatUrl(AuthToken.instance_url, API_VERSION, path);
            string response = Get(url);

            return _parser.ParseDescription(response);
        }

        public string GetQueryURL(TransformDefinition tfmDef, bool designMode)
        {
            // The queried object comes from the transform's type option. The where option may be
            // absent, and when present it is copied verbatim into the WHERE clause.
            string fromSObject = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            string where = string.Empty;
            if (tfmDef.Options.HasProperty(SFContants.READER_OPTION_WHERE))
            {
                where = tfmDef.Options.GetProperty(SFContants.READER_OPTION_WHERE);
            }
            string parentFields = GetParentFields(tfmDef.TopRecordDefinition);
            string childFields = GenerateChildSelectString(tfmDef.TopRecordDefinition.ChildrenRecords);
            string selectString = string.Empty;
            // Example: parent fields "Id, Name", child fields "(SELECT Id FROM Contacts)" and from
            // Account, with no where, give "SELECT Id, Name, (SELECT Id FROM Contacts) FROM
            // Account".
            if (string.IsNullOrWhiteSpace(childFields))
            {
                if (string.IsNullOrWhiteSpace(where))
                {
                    selectString = string.Format(SELECT_FIELDS, parentFields, fromSObject);
                }
                else
                {
                    selectString = string.Format(SELECT_FIELDS_WHERE, parentFields, fromSObject, where);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(where))
                {
                    selectString = string.Format(SELECT_FIELDS_WITH_CHILDREN, parentFields, childFields, fromSObject);

                }
                else
                {
                    selectString = string.Format(SELECT_FIELDS_WHERE_WITH_CHILDREN, parentFields, childFields, fromSObject, where);

                }
            }

            if (designMode)
            {
                // LIMIT is appended after any WHERE, so "SELECT Id FROM Account" becomes "SELECT
                // Id FROM Account LIMIT 32".
                selectString = string.Format(SELECT_LIMIT, selectString, DESIGNER_LIMIT);
            }

            // The 10000-character check measures the raw query before encoding, so the final URL
            // can be longer than this.
            if (selectString.Length > 10000)
            {
                throw new SalesforceException(string.Format(SalesforceRsrc.EXCEPTION_QUERY_LENGTH, selectString.Length, 10000), "", "");
            }

            // As in Lookup, the query is URL-encoded before it goes into the URL.
            string path = string.Format(QUERY, HttpUtility.UrlEncode(selectString, Encoding.UTF8));

            string suffix = FormatUrl(AuthToken.instance_url, API_VERSION, path);

            return suffix;
        }

        private List<string> ParseLookupResult(string response, List<string> fields, string from, string where, bool required)
        {
            JObject data = JObject.Parse(response);
            // totalSize gives the match count, and that count alone decides between the empty,
            // error and single-record paths below.
            int numRecords = (int)data["totalSize"];
            List<string> result = new List<string>();
            if (numRecords == 0)
            {
                if (required)
                {
                    throw new SalesforceException(string.Format(SalesforceRsrc.EXCEPTION_LOOKUP_RESULT_REQUIRED, from, where),"","");
                }

                // With no match and required false, the result holds one empty string, whatever
                // number of fields was requested.
                result.Add(string.Empty);
                return result;

            }
            // More than one match is an error, because a lookup has to resolve to exactly one
            // record.
            if (numRecords > 1) throw new SalesforceException(string.Format(SalesforceRsrc.EXCEPTION_LOOKUP_RESULT_SIZE_ERROR, numRecords, from, where),"","");

            foreach (string field in fields)
            {
                // Each field is read by its exact name from the first record and cast to string; a
                // field missing from the record leaves null in its slot.
                string value = (string)data[RECORD_NODE][0][field];
                result.Add(value);
            }

            return result;

        }
        private string FormatUrl(string instanceUrl, string apiVersion, string suffix)
        {
            // The resource format is filled in the order instance URL, API version, then path
            // suffix.
            string url = SalesforceRsrc.REST_SERVICE_URL;

            url = string.Format(url, instanceUrl, apiVersion, suffix);

            return url;
        }

        private string GetParentFields(TransformRecordDefinition parentRecordDef)
        {
            if (parentRecordDef == null) throw new ArgumentNullException("parentRecordDef");
            List<string> fieldIds = GetImportedFields(parentRecordDef);
            // A query with no parent fields would be invalid SOQL, so an empty field list is
            // rejected here.
            if (fieldIds.Count == 0) throw new InvalidOperationException(SalesforceRsrc.EXCEPTION_PARENT_FIELD_REQUIRED);
            string fields = string.Join(", ", fieldIds.ToArray());

            return fields;
        }

        private List<string> GetImportedFields(TransformRecordDefinition record)
        {
            List<string> ignore = new List<string>();
            // System-side fields that appear in record definitions are excluded, so they never
            // reach a SELECT list.
            ignore.Add(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD);
            ignore.Add(GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG);
            ignore.Add(GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG);
            var fieldIds = record.FieldIds().Where(id => !ignore.Contains(id)).ToList();

            return fieldIds;
        }

        private string GenerateChildSelectString(List<TransformRecordDefinition> childRecords)
        {
            List<string> childSelectStatements = new List<string>();

            Dictionary<string, List<string>> childFieldSelects = new Dictionary<string, List<string>>();

            List<string> fieldIds;

            foreach (TransformRecordDefinition recordDef in childRecords)
            {
                fieldIds = GetImportedFields(recordDef);
                if (fieldIds.Count() > 0)
                {
                    // Children with no imported fields get no subquery. A repeated RecordId makes
                    // Dictionary.Add throw an ArgumentException.
                    childFieldSelects.Add(recordDef.RecordId, fieldIds);
                }
            }

            childFieldSelects.ToList().ForEach(entry =>
            {
                string fieldList = string.Join(", ", entry.Value.ToArray());
                // The child's RecordId is used as the FROM target, e.g. "(SELECT Id, LastName FROM
                // Contacts)".
                string thisChildQuery = string.Format(SELECT_FIELDS, fieldList, entry.Key);
                childSelectStatements.Add("(" + thisChildQuery + ")");
            });

            // With no qualifying children this returns an empty string, which GetQueryURL treats
            // as having no subqueries.
            string allChildQueries = string.Join(", ", childSelectStatements.Select(s => s).ToList());

            return allChildQueries;
        }

    }
}
