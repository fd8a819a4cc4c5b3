// Stand-in for Microsoft.Win32.Registry (Registry, RegistryKey and their enums) on .NET off Windows.
// It reads and writes the file store that Mono's registry keeps, in Mono's format:
//   <store>/<Hive>/<lower-cased key path>/values.xml
//   <values><value name="..." type="string|expand|int|qword|bytearray|string-array">...</value></values>
// where <store> is $MONO_REGISTRY_PATH, else /etc/mono/registry, for the machine hives, and
// ~/.mono/registry for CurrentUser, as Mono does; so one setup serves net48 under Mono and net10.
// Registry views are one store, as under Mono. Only the members this code base calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Microsoft.Win32
{
    public enum RegistryHive
    {
        ClassesRoot = unchecked((int)0x80000000),
        CurrentUser = unchecked((int)0x80000001),
        LocalMachine = unchecked((int)0x80000002),
        Users = unchecked((int)0x80000003),
        PerformanceData = unchecked((int)0x80000004),
        CurrentConfig = unchecked((int)0x80000005)
    }

    public enum RegistryView
    {
        Default = 0,
        Registry64 = 0x100,
        Registry32 = 0x200
    }

    public enum RegistryValueKind
    {
        None = -1,
        Unknown = 0,
        String = 1,
        ExpandString = 2,
        Binary = 3,
        DWord = 4,
        MultiString = 7,
        QWord = 11
    }

    public static class Registry
    {
        public static readonly RegistryKey LocalMachine = new RegistryKey(RegistryHive.LocalMachine, string.Empty);
        public static readonly RegistryKey CurrentUser = new RegistryKey(RegistryHive.CurrentUser, string.Empty);
        public static readonly RegistryKey ClassesRoot = new RegistryKey(RegistryHive.ClassesRoot, string.Empty);

        /// <summary>Null when the key does not exist; defaultValue when the value does not.</summary>
        public static object GetValue(string keyName, string valueName, object defaultValue)
        {
            RegistryKey key = RootOf(keyName, out string subKey).OpenSubKey(subKey);
            return key?.GetValue(valueName, defaultValue);
        }

        /// <summary>Creates the key when it does not exist.</summary>
        public static void SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind)
        {
            RootOf(keyName, out string subKey).CreateKey(subKey).WriteValue(valueName, value, valueKind);
        }

        private static RegistryKey RootOf(string keyName, out string subKey)
        {
            int separator = keyName.IndexOf('\\');
            string root = separator < 0 ? keyName : keyName.Substring(0, separator);
            subKey = separator < 0 ? string.Empty : keyName.Substring(separator + 1);
            switch (root.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE": return LocalMachine;
                case "HKEY_CURRENT_USER": return CurrentUser;
                case "HKEY_CLASSES_ROOT": return ClassesRoot;
                // The real Registry.GetValue and SetValue also accept HKEY_USERS and
                // HKEY_CURRENT_CONFIG. Here any root other than the three listed throws this
                // ArgumentException.
                default: throw new ArgumentException("Registry key name must start with a valid base key name.", nameof(keyName));
            }
        }
    }

    public sealed class RegistryKey : MarshalByRefObject, IDisposable
    {
        private const string VALUES_FILE = "values.xml";

        private readonly RegistryHive _hive;
        private readonly string _path;

        internal RegistryKey(RegistryHive hive, string path)
        {
            _hive = hive;
            _path = path;
        }

        public static RegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view)
        {
            return new RegistryKey(hKey, string.Empty);
        }

        /// <summary>Null when the key does not exist.</summary>
        public RegistryKey OpenSubKey(string name)
        {
            RegistryKey key = new RegistryKey(_hive, Combine(_path, name));
            return Directory.Exists(key.KeyDirectory) ? key : null;
        }

        public RegistryKey OpenSubKey(string name, bool writable)
        {
            // The writable flag is ignored, and the key is the same as from OpenSubKey(name). In
            // the real API, a key opened without writable refuses writes.
            return OpenSubKey(name);
        }

        public object GetValue(string name)
        {
            return GetValue(name, null);
        }

        /// <summary>Value names match whatever their case.</summary>
        public object GetValue(string name, object defaultValue)
        {
            XmlElement element = FindValue(Load(), name ?? string.Empty);
            return element == null ? defaultValue : Read(element);
        }

        public void Dispose()
        {
        }

        internal RegistryKey CreateKey(string name)
        {
            RegistryKey key = new RegistryKey(_hive, Combine(_path, name));
            Directory.CreateDirectory(key.KeyDirectory);
            return key;
        }

        internal void WriteValue(string name, object value, RegistryValueKind valueKind)
        {
            XmlDocument document = Load();
            XmlElement element = FindValue(document, name ?? string.Empty);
            if (element == null)
            {
                element = document.CreateElement("value");
                element.SetAttribute("name", name ?? string.Empty);
                document.DocumentElement.AppendChild(element);
            }
            element.RemoveAll();
            element.SetAttribute("name", name ?? string.Empty);

            // A null value is not rejected here. It falls through to the String case, and
            // Convert.ToString(null) stores an empty string. The real RegistryKey.SetValue throws
            // ArgumentNullException for a null value.
            if (valueKind == RegistryValueKind.Unknown)
            {
                valueKind = value is int ? RegistryValueKind.DWord
                    : value is byte[] ? RegistryValueKind.Binary
                    : value is string[] ? RegistryValueKind.MultiString
                    : RegistryValueKind.String;
            }
            switch (valueKind)
            {
                case RegistryValueKind.DWord:
                    element.SetAttribute("type", "int");
                    element.InnerText = Convert.ToInt32(value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case RegistryValueKind.QWord:
                    element.SetAttribute("type", "qword");
                    element.InnerText = Convert.ToInt64(value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case RegistryValueKind.Binary:
                    element.SetAttribute("type", "bytearray");
                    element.InnerText = Convert.ToBase64String((byte[])value);
                    break;
                case RegistryValueKind.MultiString:
                    element.SetAttribute("type", "string-array");
                    foreach (string item in (string[])value)
                    {
                        element.AppendChild(document.CreateElement("string")).InnerText = item;
                    }
                    break;
                case RegistryValueKind.ExpandString:
                    element.SetAttribute("type", "expand");
                    element.InnerText = Convert.ToString(value);
                    break;
                default:
                    element.SetAttribute("type", "string");
                    element.InnerText = Convert.ToString(value);
                    break;
            }
            document.Save(Path.Combine(KeyDirectory, VALUES_FILE));
        }

        private static object Read(XmlElement element)
        {
            string text = element.InnerText;
            switch (element.GetAttribute("type"))
            {
                case "int": return int.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                case "qword": return long.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                case "bytearray": return Convert.FromBase64String(text);
                case "string-array": return element.GetElementsByTagName("string").Cast<XmlElement>().Select(item => item.InnerText).ToArray();
                case "expand": return Environment.ExpandEnvironmentVariables(text);
                default: return text;
            }
        }

        private static XmlElement FindValue(XmlDocument document, string name)
        {
            return document.DocumentElement.ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(element => element.Name == "value" && string.Equals(element.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase));
        }

        private XmlDocument Load()
        {
            XmlDocument document = new XmlDocument();
            string file = Path.Combine(KeyDirectory, VALUES_FILE);
            if (File.Exists(file))
            {
                document.Load(file);
            }
            else
            {
                document.AppendChild(document.CreateElement("values"));
            }
            return document;
        }

        /// <summary>The key's folder in the store; key names are kept lower-cased, as Mono keeps them.</summary>
        private string KeyDirectory
        {
            get
            {
                string store = _hive == RegistryHive.CurrentUser
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "registry")
                    : Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? "/etc/mono/registry";
                string[] parts = _path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                return Path.Combine(new[] { store, _hive.ToString() }.Concat(parts).ToArray());
            }
        }

        private static string Combine(string path, string name)
        {
            string lower = (name ?? string.Empty).ToLowerInvariant().Trim('\\');
            return path.Length == 0 ? lower : lower.Length == 0 ? path : path + "\\" + lower;
        }
    }
}
