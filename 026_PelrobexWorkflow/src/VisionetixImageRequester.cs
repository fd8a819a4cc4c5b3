/*
 * Fetches a stored document image from a SQL database for a request made of short query-string
 * keys. GetDocument reads the keys. ConstructSql validates each value and builds a select against
 * DMS_DOCS_AP, with one equality test per column. RunQuery runs that select with the configured
 * connection string and wraps the first row as an IDocumentImage. Only the AP type is supported;
 * any other type throws DocumentImageRetrieveException.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using Pelrobex.Utils;

namespace Pelrobex.Workflow
{
    public class VisionetixImageRequester : IImageRequester
    {
        const string TYPE_KEY = "t";
        const string COMPANY_KEY = "co";
        const string BATCH_KEY = "b";
        const string ENTRY_KEY = "e";
        const string DOCUMENT_KEY = "d";

        const string TABLE_PFX = "DMS_DOCS_";
        const string AP_INV_TABLE = "AP";

        const string ORG_FLD = "ORGID";
        const string BATCH_FLD = "CNTBTCH";
        const string ENTRY_FLD = "CNTITEM";
        const string DOCUMENT_FLD = "DOCUMENT";
        const string FILENAME_FLD = "FILENAME";
        const string CONTENTTYPE_FLD = "CONTENTTYPE";

		const string CONFIG_SQL_CONNECT = "connect";

        /// <summary>
        /// Connection string taken from the configuration entry named connect.
        /// </summary>
        readonly string _sqlConnect;


		/// <summary>
		/// Throws DocumentImageConfigurationException when the connect entry is absent, so every
		/// constructed instance has a connection string.
		/// </summary>
		public VisionetixImageRequester(Dictionary<string, string> configuration)
		{
			// verify and set up config
			if (configuration.ContainsKey(CONFIG_SQL_CONNECT)) {
				_sqlConnect = configuration[CONFIG_SQL_CONNECT];
			} else {
				throw new DocumentImageConfigurationException(string.Format(WorkflowRsrc.IMAGE_MISSING_CONFIG_SETTING, CONFIG_SQL_CONNECT));
			}

		}


        #region IImageRequester Members

        /// <summary>
        /// Absent keys read as null and are rejected during validation, the type key first.
        /// </summary>
        public IDocumentImage GetDocument(NameValueCollection request)
        {
            string type = request[TYPE_KEY];
            string company = request[COMPANY_KEY];
            string batch = request[BATCH_KEY];
            string entry = request[ENTRY_KEY];
            string document = request[DOCUMENT_KEY];
            string query = ConstructSql(type, company, batch, entry, document);
            return RunQuery(query);
        }


        #endregion

        /// <summary>
        /// Uses only the first row. The DOCUMENT column must hold a byte array, which backs a
        /// MemoryStream, while content type and file name are taken as strings. No row throws
        /// DocumentImageRetrieveException, and the reader is disposed either way.
        /// </summary>
        IDocumentImage RunQuery(string query)
        {
            using (var dbReader = PelrobexDataUtils.ExecuteReader(_sqlConnect, query, true))
            {
                if (dbReader.Read())
                {
                    IDocumentImage result = new DocumentImage
                                                {ContentType = dbReader[CONTENTTYPE_FLD].ToString(),
                                                 FileName = dbReader[FILENAME_FLD].ToString(), 
                                                 DocumentStream = new MemoryStream((byte[]) dbReader[DOCUMENT_FLD])};

                    return result;
                }
                throw new DocumentImageRetrieveException(WorkflowRsrc.IMAGE_RETRIEVAL_NO_RESULTS);
            }
        }

        /// <summary>
        /// Validates the type before anything else, so an empty type is reported as missing rather
        /// than unsupported.
        /// </summary>
        string ConstructSql(string type, string company, string batch, string entry, string document)
        {
            ImageRequestUtility.CheckQueryValue(TYPE_KEY, type);
            Dictionary<string, string> clause = null;
            if (type == AP_INV_TABLE) {
                clause = GetAPValues(type, company, batch, entry, document);
            }
            else {
                throw new DocumentImageRetrieveException(
                    string.Format(WorkflowRsrc.VIS_IMAGE_TYPE_NOT_SUPPORTED, type));   
            }
            string whereClause = ConstructWhereClause(clause);
            // The table name is the prefix plus AP, giving DMS_DOCS_AP.
            return string.Format("select * from {0}{1} where {2}",TABLE_PFX,AP_INV_TABLE, whereClause);
        }

        /// <summary>
        /// Adds batch and entry after the company column; each is validated and then wrapped in
        /// single quotes as an SQL string literal.
        /// </summary>
        Dictionary<string,string> GetAPValues(string type, string company, string batch, string entry, string document) {
            Dictionary<string, string> result = GetBaseDictionary(company);
            ImageRequestUtility.CheckQueryValue(BATCH_KEY, batch);
            result.Add(BATCH_FLD, "'" + batch + "'");
            ImageRequestUtility.CheckQueryValue(ENTRY_KEY, entry);
            result.Add(ENTRY_FLD, "'" + entry + "'");
            return result;
        }

        Dictionary<string,string> GetBaseDictionary(string company) {
            Dictionary<string, string> result = new Dictionary<string, string>();
            ImageRequestUtility.CheckQueryValue(COMPANY_KEY, company);
            result.Add(ORG_FLD, "'" + company + "'");
            return result;
        }
        /// <summary>
        /// Joins each column-value pair as "column = value", with " and " between pairs and none
        /// after the last: three pairs give ORGID = 'x' and CNTBTCH = 'y' and CNTITEM = 'z'. Pair
        /// order follows dictionary enumeration.
        /// </summary>
        string ConstructWhereClause(Dictionary<string,string> values) {
            int numberOfValues = values.Count;
            int count = 0;

            StringBuilder clause = new StringBuilder();

            foreach (var key in values.Keys)
            {
                clause.Append(string.Format("{0} = {1}",key,values[key]));
                count++;
                if (count != numberOfValues) {
                    clause.Append(" and ");
                }
            }
            return clause.ToString();
        }

        bool HasKey(string key, NameValueCollection collection) {
            for (int i = 0; i < collection.Keys.Count; i++) {
                if (collection.Keys[i] == key)
                    return true;
            }
            return false;
        }

    }
}
