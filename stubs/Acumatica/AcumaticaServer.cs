// Stand-in for an Acumatica site's contract-based REST API, a host these machines lack. It answers 084's connector
// on an HTTP prefix and keeps what is written in a store folder: users.xml lists who may sign in
// (<users><user name="" password="" client="" secret="" /></users>), and each entity's records are <Entity>.json,
// an array of records in the API's shape ({"id": ..., "Field": {"value": ...}}). The token endpoint
// (/identity/connect/token, the password grant) checks users.xml and issues a bearer token; /entity/auth/logout ends
// it; PUT or POST /entity/<endpoint>/<version>/<Entity> inserts a record, or updates the one with the same id or the
// same <Entity>ID value; GET lists an entity's records ($filter of eq/ne/gt/ge/lt/le joined by and, $top, $skip),
// returns one by id, or gives the entity's $adHocSchema (the fields its records hold).
// Usage: dotnet Acumatica.dll <prefix, e.g. http://127.0.0.1:8126/> <store folder>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;
using System.Xml;

namespace Acumatica
{
    public class AcumaticaServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _store;
        private readonly object _lock = new object();
        private readonly HashSet<string> _tokens = new HashSet<string>();

        public AcumaticaServer(string prefix, string store)
        {
            _store = store;
            Directory.CreateDirectory(store);
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (new AcumaticaServer(args[0], args[1]))
            {
                Console.WriteLine("Acumatica stand-in on " + args[0] + ", store " + args[1]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }

                int status;
                string reply;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    lock (_lock)
                    {
                        status = Answer(context.Request.HttpMethod, context.Request.Url, context.Request.Headers["Authorization"], reader.ReadToEnd(), out reply);
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>Runs one request, giving the HTTP status and the JSON answer.</summary>
        public int Answer(string method, Uri url, string authorization, string body, out string reply)
        {
            string[] path = url.AbsolutePath.Trim('/').Split('/');
            if (path.Length >= 3 && path[0] == "identity" && path[2] == "token")
                return Token(HttpUtility.ParseQueryString(body), out reply);

            string token = authorization?.StartsWith("Bearer ") == true ? authorization.Substring(7).Trim() : null;
            if (token == null || !_tokens.Contains(token))
            {
                reply = Message("You are not logged in.");
                return 401;
            }
            if (path.Length >= 3 && path[1] == "auth" && path[2] == "logout")
            {
                _tokens.Remove(token);
                reply = "";
                return 204;
            }
            if (path.Length < 4 || path[0] != "entity")
            {
                reply = Message("No entity in " + url.AbsolutePath);
                return 404;
            }

            // The endpoint name and version (the second and third path segments) are ignored, so
            // every endpoint and version reads and writes the same <Entity>.json; an Acumatica
            // site answers only for endpoints and versions defined on it.
            string entity = path[3];
            JsonArray records = Table(entity);
            var query = HttpUtility.ParseQueryString(url.Query);
            if (method == "PUT" || method == "POST")
            {
                JsonObject record = Upsert(entity, records, (JsonObject)JsonNode.Parse(body));
                File.WriteAllText(TableFile(entity), records.ToJsonString());
                reply = record.ToJsonString();
                return 200;
            }
            if (path.Length > 4 && path[4] == "$adHocSchema")
            {
                // The entity's template: every field its records hold, empty.
                JsonObject schema = new JsonObject { ["id"] = Guid.Empty.ToString() };
                // The schema lists only the fields that stored records already hold, so an entity
                // with no records gives just an empty id; Acumatica builds the template from the
                // endpoint's entity definition, whatever data exists.
                foreach (string field in records.SelectMany(r => ((JsonObject)r).Select(f => f.Key)).Distinct().Where(f => f != "id" && f != "rowNumber"))
                    schema[field] = new JsonObject { ["value"] = null };
                reply = schema.ToJsonString();
                return 200;
            }
            if (path.Length > 4)
            {
                JsonNode found = records.FirstOrDefault(r => (string)r["id"] == path[4] || Value(r, entity + "ID") == path[4]);
                reply = found == null ? Message("No entity satisfies the condition.") : found.ToJsonString();
                return found == null ? 404 : 200;
            }
            IEnumerable<JsonNode> selected = records.Where(r => Holds(r, query["$filter"]));
            if (int.TryParse(query["$skip"], out int skip))
                selected = selected.Skip(skip);
            if (int.TryParse(query["$top"], out int top))
                selected = selected.Take(top);
            reply = new JsonArray(selected.Select(r => r.DeepClone()).ToArray()).ToJsonString();
            return 200;
        }

        /// <summary>The password grant: the user, password and client must be one of users.xml.</summary>
        private int Token(System.Collections.Specialized.NameValueCollection form, out string reply)
        {
            XmlDocument users = new XmlDocument();
            string file = Path.Combine(_store, "users.xml");
            bool allowed = File.Exists(file) && form["grant_type"] == "password";
            if (allowed)
            {
                users.Load(file);
                allowed = users.SelectNodes("/users/user").OfType<XmlElement>().Any(u => u.GetAttribute("name") == form["username"]
                    && u.GetAttribute("password") == form["password"] && u.GetAttribute("client") == form["client_id"]
                    && u.GetAttribute("secret") == form["client_secret"]);
            }
            if (!allowed)
            {
                reply = new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Invalid username or password." }.ToJsonString();
                return 400;
            }
            string token = Guid.NewGuid().ToString("N");
            // Tokens stay valid here until logout or until the process ends, and the expires_in of
            // 3600 is only reported; Acumatica's identity server stops accepting a token once that
            // lifetime has passed.
            _tokens.Add(token);
            reply = new JsonObject { ["access_token"] = token, ["expires_in"] = 3600, ["token_type"] = "Bearer", ["scope"] = "api" }.ToJsonString();
            return 200;
        }

        private static JsonObject Upsert(string entity, JsonArray records, JsonObject record)
        {
            string id = (string)record["id"];
            string key = Value(record, entity + "ID");
            JsonObject stored = (JsonObject)records.FirstOrDefault(r => (id != null && (string)r["id"] == id) || (key != null && Value(r, entity + "ID") == key));
            if (stored == null)
            {
                stored = new JsonObject { ["id"] = Guid.NewGuid().ToString(), ["rowNumber"] = records.Count + 1 };
                records.Add(stored);
            }
            foreach (KeyValuePair<string, JsonNode> field in record.ToList())
            {
                if (field.Key != "id")
                    stored[field.Key] = field.Value?.DeepClone();
            }
            stored["LastModifiedDateTime"] = new JsonObject { ["value"] = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) };
            return stored;
        }

        /// <summary>An OData filter of comparisons joined by "and", e.g. CustomerID eq 'C001' and Balance gt 10.</summary>
        private static bool Holds(JsonNode record, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
                return true;
            foreach (string clause in filter.Split(new[] { " and " }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = clause.Trim().Split(new[] { ' ' }, 3);
                string value = Value(record, parts[0]) ?? "";
                string other = parts[2].Trim().Trim('\'');
                int order = decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal a)
                    && decimal.TryParse(other, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal b) ? a.CompareTo(b) : string.CompareOrdinal(value, other);
                bool holds = parts[1] == "eq" ? order == 0 : parts[1] == "ne" ? order != 0 : parts[1] == "gt" ? order > 0
                    : parts[1] == "ge" ? order >= 0 : parts[1] == "lt" ? order < 0 : parts[1] == "le" && order <= 0;
                if (!holds)
                    return false;
            }
            return true;
        }

        private static string Value(JsonNode record, string field) => record[field]?["value"]?.ToString();

        private static string Message(string message) => new JsonObject { ["message"] = message }.ToJsonString();

        private string TableFile(string entity) => Path.Combine(_store, entity + ".json");

        private JsonArray Table(string entity) =>
            File.Exists(TableFile(entity)) ? (JsonArray)JsonNode.Parse(File.ReadAllText(TableFile(entity))) : new JsonArray();
    }
}
