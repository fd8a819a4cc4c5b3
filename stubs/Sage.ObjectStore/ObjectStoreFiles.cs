// Stand-in for the Sage 200 company database behind Sage.ObjectStore: each business-object type of the active company
// is one XML file, $SAGE200_STORE_ROOT/<company>/<type full name>.xml (default root <temp>/sage200), holding every
// saved object's property bag; child business objects are kept inside their owner.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Sage.ObjectStore
{
    public static class ObjectStoreFiles
    {
        private static readonly object _lock = new object();

        public static string Root => Environment.GetEnvironmentVariable("SAGE200_STORE_ROOT") ?? Path.Combine(Path.GetTempPath(), "sage200");

        /// <summary>The folder of the company the application has made active.</summary>
        public static string CompanyFolder { get; set; }

        private static string FileOf(Type type)
        {
            string folder = CompanyFolder ?? throw new InvalidOperationException("No Sage 200 company is active.");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, type.FullName + ".xml");
        }

        public static List<PersistentObject> Load(Type type)
        {
            lock (_lock)
            {
                string file = FileOf(type);
                if (!File.Exists(file))
                {
                    return new List<PersistentObject>();
                }
                return XDocument.Load(file).Root.Elements("Object").Select(e => (PersistentObject)Read(e)).ToList();
            }
        }

        public static void Save(PersistentObject item)
        {
            lock (_lock)
            {
                if (item.StoreKey == null)
                {
                    item.StoreKey = Guid.NewGuid().ToString("N");
                }
                Rewrite(item.GetType(), objects => objects.Where(o => (string)o.Attribute("key") != item.StoreKey).Concat(new[] { Write("Object", item) }));
            }
        }

        public static void Delete(PersistentObject item)
        {
            lock (_lock)
            {
                Rewrite(item.GetType(), objects => objects.Where(o => (string)o.Attribute("key") != item.StoreKey));
            }
        }

        private static void Rewrite(Type type, Func<IEnumerable<XElement>, IEnumerable<XElement>> change)
        {
            string file = FileOf(type);
            XElement[] objects = File.Exists(file) ? XDocument.Load(file).Root.Elements("Object").ToArray() : new XElement[0];
            new XDocument(new XElement("Objects", change(objects).ToArray())).Save(file);
        }

        private static XElement Write(string name, object value)
        {
            var element = new XElement(name);
            if (value == null)
            {
                return element;
            }
            Type type = value.GetType();
            element.SetAttributeValue("type", type.IsPrimitive || value is string || value is decimal || value is DateTime ? type.FullName : type.AssemblyQualifiedName);
            if (value is PersistentObject item)
            {
                element.SetAttributeValue("key", item.StoreKey);
                foreach (var pair in item.Values.Where(p => !(p.Value is PersistentObjectCollection)))
                {
                    XElement field = Write("Field", pair.Value);
                    field.SetAttributeValue("name", pair.Key);
                    element.Add(field);
                }
            }
            else
            {
                element.Value = Convert.ToString(value is Enum ? Convert.ToInt64(value) : value, CultureInfo.InvariantCulture);
                if (value is DateTime date)
                {
                    element.Value = date.ToString("o", CultureInfo.InvariantCulture);
                }
            }
            return element;
        }

        private static object Read(XElement element)
        {
            string typeName = (string)element.Attribute("type");
            if (typeName == null)
            {
                return null;
            }
            Type type = Type.GetType(typeName, true);
            if (typeof(PersistentObject).IsAssignableFrom(type))
            {
                var item = (PersistentObject)Activator.CreateInstance(type, new object[] { new object[0] });
                item.StoreKey = (string)element.Attribute("key");
                foreach (XElement field in element.Elements("Field"))
                {
                    item.Values[(string)field.Attribute("name")] = Read(field);
                }
                return item;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, long.Parse(element.Value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(element.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(element.Value);
            }
            return Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture);
        }
    }
}
