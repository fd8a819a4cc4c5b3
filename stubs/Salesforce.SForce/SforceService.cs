// Stand-in for the Salesforce SOAP (partner API) proxy class SforceService. It plays a local
// Salesforce organisation: each sObject type is one XML file <type>.xml under the store folder
// (environment variable SFORCE_STORE_ROOT, else <temp>/sforce), holding one <record> element per
// record whose child elements are its fields, so what one process upserts the next one reads back
// and describes. The organisation's users are <store>/users.config (<users><user name="..." password="..." /></users>):
// login hands a fresh session id to one of them and refuses any other credentials. Only the members
// this code base calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Pelrobex.Connectors.Salesforce.SForce
{
    public class SforceService : IDisposable
    {
        private const string STORE_ROOT_VARIABLE = "SFORCE_STORE_ROOT";
        private const string RECORDS_NODE = "records";
        private const string RECORD_NODE = "record";

        public SforceService()
        {
            Url = "https://login.salesforce.com/services/Soap/u/16.0";
        }

        public int Timeout { get; set; }

        public string Url { get; set; }

        public SessionHeader SessionHeaderValue { get; set; }

        public LoginResult login(string username, string password)
        {
            string users = Path.Combine(StoreRoot(), "users.config");
            XmlDocument document = new XmlDocument();
            if (File.Exists(users))
            {
                document.Load(users);
            }
            bool known = document.DocumentElement != null && document.DocumentElement.ChildNodes.OfType<XmlElement>()
                .Any(u => SameName(u.GetAttribute("name"), username) && u.GetAttribute("password") == password);
            if (!known)
            {
                throw new InvalidOperationException("INVALID_LOGIN: Invalid username, password, security token; or user locked out.");
            }
            return new LoginResult { serverUrl = Url, sessionId = Guid.NewGuid().ToString("N") };
        }

        public void logout()
        {
            SessionHeaderValue = null;
        }

        /// <summary>
        /// Each sObject is matched on the external id field (names compare case-insensitively, as in
        /// Salesforce): a stored record with the same value is updated field by field, otherwise the
        /// sObject is added. An sObject without a type or an external id value fails on its own.
        /// </summary>
        public UpsertResult[] upsert(string externalIDFieldName, sObject[] sObjects)
        {
            UpsertResult[] results = new UpsertResult[sObjects.Length];
            for (int i = 0; i < sObjects.Length; i++)
            {
                sObject item = sObjects[i];
                XmlElement key = item.Any?.FirstOrDefault(e => SameName(e.LocalName, externalIDFieldName));
                if (String.IsNullOrEmpty(item.type))
                {
                    results[i] = Failed(StatusCode.INVALID_TYPE, "The sObject has no type.");
                    continue;
                }
                if (key == null || String.IsNullOrEmpty(key.InnerText))
                {
                    results[i] = Failed(StatusCode.MISSING_ARGUMENT, String.Format("The external id field {0} has no value.", externalIDFieldName));
                    continue;
                }
                XmlDocument store = Load(item.type);
                XmlElement record = store.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(r => r.ChildNodes.OfType<XmlElement>()
                    .Any(f => SameName(f.LocalName, externalIDFieldName) && f.InnerText == key.InnerText));
                bool created = record == null;
                if (created)
                {
                    record = (XmlElement)store.DocumentElement.AppendChild(store.CreateElement(RECORD_NODE));
                }
                foreach (XmlElement field in item.Any)
                {
                    XmlElement stored = record.ChildNodes.OfType<XmlElement>().FirstOrDefault(f => SameName(f.LocalName, field.LocalName))
                        ?? (XmlElement)record.AppendChild(store.CreateElement(field.LocalName));
                    stored.InnerText = field.InnerText;
                }
                store.Save(StorePath(item.type));
                results[i] = new UpsertResult { success = true, created = created, errors = new Error[0] };
            }
            return results;
        }

        /// <summary>The object types are those that hold records.</summary>
        public DescribeGlobalResult describeGlobal()
        {
            string root = StoreRoot();
            string[] types = Directory.Exists(root)
                ? Directory.GetFiles(root, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(t => t, StringComparer.OrdinalIgnoreCase).ToArray()
                : new string[0];
            return new DescribeGlobalResult { types = types };
        }

        /// <summary>The fields are every field name its records hold, in first-seen order.</summary>
        public DescribeSObjectResult describeSObject(string sObjectType)
        {
            if (!File.Exists(StorePath(sObjectType)))
            {
                throw new ArgumentException(String.Format("INVALID_TYPE: sObject type '{0}' is not supported.", sObjectType));
            }
            List<string> names = new List<string>();
            foreach (XmlElement record in Load(sObjectType).DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                foreach (XmlElement field in record.ChildNodes.OfType<XmlElement>())
                {
                    if (!names.Any(n => SameName(n, field.LocalName)))
                    {
                        names.Add(field.LocalName);
                    }
                }
            }
            return new DescribeSObjectResult
            {
                label = sObjectType,
                fields = names.Select(n => new Field { name = n, label = n, type = fieldType.@string }).ToArray()
            };
        }

        public void Dispose()
        {
        }

        internal static bool SameName(string a, string b)
        {
            return String.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static UpsertResult Failed(StatusCode code, string message)
        {
            return new UpsertResult { success = false, created = false, errors = new[] { new Error { statusCode = code, message = message } } };
        }

        internal static XmlDocument Load(string type)
        {
            XmlDocument document = new XmlDocument();
            string path = StorePath(type);
            if (File.Exists(path))
            {
                document.Load(path);
            }
            else
            {
                document.AppendChild(document.CreateElement(RECORDS_NODE));
            }
            return document;
        }

        internal static string StorePath(string type)
        {
            Directory.CreateDirectory(StoreRoot());
            return Path.Combine(StoreRoot(), type + ".xml");
        }

        internal static string StoreRoot()
        {
            string root = Environment.GetEnvironmentVariable(STORE_ROOT_VARIABLE);
            return String.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "sforce") : root;
        }
    }
}
