// Stand-in for the Salesforce REST API that 113's ForceClient/BaseClient call: the OAuth 2.0 password grant
// (/services/oauth2/token), the object list and describe (sobjects, sobjects/<type>/describe), tree inserts
// (composite/tree/<type>) and SOQL queries of the form "SELECT f1, f2 FROM <type> [WHERE f = 'v'] [LIMIT n]".
// It serves the same local organisation as SforceService: records are kept in <store>/<type>.xml, so what one
// call inserts the next one queries and describes; users are <store>/users.config, where a user's optional
// token attribute is the security token the password grant appends to the password. Anyone else is refused.
// The instance url handed back with a token is the address the token request was sent to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Formatting = Newtonsoft.Json.Formatting;
using Newtonsoft.Json.Linq;

namespace Pelrobex.Connectors.Salesforce.SForce
{
    public sealed class SalesforceRestServer : IDisposable
    {
        private const string DATA_PREFIX = "/services/data/";
        private readonly HttpListener _listener = new HttpListener();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly object _lock = new object();

        /// <summary>Listens on http://127.0.0.1:port/ until disposed.</summary>
        public SalesforceRestServer(int port)
        {
            Url = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public string Url { get; }

        public void Dispose()
        {
            _listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            int status;
            string body;
            try
            {
                string request;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    request = reader.ReadToEnd();
                }
                lock (_lock)
                {
                    status = Answer(context.Request, request, out body);
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = Errors("UNKNOWN_EXCEPTION", e.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private int Answer(HttpListenerRequest request, string content, out string body)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            if (path == "/services/oauth2/token" && request.HttpMethod == "POST")
            {
                return Token(request, content, out body);
            }
            string authorization = request.Headers["Authorization"] ?? string.Empty;
            // Tokens stay valid until this server stops and are lost with it, unlike Salesforce,
            // whose sessions expire after the organisation's timeout and can be revoked.
            if (!authorization.StartsWith("Bearer ") || !_tokens.Contains(authorization.Substring(7)))
            {
                body = Errors("INVALID_SESSION_ID", "Session expired or invalid");
                return 401;
            }
            if (!path.StartsWith(DATA_PREFIX))
            {
                body = Errors("NOT_FOUND", "The requested resource does not exist");
                return 404;
            }
            // after the version: sobjects, sobjects/<type>/describe, composite/tree/<type>, query
            string[] parts = path.Substring(DATA_PREFIX.Length).Split('/').Skip(1).ToArray();
            // Only types that have a store file are listed, whereas a real organisation also lists
            // its standard objects.
            if (request.HttpMethod == "GET" && parts.Length == 1 && parts[0] == "sobjects")
            {
                var types = Types().Select(t => new JObject { ["name"] = t, ["label"] = t, ["createable"] = true, ["updateable"] = true, ["retrieveable"] = true });
                body = new JObject { ["sobjects"] = new JArray(types) }.ToString(Formatting.None);
                return 200;
            }
            if (request.HttpMethod == "GET" && parts.Length == 3 && parts[0] == "sobjects" && parts[2] == "describe")
            {
                return Describe(parts[1], out body);
            }
            if (request.HttpMethod == "POST" && parts.Length == 3 && parts[0] == "composite" && parts[1] == "tree")
            {
                return Tree(parts[2], content, out body);
            }
            if (request.HttpMethod == "GET" && parts.Length == 1 && parts[0] == "query")
            {
                return Query(request.QueryString["q"] ?? string.Empty, out body);
            }
            body = Errors("NOT_FOUND", "The requested resource does not exist");
            return 404;
        }

        private int Token(HttpListenerRequest request, string content, out string body)
        {
            Dictionary<string, string> form = content.Split('&').Where(p => p.Contains("="))
                .ToDictionary(p => WebUtility.UrlDecode(p.Substring(0, p.IndexOf('='))), p => WebUtility.UrlDecode(p.Substring(p.IndexOf('=') + 1)));
            // client_id and client_secret are not read, whereas the Salesforce password grant
            // requires the connected app's consumer key and secret.
            form.TryGetValue("username", out string username);
            form.TryGetValue("password", out string password);
            string users = Path.Combine(SforceService.StoreRoot(), "users.config");
            XmlDocument document = new XmlDocument();
            if (File.Exists(users))
            {
                document.Load(users);
            }
            bool known = form.TryGetValue("grant_type", out string grant) && grant == "password" && document.DocumentElement != null
                && document.DocumentElement.ChildNodes.OfType<XmlElement>()
                    .Any(u => SforceService.SameName(u.GetAttribute("name"), username) && u.GetAttribute("password") + u.GetAttribute("token") == password);
            if (!known)
            {
                body = new JObject { ["error"] = "invalid_grant", ["error_description"] = "authentication failure" }.ToString(Formatting.None);
                return 400;
            }
            string token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            body = new JObject { ["access_token"] = token, ["instance_url"] = request.Url.GetLeftPart(UriPartial.Authority), ["token_type"] = "Bearer" }.ToString(Formatting.None);
            return 200;
        }

        /// <summary>Id, then every field the object's records hold, in first-seen order; no child relationships.</summary>
        private int Describe(string type, out string body)
        {
            string name = Types().FirstOrDefault(t => SforceService.SameName(t, type));
            if (name == null)
            {
                body = Errors("NOT_FOUND", "The requested resource does not exist");
                return 404;
            }
            var fields = new JArray(new JObject { ["name"] = "Id", ["label"] = "Id", ["type"] = "id", ["createable"] = false, ["updateable"] = false, ["nillable"] = false });
            foreach (string field in Fields(name).Where(f => !SforceService.SameName(f, "Id")))
            {
                // Every field but Id is described as a nillable, createable string whatever it
                // holds, whereas Salesforce reports each field's own type and properties.
                fields.Add(new JObject { ["name"] = field, ["label"] = field, ["type"] = "string", ["createable"] = true, ["updateable"] = true, ["nillable"] = true });
            }
            body = new JObject
            {
                ["name"] = name, ["label"] = name, ["createable"] = true, ["updateable"] = true, ["retrieveable"] = true,
                ["fields"] = fields, ["childRelationships"] = new JArray()
            }.ToString(Formatting.None);
            return 200;
        }

        /// <summary>All or nothing: a record naming a field the object lacks fails the request and nothing is kept.</summary>
        private int Tree(string type, string content, out string body)
        {
            string name = Types().FirstOrDefault(t => SforceService.SameName(t, type));
            if (name == null)
            {
                body = Errors("NOT_FOUND", "The requested resource does not exist");
                return 404;
            }
            List<string> known = Fields(name);
            JArray records = (JArray)JObject.Parse(content)["records"];
            var results = new JArray();
            bool hasErrors = false;
            // There is no cap on records per request here, while the Salesforce tree endpoint
            // accepts at most 200 records in one call.
            foreach (JObject record in records)
            {
                string reference = (string)record["attributes"]?["referenceId"];
                string[] unknown = record.Properties().Where(p => p.Name != "attributes" && !known.Any(k => SforceService.SameName(k, p.Name))).Select(p => p.Name).ToArray();
                if (unknown.Length > 0)
                {
                    hasErrors = true;
                    results.Add(new JObject
                    {
                        ["referenceId"] = reference,
                        ["errors"] = new JArray(new JObject
                        {
                            ["statusCode"] = "INVALID_FIELD",
                            ["message"] = string.Format("No such column '{0}' on sobject of type {1}", unknown[0], name),
                            ["fields"] = new JArray(unknown)
                        })
                    });
                }
            }
            if (hasErrors)
            {
                body = new JObject { ["hasErrors"] = true, ["results"] = results }.ToString(Formatting.None);
                return 400;
            }
            XmlDocument store = SforceService.Load(name);
            foreach (JObject record in records)
            {
                // Ids here are 18 hex characters taken from a GUID, with no object-type key
                // prefix, unlike Salesforce ids, whose first three characters identify the object
                // type.
                string id = Guid.NewGuid().ToString("N").Substring(0, 18);
                XmlElement stored = (XmlElement)store.DocumentElement.AppendChild(store.CreateElement("record"));
                stored.AppendChild(store.CreateElement("Id")).InnerText = id;
                foreach (JProperty field in record.Properties().Where(p => p.Name != "attributes"))
                {
                    string fieldName = known.First(k => SforceService.SameName(k, field.Name));
                    stored.AppendChild(store.CreateElement(fieldName)).InnerText = field.Value.Type == JTokenType.Null ? string.Empty : field.Value.ToString();
                }
                results.Add(new JObject { ["referenceId"] = record["attributes"]?["referenceId"], ["id"] = id });
            }
            store.Save(SforceService.StorePath(name));
            body = new JObject { ["hasErrors"] = false, ["results"] = results }.ToString(Formatting.None);
            return 201;
        }

        private int Query(string soql, out string body)
        {
            // Anything beyond one equality filter and a LIMIT, such as AND, ORDER BY, other
            // operators or relationship fields, is refused as MALFORMED_QUERY, though SOQL accepts
            // it.
            Match match = Regex.Match(soql.Trim(), @"^SELECT\s+(?<fields>.+?)\s+FROM\s+(?<type>\w+)(\s+WHERE\s+(?<field>\w+)\s*=\s*'(?<value>(\\.|[^'])*)')?(\s+LIMIT\s+(?<limit>\d+))?$", RegexOptions.IgnoreCase);
            string name = match.Success ? Types().FirstOrDefault(t => SforceService.SameName(t, match.Groups["type"].Value)) : null;
            if (name == null)
            {
                body = Errors("MALFORMED_QUERY", "Unsupported query: " + soql);
                return 400;
            }
            string[] select = match.Groups["fields"].Value.Split(',').Select(f => f.Trim()).ToArray();
            IEnumerable<XmlElement> records = SforceService.Load(name).DocumentElement.ChildNodes.OfType<XmlElement>();
            if (match.Groups["field"].Success)
            {
                string value = Regex.Replace(match.Groups["value"].Value, @"\\(.)", "$1");
                records = records.Where(r => Value(r, match.Groups["field"].Value) == value);
            }
            if (match.Groups["limit"].Success)
            {
                records = records.Take(int.Parse(match.Groups["limit"].Value));
            }
            var rows = new JArray();
            foreach (XmlElement record in records)
            {
                var row = new JObject { ["attributes"] = new JObject { ["type"] = name, ["url"] = DATA_PREFIX + "v41.0/sobjects/" + name + "/" + Value(record, "Id") } };
                foreach (string field in select)
                {
                    // A selected field the record lacks comes back null, even one that no record
                    // of the type holds, whereas Salesforce rejects a query naming a field the
                    // object lacks with INVALID_FIELD.
                    row[field] = Value(record, field);
                }
                rows.Add(row);
            }
            // done is always true and every match comes in one response, whereas Salesforce splits
            // large results into batches and gives a nextRecordsUrl for the rest.
            body = new JObject { ["totalSize"] = rows.Count, ["done"] = true, ["records"] = rows }.ToString(Formatting.None);
            return 200;
        }

        private static string Value(XmlElement record, string field)
            => record.ChildNodes.OfType<XmlElement>().FirstOrDefault(f => SforceService.SameName(f.LocalName, field))?.InnerText;

        private static IEnumerable<string> Types()
        {
            string root = SforceService.StoreRoot();
            return Directory.Exists(root) ? Directory.GetFiles(root, "*.xml").Select(Path.GetFileNameWithoutExtension) : Enumerable.Empty<string>();
        }

        private static List<string> Fields(string type)
        {
            var names = new List<string> { "Id" };
            foreach (XmlElement record in SforceService.Load(type).DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                foreach (XmlElement field in record.ChildNodes.OfType<XmlElement>())
                {
                    if (!names.Any(n => SforceService.SameName(n, field.LocalName)))
                    {
                        names.Add(field.LocalName);
                    }
                }
            }
            return names;
        }

        private static string Errors(string code, string message)
            => new JArray(new JObject { ["message"] = message, ["errorCode"] = code }).ToString(Formatting.None);
    }
}
