// Stand-in for the Sage X3 web service (CAdxWebServiceXmlCC), a host these machines lack. It answers the
// SOAP calls of 020's client on an HTTP prefix and keeps what is written in a store folder: each
// publication's description is <PUBLICATION>.description.xml (an ADXDOC put there at setup, whose ADXREAD
// block names the object keys), and the objects saved through it are <PUBLICATION>.xml, one PARAM each.
// save, modify, read, query, delete and run work on those files; query of AWEB lists the publications.
// Usage: dotnet SageX3.dll <prefix, e.g. http://127.0.0.1:8124/> <store folder>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace SageX3
{
    public class X3Server : IDisposable
    {
        private const string NS_SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string NS_WSS = "http://www.adonix.com/WSS";
        private const string PUBLICATIONS = "AWEB";
        private const string ERROR = "3";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _store;
        private readonly object _lock = new object();

        public X3Server(string prefix, string store)
        {
            _store = store;
            Directory.CreateDirectory(store);
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (new X3Server(args[0], args[1]))
            {
                Console.WriteLine("Sage X3 stand-in on " + args[0] + ", store " + args[1]);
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
                    reply = Answer(reader.ReadToEnd());
                }

                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>Runs one call: the operation is the element in the SOAP body, its parameters its children.</summary>
        public string Answer(string envelope)
        {
            XmlDocument request = new XmlDocument();
            request.LoadXml(envelope);
            XmlElement operation = (XmlElement)request.GetElementsByTagName("Body", NS_SOAP)[0].SelectSingleNode("*");
            // Only publicName, objectKeys, objectXml, inputXml and listSize are read; the
            // callContext that each X3 operation takes is ignored in this stub, so any language or
            // pool alias is accepted.
            string publicName = Parameter(operation, "publicName");
            Dictionary<string, string> keys = new Dictionary<string, string>();

            foreach (XmlElement item in operation.SelectNodes("*[local-name()='objectKeys']/*"))
            {
                keys[Parameter(item, "key")] = Parameter(item, "value");
            }

            lock (_lock)
            {
                string description = Path.Combine(_store, publicName + ".description.xml");
                if (!File.Exists(description))
                    return Reply(operation.LocalName, null, "Publication " + publicName + " is not published");

                XmlDocument objects = Load(publicName);
                string data = Parameter(operation, "objectXml") ?? Parameter(operation, "inputXml");
                XmlElement found = keys.Count == 0 ? null : Find(objects, keys);

                switch (operation.LocalName)
                {
                    case "getDescription":
                        return Reply(operation.LocalName, File.ReadAllText(description), null);
                    // run stores its input as a new object and returns it, whereas X3 executes the
                    // published subprogram and returns that subprogram's output.
                    case "run":
                        return Reply(operation.LocalName, Result(Add(objects, publicName, data)), null);
                    case "save":
                        XmlDocument saved = new XmlDocument();
                        saved.LoadXml(data);
                        if (Find(objects, KeysOf(description, saved.DocumentElement)) != null)
                            return Reply(operation.LocalName, null, "Record already exists");
                        return Reply(operation.LocalName, Result(Add(objects, publicName, data)), null);
                    case "read":
                        return found == null ? Reply(operation.LocalName, null, "Record does not exist") : Reply(operation.LocalName, Result(found), null);
                    case "modify":
                        if (found == null)
                            return Reply(operation.LocalName, null, "Record does not exist");
                        Merge(found, data);
                        objects.Save(Path.Combine(_store, publicName + ".xml"));
                        return Reply(operation.LocalName, Result(found), null);
                    case "delete":
                        if (found == null)
                            return Reply(operation.LocalName, null, "Record does not exist");
                        found.ParentNode.RemoveChild(found);
                        objects.Save(Path.Combine(_store, publicName + ".xml"));
                        return Reply(operation.LocalName, "<RESULT/>", null);
                    case "query":
                        return Reply(operation.LocalName, Query(publicName, objects, keys, int.Parse(Parameter(operation, "listSize"))), null);
                    default:
                        return Reply(operation.LocalName, null, "Unknown operation " + operation.LocalName);
                }
            }
        }

        private static string Parameter(XmlElement parent, string name)
        {
            XmlElement element = (XmlElement)parent.SelectSingleNode("*[local-name()='" + name + "']");
            return element == null || element.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true" ? null : element.InnerText;
        }

        private XmlDocument Load(string publicName)
        {
            XmlDocument objects = new XmlDocument();
            string file = Path.Combine(_store, publicName + ".xml");
            if (File.Exists(file))
                objects.Load(file);
            else
                objects.AppendChild(objects.CreateElement("OBJECTS"));
            return objects;
        }

        private XmlElement Add(XmlDocument objects, string publicName, string data)
        {
            XmlDocument param = new XmlDocument();
            param.LoadXml(data);
            XmlElement added = (XmlElement)objects.DocumentElement.AppendChild(objects.ImportNode(param.DocumentElement, true));
            objects.Save(Path.Combine(_store, publicName + ".xml"));
            return added;
        }

        /// <summary>The key names of a publication's ADXREAD block, with their values in the object.</summary>
        private static Dictionary<string, string> KeysOf(string description, XmlElement param)
        {
            XmlDocument adxdoc = new XmlDocument();
            adxdoc.Load(description);
            Dictionary<string, string> keys = new Dictionary<string, string>();
            foreach (XmlElement key in adxdoc.SelectNodes("/ADXDOC/ADXREAD/*/*[@NAM]"))
            {
                XmlNode field = param.SelectSingleNode(".//FLD[@NAME='" + key.GetAttribute("NAM") + "']");
                keys[key.GetAttribute("NAM")] = field == null ? null : field.InnerText;
            }
            return keys;
        }

        private static XmlElement Find(XmlDocument objects, Dictionary<string, string> keys)
        {
            if (keys.Count == 0)
                return null;
            return objects.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(o => Matches(o, keys));
        }

        private static bool Matches(XmlElement param, Dictionary<string, string> keys)
        {
            return keys.All(k => param.SelectNodes(".//FLD[@NAME='" + k.Key + "']").Cast<XmlNode>().Any(f => f.InnerText == k.Value));
        }

        /// <summary>Each group of the change replaces the fields it names, and each table the lines it holds.</summary>
        private static void Merge(XmlElement stored, string data)
        {
            XmlDocument change = new XmlDocument();
            change.LoadXml(data);
            foreach (XmlElement block in change.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                XmlElement target = (XmlElement)stored.SelectSingleNode(block.Name + "[@ID='" + block.GetAttribute("ID") + "']");
                if (target == null || block.Name != "GRP")
                {
                    if (target != null)
                        stored.RemoveChild(target);
                    stored.AppendChild(stored.OwnerDocument.ImportNode(block, true));
                    continue;
                }

                foreach (XmlElement field in block.ChildNodes.OfType<XmlElement>())
                {
                    XmlNode old = target.SelectSingleNode("*[@NAME='" + field.GetAttribute("NAME") + "']");
                    XmlNode updated = stored.OwnerDocument.ImportNode(field, true);
                    if (old == null)
                        target.AppendChild(updated);
                    else
                        target.ReplaceChild(updated, old);
                }
            }
        }

        private static string Result(XmlElement param)
        {
            return "<RESULT>" + param.InnerXml + "</RESULT>";
        }

        /// <summary>One LIN per matching object with all its fields; AWEB lists the publications themselves.</summary>
        private string Query(string publicName, XmlDocument objects, Dictionary<string, string> keys, int listSize)
        {
            StringBuilder result = new StringBuilder("<RESULT>");
            IEnumerable<string> lines;

            if (publicName == PUBLICATIONS)
            {
                lines = Directory.GetFiles(_store, "*.description.xml").Select(file =>
                {
                    string name = Path.GetFileName(file).Replace(".description.xml", string.Empty);
                    XmlDocument adxdoc = new XmlDocument();
                    adxdoc.Load(file);
                    return Field("PUBLI", name) + Field("TEXTE", adxdoc.DocumentElement.GetAttribute("TEXTE")) + Field("OBJET", adxdoc.SelectSingleNode("/ADXDOC/ADXREAD") == null ? string.Empty : name);
                });
            }
            else
            {
                lines = objects.DocumentElement.ChildNodes.OfType<XmlElement>().Where(o => Matches(o, keys))
                    .Select(o => string.Concat(o.SelectNodes("GRP/FLD").Cast<XmlNode>().Select(f => f.OuterXml)));
            }

            int number = 0;
            foreach (string line in lines.Take(listSize))
            {
                result.Append("<LIN NUM=\"" + (++number) + "\">" + line + "</LIN>");
            }
            return result.Append("</RESULT>").ToString();
        }

        private static string Field(string name, string value)
        {
            return "<FLD NAME=\"" + name + "\">" + System.Security.SecurityElement.Escape(value) + "</FLD>";
        }

        /// <summary>The operation's return: status 1 with the result, or status 0 with one error message.</summary>
        private static string Reply(string operation, string resultXml, string error)
        {
            StringBuilder builder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soapenv", "Envelope", NS_SOAP);
                writer.WriteStartElement("soapenv", "Body", NS_SOAP);
                writer.WriteStartElement("wss", operation + "Response", NS_WSS);
                writer.WriteStartElement(operation + "Return");
                writer.WriteElementString("status", error == null ? "1" : "0");
                writer.WriteElementString("resultXml", resultXml);
                writer.WriteStartElement("messages");
                if (error != null)
                {
                    writer.WriteStartElement("item");
                    writer.WriteElementString("message", error);
                    writer.WriteElementString("type", ERROR);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteStartElement("technicalInfos");
                writer.WriteElementString("busy", "false");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return builder.ToString();
        }
    }
}
