/*
 * Wraps a Salesforce SOAP session that is opened by logging in inside the constructor, so every
 * later call runs under that session. InsertUpdate turns rows of XML field elements into sObjects
 * of one type and upserts them in a single call, matched on an external key field.
 * GenerateTableDefinition describes every object type into TableDescriptor and FieldDescriptor
 * records and saves them as XML in the job config folder. GetTableDefinition reads that saved file
 * back, so it depends on an earlier GenerateTableDefinition run. Disposing logs out and releases
 * the service.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Connectors.Salesforce.SForce;
using System.Xml;
using Pelrobex.Utils;
using System.Xml.Serialization;
using System.IO;

namespace Pelrobex.Connectors.Salesforce
{
    public class SalesforceAPIWrapper : IDisposable
    {
        private const string SALESFORCE_META_DATA_SAVE_LOCATION = "SalesForceMeta.xml";
        /// <summary>
        /// Milliseconds, as the SOAP client's Timeout expects, so 30000 is 30 seconds.
        /// </summary>
        private const int CONNECTION_TIMEOUT = 30000;

        readonly SforceService connection;

        public SalesforceAPIWrapper(string userName, string password)
        {
            connection = new SforceService();
            connection.Timeout = CONNECTION_TIMEOUT;

            try
            {
                // Later calls must go to the server URL that login returns and carry its session
                // id in the SOAP header.
                LoginResult lr = connection.login(userName, password);
                connection.Url = lr.serverUrl;
                connection.SessionHeaderValue = new SessionHeader();
                connection.SessionHeaderValue.sessionId = lr.sessionId;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw e;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// records is jagged: GetLength(0) gives the row count, and each row holds that record's
        /// field elements. For example, 3 rows become 3 sObjects sent in one upsert.
        /// </summary>
        public void InsertUpdate(string tableId, string externalKeyFldId, XmlElement[][] records)
        {
            try
            {
                int rowCount = records.GetLength(0);
                sObject toInsert;
                sObject[] accounts = new sObject[rowCount];
                int j;
                XmlElement[] fields;
                for (j = 0; j < rowCount; j++)
                {
                    fields = records[j];
                    toInsert = new sObject();

                    // The raw field elements become the record body, so their element names must
                    // be field API names of tableId.
                    toInsert.Any = fields;
                    toInsert.type = tableId;
                    accounts[j] = toInsert;
                }

                // Salesforce updates rows whose externalKeyFldId value matches an existing record
                // and creates the rest. Results come back in the same order as accounts, which is
                // why index i names the failing row.
                UpsertResult[] _upsertResult = connection.upsert(externalKeyFldId, accounts);
                int createCount = 0;
                int updateCount = 0;
                int errorCount = 0;
                for (int i = 0; i < _upsertResult.Length; i++)
                {
                    // A successful result counts as a create when created is set, otherwise as an
                    // update.
                    if (_upsertResult[i].success) //line was updated
                    {
                        if (_upsertResult[i].created)
                            createCount++;
                        else
                            updateCount++;
                    }
                    else
                    {
                        string errorMessage = string.Empty;
                        errorCount++;
                        for (int z = 0; z < _upsertResult[i].errors.Length; z++)
                        {
                            Error err = _upsertResult[i].errors[z];
                            errorMessage = errorMessage + "Errors were found on item " + i.ToString() + " Error code is: " + err.statusCode.ToString() + " Error message: " + err.message;

                            Console.WriteLine(errorMessage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("\nFailed to create account, error message was: \n" + e.Message);
                // Logs the failure, then rethrows it with its stack intact.
                throw;
            }
        }

        /// <summary>
        /// Returns the name of every object type reported by describeGlobal.
        /// </summary>
        private List<string> GetTables()
        {
            List<string> list = new List<string>();

            DescribeGlobalResult dgr = connection.describeGlobal();

            for (int i = 0; i < dgr.types.Length; i++)
            {
                list.Add(dgr.types[i]);

            }
            return list;
        }

        /// <summary>
        /// Makes one describeSObject call. The object's label becomes the table name, and each
        /// field's API name and label become FieldId and FieldName. The field's type enum is kept
        /// as text.
        /// </summary>
        private TableDescriptor GenerateTable(string tableId)
        {
            TableDescriptor table = new TableDescriptor();
            DescribeSObjectResult dsr = connection.describeSObject(tableId);
            table.TableId = tableId;
            table.TableName = dsr.label;
            table.ParentId = "";
            List<FieldDescriptor> fields = new List<FieldDescriptor>();
            for (int i = 0; i < dsr.fields.Length; i++)
            {
                FieldDescriptor fd = new FieldDescriptor();
                fd.FieldId = dsr.fields[i].name;
                fd.FieldName = dsr.fields[i].label;
                fd.Type = dsr.fields[i].type.ToString();
                fields.Add(fd);
            }
            table.Fields = fields;
            return table;
        }

        /// <summary>
        /// Fails if the metadata file has not yet been written by GenerateTableDefinition.
        /// </summary>
        public ERPMetaData GetTableDefinition()
        {
            XmlSerializer xs = new XmlSerializer(typeof(ERPMetaData));
            string userPath = ConfigurationUtil.JobConfigPath();
            using (StreamReader reader = new StreamReader(Path.Combine(userPath, SALESFORCE_META_DATA_SAVE_LOCATION)))
            {
                return (ERPMetaData)xs.Deserialize(reader);
            }
        }

        /// <summary>
        /// Makes one describeSObject round trip per object type, then overwrites any earlier saved
        /// file with the fresh result.
        /// </summary>
        public ERPMetaData GenerateTableDefinition()
        {
            ERPMetaData metadata = new ERPMetaData();
            List<string> tables = GetTables();
            List<TableDescriptor> descriptors = new List<TableDescriptor>();
            foreach (string table in tables)
            {
                descriptors.Add(GenerateTable(table));
            }
            metadata.Tables = descriptors;

            XmlSerializer xs = new XmlSerializer(typeof(ERPMetaData));
            string userPath = ConfigurationUtil.JobConfigPath();
            using (StreamWriter writer = new StreamWriter(Path.Combine(userPath, SALESFORCE_META_DATA_SAVE_LOCATION)))
            {
                xs.Serialize(writer, metadata);
            }

            return metadata;
        }

        #endregion

        #region Logout

        public void Logout()
        {
            connection.logout();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Only an explicit Dispose logs out and disposes the connection. The finalizer passes
        /// false because managed objects may already be finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Logout();
                connection.Dispose();
            }
        }

        ~SalesforceAPIWrapper()
        {
            Dispose(false);
        }

        #endregion
    }
}
