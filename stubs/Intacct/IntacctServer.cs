// Stand-in for the Intacct XML gateway (the xmlgw.phtml endpoint), a host these machines lack. It answers the XML
// requests of 031's connector on an HTTP prefix and keeps what is written in a store folder: users.xml lists who may
// sign in (<users><user id="" company="" password="" /></users>), and each object's records are <OBJECT>.xml, one
// element per record with RECORDNO, WHENCREATED and WHENMODIFIED set here. A login (getAPISession) is checked
// against users.xml and opens a session; create, update, readByName, readByQuery, query, inspect and lookup work
// on the store files. A record's key is its <OBJECT>ID field (or RECORDNO); creating a key twice fails.
// Usage: dotnet Intacct.dll <prefix, e.g. http://127.0.0.1:8125/> <store folder>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Intacct
{
    public class IntacctServer : IDisposable
    {
        private const string DATE_FORMAT = "MM/dd/yyyy HH:mm:ss";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _store;
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();

        public IntacctServer(string prefix, string store)
        {
            _store = store;
            Directory.CreateDirectory(store);
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (new IntacctServer(args[0], args[1]))
            {
                Console.WriteLine("Intacct stand-in on " + args[0] + ", store " + args[1]);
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

                string reply;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    lock (_lock)
                    {
                        reply = Answer(reader.ReadToEnd());
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>Runs one request: authenticates it, then runs the functions of its content.</summary>
        public string Answer(string requestXml)
        {
            XmlDocument request = new XmlDocument();
            request.LoadXml(requestXml);
            XmlDocument response = new XmlDocument();
            XmlElement root = Add(response, "response");
            Add(Add(root, "control"), "status", "success");
            XmlElement operation = Add(root, "operation");

            XmlNode authentication = request.SelectSingleNode("/request/operation/authentication");
            string user = Authenticate(authentication, out string session);
            if (user == null)
            {
                Add(Add(operation, "authentication"), "status", "failure");
                Error(operation, "XL03000006", authentication?.SelectSingleNode("sessionid") != null
                    ? "Invalid session" : "Sign-in information is incorrect");
                return response.OuterXml;
            }
            XmlElement auth = Add(operation, "authentication");
            Add(auth, "status", "success");
            Add(auth, "userid", user);

            foreach (XmlElement function in request.SelectNodes("/request/operation/content/function"))
            {
                foreach (XmlElement call in function.ChildNodes.OfType<XmlElement>())
                {
                    XmlElement result = Add(operation, "result");
                    XmlElement status = Add(result, "status", "success");
                    Add(result, "function", call.Name);
                    Add(result, "controlid", function.GetAttribute("controlid"));
                    try
                    {
                        Run(call, result, session);
                    }
                    catch (InvalidOperationException e)
                    {
                        status.InnerText = "failure";
                        Error(result, "BL34000061", e.Message);
                    }
                }
            }
            return response.OuterXml;
        }

        /// <summary>The signed-in user: a login checked against users.xml (opening a session), or a known session.</summary>
        private string Authenticate(XmlNode authentication, out string session)
        {
            // Sessions live only in this dictionary in memory, so here they never time out and all
            // are lost when the process stops, whereas Intacct ends idle sessions after a while.
            session = Text(authentication, "sessionid");
            if (session != null)
                return _sessions.TryGetValue(session, out string known) ? known : null;

            XmlNode login = authentication?.SelectSingleNode("login");
            XmlDocument users = new XmlDocument();
            string usersFile = Path.Combine(_store, "users.xml");
            if (login == null || !File.Exists(usersFile))
                return null;
            users.Load(usersFile);
            bool allowed = users.SelectNodes("/users/user").OfType<XmlElement>().Any(u =>
                u.GetAttribute("id") == Text(login, "userid") && u.GetAttribute("company") == Text(login, "companyid")
                && u.GetAttribute("password") == Text(login, "password"));
            if (!allowed)
                return null;
            session = Guid.NewGuid().ToString("N");
            _sessions[session] = Text(login, "userid");
            return _sessions[session];
        }

        private void Run(XmlElement call, XmlElement result, string session)
        {
            switch (call.Name)
            {
                case "getAPISession":
                    XmlElement api = Add(Add(result, "data"), "api");
                    Add(api, "sessionid", session);
                    Add(api, "locationid", Text(call, "locationid") ?? "");
                    break;
                case "create":
                    foreach (XmlElement record in call.ChildNodes.OfType<XmlElement>())
                        Created(result, Create(record));
                    break;
                case "update":
                    foreach (XmlElement record in call.ChildNodes.OfType<XmlElement>())
                        Created(result, Update(record));
                    break;
                case "readByName":
                    string[] keys = (Text(call, "keys") ?? "").Split(',').Select(k => k.Trim()).ToArray();
                    List<XmlElement> named = Records(Text(call, "object")).Where(r => keys.Contains(Key(r))).ToList();
                    Data(result, Text(call, "object"), named, Fields(Text(call, "fields")), 0, named.Count);
                    break;
                case "readByQuery":
                    List<XmlElement> queried = Records(Text(call, "object")).Where(r => QueryHolds(r, Text(call, "query"))).ToList();
                    Data(result, Text(call, "object"), queried, Fields(Text(call, "fields")), 0, PageSize(call, queried.Count));
                    break;
                case "query":
                    XmlNode filter = call.SelectSingleNode("filter/*");
                    List<XmlElement> found = Records(Text(call, "object")).Where(r => filter == null || Holds(r, filter)).ToList();
                    List<string> select = call.SelectNodes("select/field").OfType<XmlNode>().Select(f => f.InnerText.Trim()).ToList();
                    int offset = int.TryParse(Text(call, "offset"), out int o) ? o : 0;
                    Data(result, Text(call, "object"), found, select.Count == 0 || select.Contains("*") ? null : select, offset, PageSize(call, found.Count));
                    break;
                case "inspect":
                    XmlElement types = Add(result, "data");
                    foreach (string file in Directory.GetFiles(_store, "*.xml").Where(f => Path.GetFileName(f) != "users.xml"))
                        Add(types, "type", Path.GetFileNameWithoutExtension(file)).SetAttribute("typename", Path.GetFileNameWithoutExtension(file));
                    break;
                case "lookup":
                    string objectName = Text(call, "object");
                    XmlElement type = Add(Add(result, "data"), "Type");
                    type.SetAttribute("Name", objectName);
                    // Fields are gathered from whatever elements the stored records of the object
                    // hold, each reported as TEXT and not custom, and an object with no records
                    // reports no fields at all; Intacct instead describes the object's defined
                    // fields with their real data types.
                    XmlElement fields = Add(type, "Fields");
                    foreach (string name in Records(objectName).SelectMany(r => r.ChildNodes.OfType<XmlElement>()).Select(f => f.Name).Distinct())
                    {
                        XmlElement field = Add(fields, "Field");
                        Add(field, "ID", name);
                        Add(field, "LABEL", name);
                        Add(field, "DATATYPE", "TEXT");
                        Add(field, "ISCUSTOM", "false");
                    }
                    break;
                default:
                    // Any other function fails here as unknown, including delete and readMore,
                    // which the Intacct gateway does offer.
                    throw new InvalidOperationException("Unknown function " + call.Name);
            }
        }

        private XmlElement Create(XmlElement record)
        {
            XmlDocument table = Table(record.Name);
            string key = Key(record);
            if (key != null && Key(record) != Text(record, "RECORDNO") && Records(table).Any(r => Key(r) == key))
                throw new InvalidOperationException("Another record with the value " + key + " already exists.");
            XmlElement stored = (XmlElement)table.ImportNode(record, true);
            int next = Records(table).Select(r => int.Parse(Text(r, "RECORDNO"))).DefaultIfEmpty(0).Max() + 1;
            Set(stored, "RECORDNO", next.ToString(CultureInfo.InvariantCulture));
            Set(stored, "WHENCREATED", DateTime.Now.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
            Set(stored, "WHENMODIFIED", DateTime.Now.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
            table.DocumentElement.AppendChild(stored);
            Save(table, record.Name);
            return stored;
        }

        private XmlElement Update(XmlElement record)
        {
            XmlDocument table = Table(record.Name);
            string recordNo = Text(record, "RECORDNO");
            XmlElement stored = Records(table).FirstOrDefault(r => recordNo != null ? Text(r, "RECORDNO") == recordNo : Key(r) == Key(record))
                ?? throw new InvalidOperationException("No " + record.Name + " record " + (recordNo ?? Key(record)) + " to update.");
            foreach (XmlElement field in record.ChildNodes.OfType<XmlElement>())
                Set(stored, field.Name, field.InnerText);
            Set(stored, "WHENMODIFIED", DateTime.Now.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
            Save(table, record.Name);
            return stored;
        }

        private static void Created(XmlElement result, XmlElement record)
        {
            Add(result, "key", Text(record, "RECORDNO"));
            XmlElement data = Add(result, "data");
            data.SetAttribute("listtype", record.Name.ToLowerInvariant());
            data.SetAttribute("count", "1");
            XmlElement written = Add(data, record.Name.ToLowerInvariant());
            Add(written, "RECORDNO", Text(record, "RECORDNO"));
        }

        private static void Data(XmlElement result, string objectName, List<XmlElement> records, List<string> fields, int offset, int pageSize)
        {
            List<XmlElement> page = records.Skip(offset).Take(pageSize).ToList();
            XmlElement data = Add(result, "data");
            data.SetAttribute("listtype", objectName);
            data.SetAttribute("totalcount", records.Count.ToString(CultureInfo.InvariantCulture));
            data.SetAttribute("offset", offset.ToString(CultureInfo.InvariantCulture));
            data.SetAttribute("count", page.Count.ToString(CultureInfo.InvariantCulture));
            data.SetAttribute("numremaining", Math.Max(0, records.Count - offset - page.Count).ToString(CultureInfo.InvariantCulture));
            foreach (XmlElement record in page)
            {
                XmlElement copy = Add(data, record.Name);
                foreach (XmlElement field in record.ChildNodes.OfType<XmlElement>().Where(f => fields == null || fields.Contains(f.Name)))
                    Add(copy, field.Name, field.InnerText);
            }
        }

        /// <summary>A query filter: equalto, notequalto, lessthan(orequalto), greaterthan(orequalto), and, or.</summary>
        private static bool Holds(XmlElement record, XmlNode filter)
        {
            if (filter.Name == "and")
                return filter.ChildNodes.OfType<XmlElement>().All(f => Holds(record, f));
            if (filter.Name == "or")
                return filter.ChildNodes.OfType<XmlElement>().Any(f => Holds(record, f));
            int order = Compare(Text(record, Text(filter, "field").Trim()) ?? "", Text(filter, "value").Trim());
            switch (filter.Name)
            {
                case "equalto": return order == 0;
                case "notequalto": return order != 0;
                case "lessthan": return order < 0;
                case "lessthanorequalto": return order <= 0;
                case "greaterthan": return order > 0;
                case "greaterthanorequalto": return order >= 0;
                default: throw new InvalidOperationException("Unknown filter " + filter.Name);
            }
        }

        /// <summary>readByQuery's query text: empty, or "FIELD = 'value'" clauses joined by and.</summary>
        private static bool QueryHolds(XmlElement record, string query)
        {
            // Only equality clauses joined by and are understood here, with no or, other operators
            // or parentheses, while Intacct's query text accepts those as well.
            if (string.IsNullOrWhiteSpace(query))
                return true;
            return query.Split(new[] { " and ", " AND " }, StringSplitOptions.RemoveEmptyEntries).All(clause =>
            {
                string[] parts = clause.Split(new[] { '=' }, 2);
                return (Text(record, parts[0].Trim()) ?? "") == parts[1].Trim().Trim('\'');
            });
        }

        /// <summary>Dates compare as dates, numbers as numbers, the rest as text.</summary>
        private static int Compare(string value, string other)
        {
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
                && DateTime.TryParse(other, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime otherDate))
                return date.CompareTo(otherDate);
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal number)
                && decimal.TryParse(other, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal otherNumber))
                return number.CompareTo(otherNumber);
            return string.CompareOrdinal(value, other);
        }

        private static int PageSize(XmlElement call, int all) => int.TryParse(Text(call, "pagesize"), out int size) ? size : all;

        private static List<string> Fields(string fields) =>
            string.IsNullOrWhiteSpace(fields) || fields.Trim() == "*" ? null : fields.Split(',').Select(f => f.Trim()).ToList();

        private static string Key(XmlElement record) => Text(record, record.Name.ToUpperInvariant() + "ID") ?? Text(record, "RECORDNO");

        private List<XmlElement> Records(string objectName) => Records(Table(objectName));

        private static List<XmlElement> Records(XmlDocument table) => table.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();

        private XmlDocument Table(string objectName)
        {
            XmlDocument table = new XmlDocument();
            string file = Path.Combine(_store, objectName.ToUpperInvariant() + ".xml");
            if (File.Exists(file))
                table.Load(file);
            else
                table.AppendChild(table.CreateElement("records"));
            return table;
        }

        private void Save(XmlDocument table, string objectName) => table.Save(Path.Combine(_store, objectName.ToUpperInvariant() + ".xml"));

        private static void Error(XmlElement parent, string number, string description)
        {
            XmlElement error = Add(Add(parent, "errormessage"), "error");
            Add(error, "errorno", number);
            Add(error, "description", "");
            Add(error, "description2", description);
        }

        private static void Set(XmlElement record, string name, string value)
        {
            XmlElement field = record[name] ?? Add(record, name);
            field.InnerText = value;
        }

        private static string Text(XmlNode node, string name) => node?.SelectSingleNode(name)?.InnerText;

        private static XmlElement Add(XmlNode parent, string name, string text = null)
        {
            XmlDocument document = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement element = document.CreateElement(name);
            if (text != null)
                element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }
    }
}
