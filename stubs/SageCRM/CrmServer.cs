// Stand-in for the Sage CRM SOAP web service (<crm>/eware.dll/WebServices/SOAP), a host these machines lack. It answers
// the SOAP calls of 117's connector (logon, logoff, getallmetadata, getdropdownvalues, addrecord, updaterecord, delete)
// on an HTTP prefix and keeps what is written in a store folder: users.xml holds <user name=".." password=".."/> lines,
// and each entity is <entity>.xml, a <table prefix=".." idfield=".."> put there at setup with its <field name=".."
// length=".." required=".."> lines (a field's <value> children are its drop-down values), to which the records saved
// through it are added as <record> elements, one attribute a field. Nested records of a saved record go to their own
// entity, carrying the new id under the parent's id field. The SData feed the connector reads records through is not served.
// Usage: dotnet SageCRM.dll <prefix, e.g. http://127.0.0.1:8125/crm/> <store folder>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace SageCRM
{
    public class CrmServer : IDisposable
    {
        private const string NS_SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string NS_CRM = "http://tempuri.org/type";
        private const string NS_XSI = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _store;
        private readonly HashSet<string> _sessions = new HashSet<string>();
        private readonly object _lock = new object();

        public CrmServer(string prefix, string store)
        {
            _store = store;
            Directory.CreateDirectory(store);
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (new CrmServer(args[0], args[1]))
            {
                Console.WriteLine("Sage CRM stand-in on " + args[0] + ", store " + args[1]);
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
                    try
                    {
                        reply = Envelope(Answer(reader.ReadToEnd()));
                    }
                    catch (Exception ex)
                    {
                        context.Response.StatusCode = 500;
                        reply = Envelope("<s:Fault xmlns:s=\"" + NS_SOAP + "\"><faultcode>s:Client</faultcode><faultstring>"
                            + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></s:Fault>");
                    }
                }

                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>Runs one call: the operation is the element in the SOAP body; every call but logon needs a session.</summary>
        private string Answer(string envelope)
        {
            XmlDocument request = new XmlDocument();
            request.LoadXml(envelope);
            XmlElement operation = (XmlElement)request.GetElementsByTagName("Body", NS_SOAP)[0].SelectSingleNode("*");

            lock (_lock)
            {
                if (operation.LocalName == "logon")
                    return Response("logon", "<sessionid>" + Logon(Parameter(operation, "username"), Parameter(operation, "password")) + "</sessionid>");

                XmlNode session = request.SelectSingleNode("//*[local-name()='SessionHeader']/*[local-name()='sessionId']");
                if (session == null || !_sessions.Contains(session.InnerText))
                    throw new InvalidOperationException("Invalid session");

                string entity = Parameter(operation, "entityname");
                switch (operation.LocalName)
                {
                    case "logoff":
                        _sessions.Remove(session.InnerText);
                        return Response("logoff", "<success>true</success>");
                    case "getallmetadata":
                        return Response("getallmetadata", string.Concat(Directory.GetFiles(_store, "*.xml").Where(f => Path.GetFileName(f) != "users.xml")
                            .Select(f => TableInfo(Path.GetFileNameWithoutExtension(f), Load(Path.GetFileNameWithoutExtension(f))))));
                    case "getdropdownvalues":
                        return Response("getdropdownvalues", string.Concat(Load(entity).DocumentElement.SelectNodes("field[value]").Cast<XmlElement>()
                            .Select(f => "<records>" + string.Concat(f.SelectNodes("value").Cast<XmlNode>().Select(v => Element("records", v.InnerText)))
                                + Element("fieldname", f.GetAttribute("name")) + Element("entityname", entity) + "</records>")));
                    case "addrecord":
                        XmlDocument table = Load(entity);
                        string ids = string.Concat(Records(operation).Select(r => "<records xsi:type=\"crm:crmid\"><crmid>" + Add(entity, table, r, null, null) + "</crmid></records>"));
                        return Response("addrecord", ids);
                    case "updaterecord":
                        int updated = Records(operation).Sum(r => Update(entity, r));
                        return Response("updaterecord", "<updatesuccess>" + (updated > 0 ? "true" : "false") + "</updatesuccess><numberupdated>" + updated + "</numberupdated>");
                    case "delete":
                        int deleted = Records(operation).Sum(r => Delete(entity, Parameter(r, "crmid")));
                        return Response("delete", "<deletesuccess>" + (deleted > 0 ? "true" : "false") + "</deletesuccess><numberdeleted>" + deleted + "</numberdeleted>");
                    default:
                        throw new InvalidOperationException("Unknown operation " + operation.LocalName);
                }
            }
        }

        private string Logon(string user, string password)
        {
            XmlDocument users = new XmlDocument();
            users.Load(Path.Combine(_store, "users.xml"));
            if (users.DocumentElement.SelectNodes("user").Cast<XmlElement>().All(u => u.GetAttribute("name") != user || u.GetAttribute("password") != password))
                throw new InvalidOperationException("Logon failed for " + user);
            string session = Guid.NewGuid().ToString("N");
            // Sessions here stay valid until logoff or a restart of the process, with no idle
            // timeout, unlike a Sage CRM server, which ends idle web service sessions.
            _sessions.Add(session);
            return session;
        }

        private static string TableInfo(string entity, XmlDocument table)
        {
            StringBuilder info = new StringBuilder("<tables>" + Element("tablename", entity) + Element("prefix", table.DocumentElement.GetAttribute("prefix")));
            foreach (XmlElement field in table.DocumentElement.SelectNodes("field"))
            {
                info.Append("<records>");
                if (field.HasAttribute("length"))
                    info.Append(Element("length", field.GetAttribute("length")));
                if (field.HasAttribute("required"))
                    info.Append(Element("required", field.GetAttribute("required")));
                info.Append(Element("name", field.GetAttribute("name")) + "</records>");
            }
            return info.Append(Element("size", table.DocumentElement.SelectNodes("record").Count.ToString()) + "</tables>").ToString();
        }

        /// <summary>Stores a record under the next id; its nested records follow, linked under the parent's id field.</summary>
        private int Add(string entity, XmlDocument table, XmlElement record, string parentIdField, string parentId)
        {
            string idField = table.DocumentElement.GetAttribute("idfield");
            int id = table.DocumentElement.SelectNodes("record").Cast<XmlElement>().Select(r => int.Parse(r.GetAttribute(idField))).DefaultIfEmpty(0).Max() + 1;
            XmlElement stored = (XmlElement)table.DocumentElement.AppendChild(table.CreateElement("record"));
            stored.SetAttribute(idField, id.ToString());
            if (parentIdField != null)
                stored.SetAttribute(parentIdField, parentId);
            List<XmlElement> nested = new List<XmlElement>();
            foreach (XmlElement field in Records(record))
            {
                if (Parameter(field, "type") == "crmrecord")
                    nested.AddRange(Records(field));
                else if (Parameter(field, "name") != idField)
                    stored.SetAttribute(Parameter(field, "name"), Parameter(field, "value") ?? string.Empty);
            }
            Save(entity, table);
            foreach (XmlElement child in nested)
            {
                string childEntity = Parameter(child, "entityname");
                Add(childEntity, Load(childEntity), child, idField, id.ToString());
            }
            return id;
        }

        /// <summary>Changes the fields named in the record of the stored record with its id; nested records are left alone.</summary>
        private int Update(string entity, XmlElement record)
        {
            XmlDocument table = Load(entity);
            string idField = table.DocumentElement.GetAttribute("idfield");
            XmlElement stored = Find(table, Records(record).Where(f => Parameter(f, "name") == idField).Select(f => Parameter(f, "value")).FirstOrDefault());
            if (stored == null)
                return 0;
            foreach (XmlElement field in Records(record).Where(f => Parameter(f, "type") != "crmrecord"))
                stored.SetAttribute(Parameter(field, "name"), Parameter(field, "value") ?? string.Empty);
            Save(entity, table);
            return 1;
        }

        private int Delete(string entity, string id)
        {
            XmlDocument table = Load(entity);
            XmlElement stored = Find(table, id);
            if (stored == null)
                return 0;
            table.DocumentElement.RemoveChild(stored);
            Save(entity, table);
            return 1;
        }

        private static XmlElement Find(XmlDocument table, string id)
        {
            string idField = table.DocumentElement.GetAttribute("idfield");
            return table.DocumentElement.SelectNodes("record").Cast<XmlElement>().FirstOrDefault(r => id != null && r.GetAttribute(idField) == id);
        }

        private XmlDocument Load(string entity)
        {
            string file = Path.Combine(_store, entity + ".xml");
            if (!File.Exists(file))
                throw new InvalidOperationException("Entity " + entity + " does not exist");
            XmlDocument table = new XmlDocument();
            table.Load(file);
            return table;
        }

        private void Save(string entity, XmlDocument table)
        {
            table.Save(Path.Combine(_store, entity + ".xml"));
        }

        /// <summary>The records of a call, the fields of a record or the records nested in a field: all are named records.</summary>
        private static IEnumerable<XmlElement> Records(XmlElement parent)
        {
            return parent.SelectNodes("*[local-name()='records']").Cast<XmlElement>();
        }

        private static string Parameter(XmlElement parent, string name)
        {
            XmlElement element = (XmlElement)parent.SelectSingleNode("*[local-name()='" + name + "']");
            return element == null || element.GetAttribute("nil", NS_XSI) == "true" ? null : element.InnerText;
        }

        private static string Element(string name, string value)
        {
            return "<" + name + ">" + System.Security.SecurityElement.Escape(value) + "</" + name + ">";
        }

        /// <summary>The operation's response element, named as the service names it, holding its result.</summary>
        private static string Response(string operation, string result)
        {
            return "<" + operation + "response xmlns=\"" + NS_CRM + "\" xmlns:crm=\"" + NS_CRM + "\" xmlns:xsi=\"" + NS_XSI + "\"><result>" + result + "</result></" + operation + "response>";
        }

        private static string Envelope(string body)
        {
            return "<s:Envelope xmlns:s=\"" + NS_SOAP + "\"><s:Body>" + body + "</s:Body></s:Envelope>";
        }
    }
}
